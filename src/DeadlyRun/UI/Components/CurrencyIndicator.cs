/*
 * Keeps an animated counter in step with the wallet amount of one currency type. It reads the
 * amount at Start, then updates on each wallet change and pulses the icon until the component is
 * destroyed.
 */
namespace DeadlyRun.UI.Components {
    using DG.Tweening;
    using DeadlyRun.Core.Graphics;
    using DeadlyRun.Core.Players;
    using DeadlyRun.Game.Players.Wallet;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.UI;

    public class CurrencyIndicator : MonoBehaviour {
        [SerializeField, EditorAssigned]
        private CurrencyType type;

        [SerializeField, EditorAssigned]
        private AnimatedValue value;

        [SerializeField, EditorAssigned]
        private Image icon;

        public void Start() {
            // Set before subscribing, so the first value shown comes straight from the wallet.
            value.Value = Profile.Wallet.GetAmount(type);
            // Removed again in OnDestroy, so the wallet stops calling this handler once the object
            // is gone.
            Profile.Wallet.CurrencyAmountChanged += OnCurrencyAmountChanged;
        }

        private void OnCurrencyAmountChanged(CurrencyType currencyType, int amount) {
            // Other currencies are ignored; a running pulse is finished first, so the icon pulses
            // from its normal size to 1.3 and back over 0.3 s.
            if (currencyType == type) {
                value.Value = amount;
                icon.transform.DOComplete();
                icon.transform.DOScale(1.3f, 0.15f).SetLoops(2, LoopType.Yoyo);
            }
        }

        private void OnDestroy() {
            Profile.Wallet.CurrencyAmountChanged -= OnCurrencyAmountChanged;
        }
    }
}
