// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid (purchases fail with PaymentDeclined)
// unless a test sets UnityPurchasing.TestReceipt; products have no price string.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString = "";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Test data: the receipt a purchase succeeds with (null: every purchase is declined).
        public static string TestReceipt;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            foreach (var d in builder.products) store.products.all.Add(new Product { definition = d });
            // Calls back at once with null extensions; Unity IAP answers later, once the store has
            // returned its products.
            listener.OnInitialized(store, null);
        }

        class Store : IStoreController
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(string productId)
            {
                Product p = products.WithID(productId);
                if (p == null) listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                else if (TestReceipt == null) listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    p.receipt = TestReceipt;
                    // The returned Complete or Pending is ignored; Unity IAP keeps a Pending
                    // purchase and delivers it again until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(p));
                }
            }
        }
    }
}
