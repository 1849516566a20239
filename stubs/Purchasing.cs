// Stand-in for Unity IAP (UnityEngine.Purchasing): an unpaid store that declines every purchase. Not the real package.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable, NonConsumable, Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete, Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable, NoProductsAvailable, AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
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
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition(string id, string storeSpecificId, ProductType type)
    {
        public string id { get; } = id;
        public string storeSpecificId { get; } = storeSpecificId;
        public ProductType type { get; } = type;
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; internal set; } = true;
        public bool hasReceipt { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        internal void ClearReceipt()
        {
            hasReceipt = false;
            receipt = null;
            transactionID = null;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }

        public Product WithID(string id) => Array.Find(all, p => p.definition.id == id);
    }

    public class PurchaseEventArgs(Product purchasedProduct)
    {
        public Product purchasedProduct { get; } = purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        sealed class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public void InitiatePurchase(string productId)
            {
                InitiatePurchase(products.WithID(productId) ?? new Product(new ProductDefinition(productId, productId, ProductType.Consumable)) { availableToPurchase = false });
            }

            public void ConfirmPendingPurchase(Product product)
            {
                if (product != null && product.definition.type == ProductType.Consumable)
                {
                    product.ClearReceipt();
                }
            }
        }

        static Store store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ConvertAll(d => new Product(d)).ToArray() } };
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// Stand-in only, called by tests alone (the game never calls it): does what a paid store does once the
        /// player has paid. Gives the product a receipt and calls the listener's ProcessPurchase; a Consumable's
        /// receipt is cleared again when ProcessPurchase returns Complete, a NonConsumable keeps it.
        /// </summary>
        public static void ApprovePurchase(string productId)
        {
            Product product = store?.products.WithID(productId);
            if (product == null)
            {
                Debug.LogError("ApprovePurchase: the store is not initialized or has no product '" + productId + "'.");
                return;
            }
            product.hasReceipt = true;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + productId + "\"}";
            PurchaseProcessingResult result = store.listener.ProcessPurchase(new PurchaseEventArgs(product));
            if (result == PurchaseProcessingResult.Complete && product.definition.type == ProductType.Consumable)
            {
                product.ClearReceipt();
            }
        }
    }
}
