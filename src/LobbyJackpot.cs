/*
 * Counts a lobby jackpot up from a start value. InitLobbyJackpot sets the value and per-second
 * rate, and Update then adds a fixed step every 0.1 seconds; before init, Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅界面的JACKPOT值
/// </summary>
public class LobbyJackpot : MonoBehaviour
{
    private long jackpot_current;
    private long jackpot_increase;
    private Text text;

    private float timer;
    private long target_jackpot;
    private float increase_step;//每次增长步数
    private bool isInit;
    private float time_step = 0.1f;

    public void InitLobbyJackpot(long jackpot_current, long jackpot_increase)
    {
        this.jackpot_current = jackpot_current;
        this.jackpot_increase = jackpot_increase;
        text = GetComponent<Text>();

        target_jackpot = jackpot_current;
        // The step per tick is the per-second rate times 0.1. Update casts it to long, so a rate
        // of 25 gives 2.5 and adds 2 per tick, which is 20 per second.
        increase_step = jackpot_increase * time_step;
        isInit = true;
    }

    private void Update()
    {
        if (isInit)
        {
            timer += Time.deltaTime;
            if (timer >= time_step)
            {
                // Resetting to 0 rather than subtracting drops leftover time, so at most one tick
                // happens per frame.
                timer = 0;
                target_jackpot += (long)increase_step;
                RefreshJackpotText(target_jackpot);
            }
        }
    }

    private void RefreshJackpotText(long value) {
        
        // "0,0" groups thousands, so 1234567 becomes "1,234,567", and it pads to two digits, so 5
        // shows "05".
        text.text = string.Format("{0:0,0}", target_jackpot); ;
        
    }
}
