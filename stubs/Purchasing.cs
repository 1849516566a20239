// Stand-in for Unity IAP (UnityEngine.Purchasing): an unpaid store: no purchase goes through unless a test approves it. Not the real package.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable, NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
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
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition(string id, ProductType type)
    {
        public string id { get; } = id;
        public ProductType type { get; } = type;
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool hasReceipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        internal void ClearReceipt()
        {
            hasReceipt = false;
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

        /// <summary>
        /// Both module arguments are ignored in this stub; in Unity IAP the module chooses the
        /// store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        sealed class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }
        }

        static Store store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ConvertAll(d => new Product(d)).ToArray() } };
            // OnInitialized is called at once, inside Initialize; Unity IAP reports initialization
            // later and can call OnInitializeFailed instead, which never happens in this stub.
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
            PurchaseProcessingResult result = store.listener.ProcessPurchase(new PurchaseEventArgs(product));
            if (result == PurchaseProcessingResult.Complete && product.definition.type == ProductType.Consumable)
            {
                product.ClearReceipt();
            }
        }
    }
}
