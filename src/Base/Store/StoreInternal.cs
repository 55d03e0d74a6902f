using System.Linq;
using Analytics;
using DeadlyRun;
using DeadlyRun.Game.Players.Store;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Base.Store
{
    /// <summary>
    /// The platform store behind the bank. The shop items that are paid with money are registered
    /// by their store names, and an item is given to the player only when the store reports it
    /// paid.
    /// </summary>
    public class StoreInternal : IStoreListener
    {
        private IStoreController controller;

        public bool IsInitialized => controller != null;

        public void Start()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var item in AppConfig.ShopItems.Where(IsPaidWithMoney))
            {
                builder.AddProduct(item.Name, ProductType.Consumable);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Before the store has answered nothing can be bought, and the request is dropped.
        /// </summary>
        public void BuyProductID(string productId)
        {
            if (!IsInitialized)
            {
                Debug.LogWarning($"Store is not initialized, {productId} is not bought");
                return;
            }

            controller.InitiatePurchase(productId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            // The bank's cells read their labels and prices from the products.
            foreach (var item in AppConfig.ShopItems.Where(IsPaidWithMoney))
            {
                item.Product = controller.products.WithID(item.Name);
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogWarning($"Store initialization failed: {error}");
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var product = e.purchasedProduct;
            var item = AppConfig.ShopItems.FirstOrDefault(shopItem => shopItem.Name == product.definition.id);
            if (item == null)
            {
                Debug.LogWarning($"Paid for an unknown product {product.definition.id}");
                return PurchaseProcessingResult.Complete;
            }

            item.GiveToPlayer();
            An.PurchaseInApp(product, item);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log($"Purchase of {product} failed: {failureReason}");
        }

        /// <summary>
        /// Soft packs are bought with teeth and the ad pack with an ad; ShopItem.Buy sends the
        /// others here.
        /// </summary>
        private static bool IsPaidWithMoney(ShopItem item)
        {
            return item.Type != ShopItemType.CoinsPackSoft && item.Type != ShopItemType.CoinsPackForAd;
        }
    }
}
