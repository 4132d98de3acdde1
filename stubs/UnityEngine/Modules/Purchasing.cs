// Stand-in for Unity IAP (billing): purchases answer unpaid.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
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

    // The store id is the product id: no store-specific ids are configured.
    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }

        public string storeSpecificId
        {
            get { return id; }
        }
    }

    // Every configured product can be bought.
    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }

        public bool availableToPurchase
        {
            get { return true; }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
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

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        private ConfigurationBuilder()
        {
        }

        internal List<ProductDefinition> Definitions { get; } = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            // The module argument is ignored here; in Unity IAP it supplies the store the products
            // are set up for.
            return new ConfigurationBuilder();
        }

        // A second product with the same id replaces the first.
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Definitions.RemoveAll(x => x.id == id);
            Definitions.Add(new ProductDefinition(id));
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

            // The listener is called at once, with no store to reach, while Unity IAP answers
            // later and can also fail for reasons other than an empty catalogue.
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

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                if (TestPurchasesSucceed)
                {
                    // The result of ProcessPurchase is dropped, so answering Pending leaves
                    // nothing waiting, unlike Unity IAP.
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
