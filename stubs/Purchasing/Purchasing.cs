// Stand-in for Unity IAP (UnityEngine.Purchasing), written for this build: no store is contacted.
// Initialize succeeds at once with the added products, all available to purchase. A purchase
// fails (PaymentDeclined) unless a test has set UnityPurchasing.TestPays; then ProcessPurchase is
// called with the product. Nothing in the build sets TestPays.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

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
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();

        internal void Add(Product product)
        {
            all.Add(product);
        }

        /// <summary>
        /// The product with that id, or null.
        /// </summary>
        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// The module is ignored here; in Unity IAP it picks the store to use.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Set only by a test's own call: makes InitiatePurchase pay.
        public static bool TestPays;

        /// <summary>
        /// OnInitialized is called before Initialize returns; Unity IAP reports initialization
        /// later, asynchronously.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            foreach (ProductDefinition definition in builder.definitions)
                store.products.Add(new Product(definition));
            listener.OnInitialized(store, store);
        }
    }

    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        readonly ProductCollection productCollection = new ProductCollection();

        public StandInStore(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products
        {
            get { return productCollection; }
        }

        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.TestPays)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(IStoreExtension)this;
        }

        // Nothing was bought before, so there is nothing to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreExtension
    {
    }
}
