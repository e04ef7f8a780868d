// Stands in for Unity IAP (UnityEngine.Purchasing) and the app stores behind it: no store can be
// had, so initialization succeeds with the products asked for and every purchase is declined as
// unpaid; only a test's own call to StandInStore.PayNextPurchase makes the next one paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }

    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }

    public enum PurchaseFailureReason { PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3, UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7 }

    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public string storeSpecificId { get { return id; } }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = string.Empty;
        public string isoCurrencyCode { get; internal set; } = "USD";
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub, while Unity IAP reports whether the store offers the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(IEnumerable<Product> products) { list = products.ToList(); }
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored, and each call gives a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (definitions.All(d => d.id != id)) definitions.Add(new ProductDefinition(id, type));
            return this;
        }

        public HashSet<ProductDefinition> products { get { return new HashSet<ProductDefinition>(definitions); } }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInStore(listener, builder.definitions.Select(d => new Product(d)));
            Debug.Log("Store stand-in initialized with " + builder.definitions.Count + " products");
            listener.OnInitialized(controller, controller);
        }
    }

    /// <summary>The store stand-in: it declines every purchase as unpaid unless a test asked for the next one to be paid.</summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        static int paidPurchases;
        static int transactions;
        readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void PayNextPurchase() { paidPurchases++; }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.LogError("Store stand-in: unknown product");
                return;
            }
            if (paidPurchases == 0)
            {
                Debug.Log("Store stand-in: purchase of " + product.definition.id + " declined, unpaid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            paidPurchases--;
            product.transactionID = "standin." + (++transactions);
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            // The result of ProcessPurchase is ignored, so a Pending result is never delivered
            // again, and ConfirmPendingPurchase does nothing; in Unity IAP a pending purchase
            // comes back until it is confirmed.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public void ConfirmPendingPurchase(Product product) { }
    }
}
