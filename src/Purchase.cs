using System.Collections.Generic;
using EvleRio;
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases of the shop's goods through the store (Unity IAP).
/// </summary>
public class Purchase : IStoreListener
{
    public static Purchase Instance { get; private set; } = new Purchase();

    private IStoreController controller;
    private string purchaseType;

    public bool IsProductInitialized
    {
        get { return controller != null; }
    }

    /// <summary>
    /// Registers with the store, once, what can be bought: the goods of shop_item_list, the
    /// promotions' sale items and the piggy bank.
    /// </summary>
    public void InitializedProduct()
    {
        if (IsProductInitialized || LoadingGame.shop_list == null)
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (KeyValuePair<string, int> product in GetProducts())
        {
            builder.AddProduct(product.Key, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Each product's store id with the item id the server knows it by.
    /// </summary>
    private Dictionary<string, int> GetProducts()
    {
        Dictionary<string, int> products = new Dictionary<string, int>();
        foreach (Goods goods in LoadingGame.shop_list)
        {
            products[goods.Id] = goods.ItemId;
        }
        foreach (Promotion promotion in PromotionData.GetInstance().promotion_List)
        {
            foreach (SaleItem item in promotion.saleitem_list)
            {
                products[item.sku_id] = item.item_id;
            }
        }
        if (!string.IsNullOrEmpty(PigBank.GetInstance().sku_id))
        {
            products[PigBank.GetInstance().sku_id] = PigBank.GetInstance().itemId;
        }
        return products;
    }

    /// <summary>
    /// Asks the store for the product; purchaseType ("shop", "promotion", "pig") goes to the server with it.
    /// </summary>
    public void BuyProduct(string productId, string purchaseType)
    {
        if (!IsProductInitialized)
        {
            PlatformHelper.GetPlatformHelper().Toast("The store is not ready, please try again later.");
            return;
        }
        this.purchaseType = purchaseType;
        controller.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        Debug.Log("Store initialized with " + controller.products.all.Length + " products");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("Store initialization failed: " + error);
    }

    /// <summary>
    /// The store took the payment: the server checks the receipt and pays the coins; the purchase
    /// stays pending until it answers.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Product product = e.purchasedProduct;
        string itemId = GetProducts()[product.definition.id].ToString();
        MessageSender.getInstance().Purchase(itemId, purchaseType, product.receipt, string.Empty, (ReceiveMessage message) =>
        {
            controller.ConfirmPendingPurchase(product);
            OnPaymentResponse(message);
        });
        return PurchaseProcessingResult.Pending;
    }

    private void OnPaymentResponse(ReceiveMessage message)
    {
        if (message.Code != 0)
        {
            Debug.LogError("payment message error!" + message);
            PlatformHelper.GetPlatformHelper().Toast("Purchase failed!");
            return;
        }
        long coins = JsonUtil.GetLong(message.Data, "coins");
        UserData.user.SetCoins(coins);
        UserData.user.AddPaymentCount();
        if (purchaseType == "promotion" && PromotionCtrl.Instance != null)
        {
            ProductPromotion.GetInstance().currentPromotion.Increase();
            PromotionCtrl.Instance.OnCloseButtonClick();
        }
        if (purchaseType == "pig" && Pig_Bank.Instance != null)
        {
            Pig_Bank.Instance.PigBankCoin();
        }
        if (AddUserCoins.Instance != null)
        {
            AddUserCoins.Instance.SetLabelCoins(coins);
        }
        BaseSoundPlayer.Instance.PlayBuySucceed();
        PlatformHelper.GetPlatformHelper().Toast("Purchase Succeeded");
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.LogError("Purchase of " + product.definition.id + " failed: " + failureReason);
        PlatformHelper.GetPlatformHelper().Toast("Purchase failed: " + failureReason);
    }
}
