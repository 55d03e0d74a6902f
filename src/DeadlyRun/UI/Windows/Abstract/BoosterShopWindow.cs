/*
 * A window that lists boosters for sale and passes each purchase outward. Init makes one
 * BoosterShopItemCell for each (type, amount) pair under cellsParent and subscribes to that cell's
 * Bought event. ShopItemOnBought raises it again as BoosterBought. Pressing Escape or clicking
 * outside closes the window after the base handling.
 */
using System.Collections.Generic;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.UI.Windows.InventoryWindow;
using System;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class BoosterShopWindow : Window
    {
        [SerializeField]
        [EditorAssigned]
        private BoosterShopItemCell itemPrefab;

        [SerializeField]
        [EditorAssigned]
        private Transform cellsParent;

        /// <summary>
        /// Starts with an empty handler, so it can be raised with no null check even when nothing
        /// has subscribed.
        /// </summary>
        public event Action<BoosterType> BoosterBought = a => { };

        /// <summary>
        /// Not used in this class.
        /// </summary>
        private Dictionary<BoosterType, int> deltas = new Dictionary<BoosterType, int>();
        public void Init(List<Tuple<BoosterType, int>> items)
        {
            foreach (var item in items)
            {
                var cell = Instantiate(itemPrefab);
                cell.transform.SetParent(cellsParent, false);
                cell.transform.localScale = Vector3.one;
                cell.Init(this, item.First, item.Second);
                // Each call to Init adds new cells and subscriptions; cells from earlier calls are
                // not removed here.
                cell.Bought += ShopItemOnBought;
            }
        }

        private void ShopItemOnBought(BoosterType boosterType)
        {
            BoosterBought(boosterType);
        }

        public override void OnEscPressed()
        {
            base.OnEscPressed();
            Close();
        }

        public override void OnOutsideClick()
        {
            base.OnOutsideClick();
            Close();
        }
    }
}
