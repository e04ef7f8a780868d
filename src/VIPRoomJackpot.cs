/*
 * Counts up one VIP room jackpot on a Text. Start picks major, grand or mini from the object name
 * and reads the current value and per-second increase from VipRoomJackpotData. Update then adds a
 * fixed step every 0.1 seconds and rewrites the text.
 */
using UnityEngine;
using UnityEngine.UI;
using EvleRio;

/// <summary>
/// VIP房间的JACKPOT
/// </summary>
public class VIPRoomJackpot : MonoBehaviour
{
    private Text jackpot_text;
    private long jackpot_base;
    private long jackpot_increase;

    private float timer;
    private long target_jackpot;
    private float increase_step;//每次增长步数
    private float time_step = 0.1f;
    void Start()
    {
        jackpot_text = GetComponent<Text>();
        // The type is the name up to the first underscore, so "grand_text" gives "grand"; a name
        // with no underscore is used whole.
        string jackpot_type = jackpot_text.name.Split('_')[0];
        if (jackpot_type.Equals("major"))
        {
            jackpot_base = VipRoomJackpotData.GetVipRoomJackpot().GetCurrentMajor();
            jackpot_increase = VipRoomJackpotData.GetVipRoomJackpot().major_increase;
        }
        else if (jackpot_type.Equals("grand"))
        {
            jackpot_base = VipRoomJackpotData.GetVipRoomJackpot().GetCurrentGrand();
            jackpot_increase = VipRoomJackpotData.GetVipRoomJackpot().grand_increase;
        }
        else if (jackpot_type.Equals("mini"))
        {
            jackpot_base = VipRoomJackpotData.GetVipRoomJackpot().GetCurrentMini();
            jackpot_increase = VipRoomJackpotData.GetVipRoomJackpot().mini_increase;
        }
        else {
            // With an unknown type, the base and increase stay 0, so the text shows "00" and never
            // changes.
            Debug.LogError("jackpot类型有错误");
        }
        Debug.Log("jackpot值为：jackpot_base:" + jackpot_base + ",jackpot_increase:" + jackpot_increase);
        target_jackpot = jackpot_base;
        // An increase of 25 per second gives 2.5 per tick; the cast in Update adds 2, so the
        // display grows by 20 per second.
        increase_step = jackpot_increase * time_step;
        Debug.Log("increase_step:" + increase_step);
    }

    /// <summary>
    /// 刷新Jackpot值
    /// </summary>
    /// <param name="value"></param>
    private void RefreshJackpotText(long value)
    {
        // The "0,0" format adds thousands separators and shows at least two digits, so 1234567
        // becomes "1,234,567".
        jackpot_text.text = string.Format("{0:0,0}", target_jackpot);
    }

    private void Update()
    {
        // Unlike the lobby jackpot, there is no init flag, since Start runs before the first
        // Update and has already set the step.
        timer += Time.deltaTime;
        if (timer >= time_step)
        {
            timer = 0;
            target_jackpot += (long)increase_step;
            RefreshJackpotText(target_jackpot);
        }
    }
}
