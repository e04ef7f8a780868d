using System.Collections;
using EvleRio;
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The piggy bank's button in the lobby: it opens the page with the coins saved in the bank
/// (get_money_box); breaking the bank is a purchase ("pig") at its price.
/// </summary>
public class Pig_Bank : MonoBehaviour
{
    public static Pig_Bank Instance { get; private set; }

    private GameObject page;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => StartCoroutine(Open()));
    }

    private IEnumerator Open()
    {
        BaseSoundPlayer.Instance.PlayDailogOpen();
        yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_pigbank));
        if (page == null)
        {
            ResourcesLoader deposit = ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_pigbank);
            page = Instantiate(deposit.GetGameObject("deposit__prefabs__fab_pigbank"), GameObject.Find("TopView").transform, false);
            TranformHelper.FindTransformWithName(page.transform, "break_btn").GetComponent<Button>().onClick.AddListener(() =>
            {
                BaseSoundPlayer.Instance.PlayButtonClick();
                Purchase.Instance.BuyProduct(PigBank.GetInstance().sku_id, "pig");
            });
            TranformHelper.FindTransformWithName(page.transform, "close_btn").GetComponent<Button>().onClick.AddListener(Close);
        }
        TranformHelper.FindTransformWithName(page.transform, "coins").GetComponent<Text>().text = string.Format("{0:0,0}", PigBank.GetInstance().coins);
        TranformHelper.FindTransformWithName(page.transform, "price").GetComponent<Text>().text = PigBank.GetInstance().GetValue().ToString("0.00");
        page.SetActive(true);
    }

    private void Close()
    {
        BaseSoundPlayer.Instance.PlayDailogClose();
        page.SetActive(false);
    }

    /// <summary>
    /// The bank was bought and its coins paid out: it starts over with what the server now holds.
    /// </summary>
    public void PigBankCoin()
    {
        MessageSender.getInstance().PigBank((ReceiveMessage message) =>
        {
            if (message.Code == 0)
            {
                PigBank.GetInstance().UpdatePigBank(message);
            }
        });
        if (page != null)
        {
            Close();
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
