// Unity IAP stand-in (UnityEngine.Purchasing): a billing service, not reached. A plain stand-in
// store: UnityPurchasing.Initialize answers on a later frame with a controller over the products
// the ConfigurationBuilder named (the store has no catalogue, so their metadata is only the id),
// and every purchase answers unpaid: OnPurchaseFailed with BillingStandIn.FailureReason. Only a
// test's own call (BillingStandIn.Pays = true) makes a purchase go through to ProcessPurchase,
// with a stand-in receipt.
using System;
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
        ProductUnavailable,
        PaymentDeclined,
        UserCancelled,
        ExistingPurchasePending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }

        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string id)
        {
            localizedTitle = id;
            localizedDescription = id;
        }

        public string localizedTitle { get; }

        public string localizedDescription { get; }

        /// <summary>The stand-in store has no prices: an empty currency and 0.</summary>
        public string isoCurrencyCode { get; } = "";

        public decimal localizedPrice { get; }

        public string localizedPriceString => localizedPrice.ToString();
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        /// <summary>
        /// Always true here for every product, whereas a real store reports whether it can sell the
        /// product.
        /// </summary>
        public bool availableToPurchase => true;

        /// <summary>The receipt of the last purchase of this product; null until one went through.</summary>
        public string receipt { get; internal set; }

        public bool hasReceipt => receipt != null;

        public string transactionID { get; internal set; }

        public override string ToString() => definition.id;
    }

    public class ProductCollection
    {
        internal ProductCollection(IEnumerable<Product> products)
        {
            all = products.ToArray();
        }

        public Product[] all { get; }

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    /// <summary>
    /// Unity's IExtensionProvider offers GetExtension for store-specific extensions; this stub's
    /// interface declares no members, so the provider passed to OnInitialized gives nothing.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void InitiatePurchase(string productId);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored and each call returns a new builder; in Unity the module
        /// sets up the stores the builder will use.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.products.Select(d => new Product(d)).ToList();
            ServiceCallbacks.NextFrame(() =>
            {
                if (products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                listener.OnInitialized(new StoreController(listener, products), new Extensions());
            });
        }

        private sealed class Extensions : IExtensionProvider
        {
        }

        private sealed class StoreController : IStoreController
        {
            private readonly IStoreListener listener;
            private readonly List<Product> pendingPurchases = new List<Product>();
            private bool purchasing;

            public StoreController(IStoreListener listener, IEnumerable<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                if (product == null)
                {
                    ServiceCallbacks.NextFrame(() => listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable));
                    return;
                }
                InitiatePurchase(product);
            }

            public void InitiatePurchase(Product product)
            {
                if (purchasing || pendingPurchases.Contains(product))
                {
                    ServiceCallbacks.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                    return;
                }
                purchasing = true;
                ServiceCallbacks.NextFrame(() =>
                {
                    purchasing = false;
                    if (!BillingStandIn.Pays)
                    {
                        listener.OnPurchaseFailed(product, BillingStandIn.FailureReason);
                        return;
                    }
                    // The store does not issue this id: it is a fresh GUID written as 32 hex
                    // digits, and the receipt built next only wraps it with the product id.
                    product.transactionID = Guid.NewGuid().ToString("N");
                    product.receipt = $"{{\"Store\":\"StandIn\",\"TransactionID\":\"{product.transactionID}\",\"Payload\":\"{product.definition.id}\"}}";
                    BillingStandIn.Paid.Add(product.definition.id);
                    if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                    {
                        pendingPurchases.Add(product);
                    }
                });
            }

            /// <summary>
            /// Unity's ConfirmPendingPurchase tells the store to finish the transaction; here it
            /// only drops the product from the list that makes InitiatePurchase refuse it as still
            /// pending.
            /// </summary>
            public void ConfirmPendingPurchase(Product product)
            {
                pendingPurchases.Remove(product);
            }
        }
    }

    /// <summary>Host/test side of the billing stand-in (not a Unity API): whether purchases are paid.</summary>
    public static class BillingStandIn
    {
        /// <summary>False (the default): every purchase fails, unpaid. Only a test sets it true.</summary>
        public static bool Pays { get; set; }

        public static PurchaseFailureReason FailureReason { get; set; } = PurchaseFailureReason.PaymentDeclined;

        /// <summary>The ids of the products paid for, oldest first.</summary>
        public static readonly List<string> Paid = new List<string>();

        public static void Reset()
        {
            Pays = false;
            FailureReason = PurchaseFailureReason.PaymentDeclined;
            Paid.Clear();
            ServiceCallbacks.Clear();
        }
    }
}
