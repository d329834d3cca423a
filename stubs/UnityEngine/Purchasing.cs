// Stand-in for Unity's in-app purchasing service (UnityEngine.Purchasing), cut down to what the
// game's Purchaser calls: a builder with product ids, Initialize with a store listener, products
// with a title and a price string, and InitiatePurchase. It is a billing service with no money
// behind it, so it answers unpaid: every purchase fails through OnPurchaseFailed. Only a test's
// own call may set UnityPurchasing.PurchasesSucceed, which makes purchases go through
// ProcessPurchase instead; nothing in the game or the example sets it.
// Initialisation and purchases answer at once, inside the call, rather than some frames later.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

    public enum InitializationFailureReason { NoProductsAvailable }

    /// <summary>Receives the answers of the purchasing service.</summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    /// <summary>Store-specific extras; the stand-in has none.</summary>
    public interface IExtensionProvider { }

    /// <summary>Handed to the listener once the store is ready.</summary>
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() => instance;
    }

    /// <summary>The product ids to offer, gathered before Initialize.</summary>
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id) { this.id = id; }
    }

    /// <summary>
    /// What the store says about a product. The stand-in has no catalogue: the title is the
    /// product id and the price string is empty.
    /// </summary>
    public class ProductMetadata
    {
        public string localizedTitle { get; }
        public string localizedPriceString { get; }

        internal ProductMetadata(string title, string price) { localizedTitle = title; localizedPriceString = price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id, "");
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions) all.Add(new Product(d));
        }

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Stand-in only, for tests: false (the default) makes every purchase fail unpaid; a test
        /// that sets it true gets its purchases paid, and should set it back afterwards.
        /// </summary>
        public static bool PurchasesSucceed;

        /// <summary>
        /// Sets up the store with the builder's products and tells the listener at once:
        /// OnInitialized, or OnInitializeFailed when no products were added.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(new StoreController(listener, new ProductCollection(builder.definitions)), new ExtensionProvider());
        }

        class ExtensionProvider : IExtensionProvider { }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; }

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            /// <summary>
            /// Answers at once: unpaid (OnPurchaseFailed, PaymentDeclined) unless a test set
            /// PurchasesSucceed, and ProductUnavailable when there is no product.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                if (product == null)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (!PurchasesSucceed)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            }
        }
    }
}
