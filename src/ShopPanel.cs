using System.Collections;
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop: on the buy-coins button of the lobby's and the theme's top bar. It opens the page with
/// the goods of shop_item_list from its button or when the coins do not cover a bet, and a good is
/// bought through Purchase.
/// </summary>
public class ShopPanel : MonoBehaviour
{
    private GameObject page;
    private GameObject noEnoughCoins;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => StartCoroutine(LoadOrOpen()));
    }

    /// <summary>
    /// Loads the store bundle the first time, then opens the page.
    /// </summary>
    public IEnumerator LoadOrOpen()
    {
        ResourcesLoader store = ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_shop);
        if (store == null || !store.IsFinished())
        {
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_shop, false));
        }
        Open();
    }

    /// <summary>
    /// Opens the page with its notice that the coins do not cover the bet.
    /// </summary>
    public void NoEnoughCoins()
    {
        StartCoroutine(OpenNoEnoughCoins());
    }

    private IEnumerator OpenNoEnoughCoins()
    {
        yield return StartCoroutine(LoadOrOpen());
        noEnoughCoins.SetActive(true);
    }

    private void Open()
    {
        BaseSoundPlayer.Instance.PlayDailogOpen();
        if (page == null)
        {
            ResourcesLoader store = ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_shop);
            page = Instantiate(store.GetGameObject("store__prefabs__fab_store"), GameObject.Find("TopView").transform, false);
            noEnoughCoins = TranformHelper.FindTransformWithName(page.transform, "no_enough_coins").gameObject;
            Transform list = TranformHelper.FindTransformWithName(page.transform, "item_list");
            foreach (Goods goods in LoadingGame.shop_list)
            {
                AddItem(Instantiate(store.GetGameObject("store__prefabs__fab_store_item"), list, false), goods);
            }
            TranformHelper.FindTransformWithName(page.transform, "close_btn").GetComponent<Button>().onClick.AddListener(Close);
        }
        noEnoughCoins.SetActive(false);
        page.SetActive(true);
    }

    private void AddItem(GameObject item, Goods goods)
    {
        item.name = goods.Id;
        TranformHelper.FindTransformWithName(item.transform, "coins").GetComponent<Text>().text = string.Format("{0:0,0}", goods.Coins);
        TranformHelper.FindTransformWithName(item.transform, "price").GetComponent<Text>().text = goods.Price;
        TranformHelper.FindTransformWithName(item.transform, "tag").GetComponent<Text>().text = goods.Tag;
        TranformHelper.FindTransformWithName(item.transform, "buy_btn").GetComponent<Button>().onClick.AddListener(() =>
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            Purchase.Instance.BuyProduct(goods.Id, "shop");
        });
    }

    private void Close()
    {
        BaseSoundPlayer.Instance.PlayDailogClose();
        page.SetActive(false);
    }
}
