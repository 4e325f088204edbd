// Stand-in for the engine's in-app purchasing module (UnityEngine.Purchasing). The store knows
// the products the game registers and answers unpaid: a purchase fails as declined and no
// product holds a receipt. Only a test's own call to UnityPurchasing.SetPaid marks a product as
// paid for; from then on it holds a receipt and buying it goes through. As on the platform store,
// a consumable's payment is used up once the game completes its purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class ProductDefinition
    {
        private readonly string id_;

        internal ProductDefinition(string id)
        {
            id_ = id;
        }

        public string id
        {
            get { return id_; }
        }
    }

    // What the store tells about a product. This store has no price list: the title is the
    // product id, the price 0 and the currency unnamed.
    public class ProductMetadata
    {
        private readonly string localizedTitle_;

        internal ProductMetadata(string localizedTitle)
        {
            localizedTitle_ = localizedTitle;
        }

        public string localizedTitle
        {
            get { return localizedTitle_; }
        }

        public string isoCurrencyCode
        {
            get { return ""; }
        }

        public decimal localizedPrice
        {
            get { return 0m; }
        }
    }

    public class Product
    {
        private readonly ProductDefinition definition_;
        private readonly ProductMetadata metadata_;
        internal readonly ProductType type;

        internal Product(string id, ProductType type)
        {
            definition_ = new ProductDefinition(id);
            metadata_ = new ProductMetadata(id);
            this.type = type;
        }

        public ProductDefinition definition
        {
            get { return definition_; }
        }

        public ProductMetadata metadata
        {
            get { return metadata_; }
        }

        // Every product the game registered is on sale.
        public bool availableToPurchase
        {
            get { return true; }
        }

        public bool hasReceipt
        {
            get { return receipt != null; }
        }

        // The store's receipt for a product paid for; null for one that is not. As on the
        // platform store, the receipt's Payload is itself JSON: the purchase data ("json") and
        // its signature, which this store leaves empty.
        public string receipt
        {
            get
            {
                string transactionId = UnityPurchasing.TransactionOf(definition_.id);
                if (transactionId == null)
                {
                    return null;
                }
                string purchase = "{\"orderId\":" + Quote(transactionId) + ",\"productId\":" + Quote(definition_.id) + ",\"purchaseState\":0}";
                string payload = "{\"json\":" + Quote(purchase) + ",\"signature\":\"\"}";
                return "{\"Store\":\"StandInStore\",\"TransactionID\":" + Quote(transactionId) + ",\"Payload\":" + Quote(payload) + "}";
            }
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> products_ = new Dictionary<string, Product>();

        internal void Add(Product product)
        {
            products_[product.definition.id] = product;
        }

        // The registered product with that id, or null.
        public Product WithID(string id)
        {
            Product product;
            return id != null && products_.TryGetValue(id, out product) ? product : null;
        }
    }

    public class PurchaseEventArgs
    {
        private readonly Product purchasedProduct_;

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            purchasedProduct_ = purchasedProduct;
        }

        public Product purchasedProduct
        {
            get { return purchasedProduct_; }
        }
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
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance_ = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance_;
        }
    }

    // The product ids the game registers before it starts the store.
    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();
        internal readonly Dictionary<string, ProductType> productTypes = new Dictionary<string, ProductType>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!productIds.Contains(id))
            {
                productIds.Add(id);
                productTypes[id] = type;
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Product id -> transaction id of the products a test has marked paid for.
        private static readonly Dictionary<string, string> paid_ = new Dictionary<string, string>();
        private static readonly object lock_ = new object();

        // Starts the store with the registered products; it is ready at once.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener);
            foreach (string id in builder.productIds)
            {
                store.products.Add(new Product(id, builder.productTypes[id]));
            }
            listener.OnInitialized(store, store);
        }

        // For tests only: marks the product as paid for (or, with false, as not paid for).
        public static void SetPaid(string productId, bool paid = true)
        {
            lock (lock_)
            {
                if (paid)
                {
                    if (!paid_.ContainsKey(productId))
                    {
                        paid_[productId] = Guid.NewGuid().ToString("N");
                    }
                }
                else
                {
                    paid_.Remove(productId);
                }
            }
        }

        internal static string TransactionOf(string productId)
        {
            lock (lock_)
            {
                string transactionId;
                return paid_.TryGetValue(productId, out transactionId) ? transactionId : null;
            }
        }

        private class StandInStore : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener_;
            private readonly ProductCollection products_ = new ProductCollection();

            public StandInStore(IStoreListener listener)
            {
                listener_ = listener;
            }

            public ProductCollection products
            {
                get { return products_; }
            }

            // A product paid for is delivered to the listener; any other purchase is declined. A
            // consumable whose purchase the listener completes is consumed: its payment is gone.
            public void InitiatePurchase(Product product)
            {
                if (product.hasReceipt)
                {
                    PurchaseProcessingResult result = listener_.ProcessPurchase(new PurchaseEventArgs(product));
                    if (result == PurchaseProcessingResult.Complete && product.type == ProductType.Consumable)
                    {
                        SetPaid(product.definition.id, false);
                    }
                }
                else
                {
                    listener_.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
