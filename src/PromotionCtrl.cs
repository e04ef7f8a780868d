/*
 * Opens a promotion's pop-up. A coroutine on GameManager waits for the promotion bundle, builds
 * the shared system canvas on first use, and puts the promotion's prefab under it. It then
 * attaches this component, whose Awake sets Instance. Show fills each buy button from a sale item
 * and wires it to a purchase.
 */
using System.Collections;
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A promotion's pop-up: its art from the sales bundle, one buy button a sale item, bought through
/// Purchase as a "promotion".
/// </summary>
public class PromotionCtrl : MonoBehaviour
{
    public static PromotionCtrl Instance { get; private set; }

    private Promotion promotion;

    /// <summary>
    /// Loads the promotion's bundle, then shows its pop-up over the scene.
    /// </summary>
    public static void Open(Promotion promotion)
    {
        // Open is static, so the coroutine runs on GameManager's component rather than on a pop-up
        // that does not exist yet.
        GameManager.Instance.StartCoroutine(LoadAndShow(promotion));
    }

    private static IEnumerator LoadAndShow(Promotion promotion)
    {
        yield return ResourcesLoader.LoadAll(BundleType.lobby_promotion, true, promotion.GetAssetPath());
        ResourcesLoader sales = ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_promotion);
        if (GameManager.Instance.systemParent == null)
        {
            GameManager.Instance.systemParent = Instantiate(GameManager.Instance.canvas);
        }
        GameObject popup = Instantiate(sales.GetGameObject(promotion.GetPrefabName()), GameManager.Instance.systemParent.transform, false);
        popup.AddComponent<PromotionCtrl>().Show(promotion);
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Show(Promotion promotion)
    {
        this.promotion = promotion;
        BaseSoundPlayer.Instance.PlayDailogOpen();
        for (int i = 0; i < promotion.saleitem_list.Count; i++)
        {
            SaleItem item = promotion.saleitem_list[i];
            // Buttons are matched to items by index, so the prefab needs buttons from buy_btn_0 up
            // to one less than the item count.
            Transform button = TranformHelper.FindTransformWithName(transform, "buy_btn_" + i);
            // A value of 1234567 shows as 1,234,567, using the group separator of the current
            // culture.
            TranformHelper.FindTransformWithName(button, "coins").GetComponent<Text>().text = string.Format("{0:0,0}", item.sale_coins);
            TranformHelper.FindTransformWithName(button, "price").GetComponent<Text>().text = item.sale_price.ToString("0.00");
            // item is declared inside the loop, so each listener keeps its own sale item.
            button.GetComponent<Button>().onClick.AddListener(() =>
            {
                BaseSoundPlayer.Instance.PlayButtonClick();
                Purchase.Instance.BuyProduct(item.sku_id, "promotion");
            });
        }
        TranformHelper.FindTransformWithName(transform, "close_btn").GetComponent<Button>().onClick.AddListener(OnCloseButtonClick);
    }

    public void OnCloseButtonClick()
    {
        BaseSoundPlayer.Instance.PlayDailogClose();
        Instance = null;
        Destroy(gameObject);
    }
}
