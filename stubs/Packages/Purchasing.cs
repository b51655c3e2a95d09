// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in. It initialises with the
// products it is given and answers every purchase unpaid (OnPurchaseFailed); only a test's own
// call to Billing.AnswerPaid switches it to paid (ProcessPurchase).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        /// <summary>
        /// Both modules are ignored here, unlike Unity IAP, whose builder configures purchasing
        /// from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // Every product is available at once here; Unity IAP takes availability from the
            // store.
            products.all.Add(new Product { definition = new ProductDefinition { id = id, type = type }, availableToPurchase = true });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized is called synchronously and OnInitializeFailed never is, unlike Unity
            // IAP, which initialises asynchronously.
            var store = new Billing(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store behind IStoreController; every purchase is unpaid unless a test says otherwise.</summary>
    public sealed class Billing : IStoreController, IExtensionProvider
    {
        /// <summary>For a test's own call only: the store then answers purchases paid.</summary>
        public static bool AnswerPaid;

        readonly IStoreListener _listener;

        internal Billing(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (AnswerPaid)
            {
                Debug.Log("Billing: " + product.definition.id + " paid");
                _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            else
            {
                Debug.Log("Billing: " + product.definition.id + " unpaid");
                // No store is contacted: the listener hears PaymentDeclined before
                // InitiatePurchase returns.
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
