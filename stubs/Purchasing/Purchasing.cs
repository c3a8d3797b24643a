// Stand-in for Unity's in-app purchasing (UnityEngine.Purchasing): there is no store here, so
// Initialize answers OnInitializeFailed(PurchasingUnavailable) and no purchase ever completes.
// Nothing here calls ProcessPurchase; a test may build a Product and a PurchaseEventArgs and call
// its listener itself.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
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
        Unknown,
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("UnityPurchasing.Initialize :: no store, " + builder.ProductCount + " products unavailable");
            // The failure is reported at once, inside Initialize; in Unity IAP initialisation is
            // asynchronous and can end in OnInitialized.
            listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    /// <summary>The products the game offers, each with its id per store.</summary>
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module is ignored; in Unity IAP the modules passed here supply the stores to
            // configure.
            return new ConfigurationBuilder();
        }

        internal int ProductCount
        {
            get { return products.Count; }
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the "GooglePlay" id is kept, else the product's own id; Unity IAP keeps each
            // store's id and uses the one for the current store.
            products.Add(new ProductDefinition(id, storeIDs != null ? storeIDs.ForStore("GooglePlay", id) : id, type));
            return this;
        }
    }

    /// <summary>Store-specific ids by store name, written as a collection initialiser: { { id, store } }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            idByStore[store] = id;
        }

        internal string ForStore(string store, string fallback)
        {
            string id;
            return idByStore.TryGetValue(store, out id) ? id : fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }

        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        /// <summary>A product whose store id is its own id, available, with no price known.</summary>
        public Product(string id, ProductType type)
        {
            definition = new ProductDefinition(id, id, type);
            metadata = new ProductMetadata(string.Empty);
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }
    }

    public class ProductCollection
    {
        /// <summary>
        /// Nothing ever adds to this list, so both lookups give null for every id; Unity IAP's
        /// collection holds the products the store returned.
        /// </summary>
        private readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }

        public Product WithStoreSpecificID(string id)
        {
            return all.Find(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
