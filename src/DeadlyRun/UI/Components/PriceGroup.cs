/*
 * Shows a price as a currency icon and an amount: Init picks the coins sprite for CoinZ and the
 * teeth sprite for every other currency type, and writes the amount as a plain integer.
 */
using System;
using DG.Tweening;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DeadlyRun.UI.Components
{
    public class PriceGroup : MonoBehaviour
    {

        [SerializeField, EditorAssigned] private Image icon;
        [SerializeField, EditorAssigned] private Text value;

        [SerializeField, EditorAssigned] private Sprite coinsIcon;
        [SerializeField, EditorAssigned] private Sprite teethIcon;

        public void Init(CurrencyType type, Int32 amount)
        {
            icon.sprite = type == CurrencyType.CoinZ ? coinsIcon : teethIcon;
            value.text = amount.ToString();
        }
    }
}
