// Stand-in for Unity IAP (billing): purchases answer unpaid.
using System.Collections.Generic;
using System.Linq;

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

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return _instance;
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

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }

        public bool availableToPurchase
        {
            get { return true; }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            _products = products.ToList();
        }

        internal bool Contains(Product product)
        {
            return _products.Contains(product);
        }

        public Product WithID(string id)
        {
            return _products.FirstOrDefault(x => x.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        internal IEnumerable<ProductDefinition> Definitions
        {
            get { return _products; }
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        // A second product with the same id replaces the first.
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _products.RemoveAll(x => x.id == id);
            _products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Only tests set this; by default every purchase is declined.
        internal static bool TestPurchasesSucceed;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.Definitions.Select(x => new Product(x)).ToList();
            if (products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener _listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (product == null || !products.Contains(product))
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (TestPurchasesSucceed)
                {
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
