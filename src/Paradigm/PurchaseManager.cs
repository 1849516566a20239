/*
 * Registers the listed product ids with Unity IAP in Awake and keeps the store controller once
 * initialization succeeds. Each purchase the store reports goes to one of two static events,
 * chosen by product type. The controller is static, so CheckBuyState can be called from anywhere,
 * but it returns false until OnInitialized has run. Subscribers must attach after this Awake,
 * because Awake clears both events.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Paradigm
{
    /// <summary>
    /// Sets up the store with the bank's products and passes each purchase on by its kind.
    /// </summary>
    public class PurchaseManager : MonoBehaviour, IStoreListener
    {
        public delegate void OnPurchase(PurchaseEventArgs args);
        public static event OnPurchase OnPurchaseConsumable;
        public static event OnPurchase OnPurchaseNonConsumable;

        [Header("Data")]
        public string[] productsConsumable = { "add_money_0", "add_money_1", "add_money_2", "add_money_3" };
        public string[] productsNonConsumable = { "premium" };

        private static IStoreController storeController;

        private void Awake()
        {
            // A new store starts without the listeners of the one before.
            OnPurchaseConsumable = null;
            OnPurchaseNonConsumable = null;

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string id in productsConsumable)
            {
                builder.AddProduct(id, ProductType.Consumable);
            }
            foreach (string id in productsNonConsumable)
            {
                builder.AddProduct(id, ProductType.NonConsumable);
            }
            // Initialization is asynchronous: the store calls OnInitialized later, so
            // storeController stays null in the meantime.
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// True when the store holds a receipt for the product.
        /// </summary>
        public static bool CheckBuyState(string id)
        {
            if (storeController == null)
            {
                return false;
            }
            Product product = storeController.products.WithID(id);
            // WithID gives null for an id the store's product list lacks, so such an id reads as
            // not bought.
            return product != null && product.hasReceipt;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Every type other than Consumable, Subscription included, goes to the non-consumable
            // event.
            if (args.purchasedProduct.definition.type == ProductType.Consumable)
            {
                if (OnPurchaseConsumable != null)
                {
                    OnPurchaseConsumable(args);
                }
            }
            else if (OnPurchaseNonConsumable != null)
            {
                OnPurchaseNonConsumable(args);
            }
            // Complete tells the store that the transaction is finished, whether or not any
            // listener ran.
            return PurchaseProcessingResult.Complete;
        }
    }
}
