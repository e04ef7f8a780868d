using EvleRio;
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

    public bool IsProductInitialized
    {
        get { return controller != null; }
    }

    /// <summary>
    /// Registers the goods of shop_item_list with the store, once.
    /// </summary>
    public void InitializedProduct()
    {
        if (IsProductInitialized || LoadingGame.shop_list == null)
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (Goods goods in LoadingGame.shop_list)
        {
            builder.AddProduct(goods.Id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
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

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchased " + e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.LogError("Purchase of " + product.definition.id + " failed: " + failureReason);
    }
}
