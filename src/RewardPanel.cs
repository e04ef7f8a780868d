using EvleRio;
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward pop-up (a watched ad, the Facebook bind bonus …): it shows the coins, and collecting
/// them asks the server with collect_bonus, then flies them to the balance.
/// </summary>
public class RewardPanel : MonoBehaviour
{
    public bool IsFinish { get; private set; }

    private string type;
    private long coins;
    private Button collect;

    public void InitReward(string type, string coins)
    {
        this.type = type;
        this.coins = long.Parse(coins);
    }

    private void Start()
    {
        TranformHelper.FindTransformWithName(transform, "coins").GetComponent<Text>().text = string.Format("{0:0,0}", coins);
        collect = TranformHelper.FindTransformWithName(transform, "collect_btn").GetComponent<Button>();
        collect.onClick.AddListener(Collect);
    }

    private void Collect()
    {
        collect.interactable = false;
        BaseSoundPlayer.Instance.PlayButtonClick();
        MessageSender.getInstance().RewardCollect(type, OnCollected);
    }

    private void OnCollected(ReceiveMessage message)
    {
        if (message.Code == 0)
        {
            UserData.user.SetCoins(JsonUtil.GetLong(message.Data, "coins", UserData.user.GetCoins()));
            ProductCoins.FlyCoins(collect.transform.position, 20, 1.5f, coins);
        }
        else
        {
            Debug.LogError("collect_bonus message error!" + message);
        }
        IsFinish = true;
    }
}
