/*
 * Store front singleton: Init starts the internal purchase handler, ShowBank opens a bank popup
 * that lists the configured shop items for one currency, and BuyItem passes a purchase to the
 * internal handler by product ID.
 */
using DG.Tweening;
using DeadlyRun.Controllers;
using DeadlyRun.UI.Components;
using UnityEngine.UI;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Utils;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Game.Players.Store;
using JetBrains.Annotations;
using UnityEngine;

namespace Base.Store
{
    public class Store : GameGlobalMonoBehaviour <Store>
    {

        [SerializeField] [EditorAssigned] private BankWindow bankPrefab;
     
        private readonly StoreInternal storeInternal = new StoreInternal();


        protected override void Init() {
            storeInternal.Start();
        }
      

        public DeadlyRun.UI.Window ShowBank(CurrencyType currency) {
            var window = UIBuilder.CreatePopUpWithBackButton <BankWindow>( bankPrefab );
            window.Init( DeadlyRun.AppConfig.ShopItems, currency );
            return window;
        }

        void Start()
        {
        }
    

        public void BuyItem( ShopItem item ) {
            // The item's Name is used as the product ID, so it must match an ID the internal
            // handler knows.
            storeInternal.BuyProductID(item.Name);
        }
    }
}
