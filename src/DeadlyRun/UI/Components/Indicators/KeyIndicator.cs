/*
 * Shows the player's key count through an animated value and pulses the key icon each time the
 * count changes. Start seeds the value from the inventory and subscribes to its change event, and
 * OnDestroy removes that subscription. A tap hands control to the menu state machine.
 */
using DeadlyRun.Core.Graphics;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using static DeadlyRun.Core.Players.Profile;

namespace DeadlyRun.UI.Components.Indicators
{
    public class KeyIndicator : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private Image icon;

        [SerializeField, EditorAssigned]
        private AnimatedValue value;

        public void Start()
        {
            value.Value = Inventory.Keys;
            Inventory.KeysAmountChanged += OnKeysAmountChanged;
        }

        private void OnKeysAmountChanged(int amount)
        {
            value.Value = amount;
            // Completing and killing any running pulse, then resetting the scale, makes rapid
            // changes restart from scale 1 instead of growing without end.
            icon.transform.DOKill(true);
            icon.transform.localScale = Vector3.one;
            // Two yoyo loops grow the icon to 1.3 over 0.15 s and shrink it back, 0.3 s in all.
            icon.transform.DOScale(1.3f, 0.15f).SetLoops(2, LoopType.Yoyo);
        }

        private void OnDestroy()
        {
            // The event is reached through the static Profile, so without this the handler could
            // still fire against a destroyed icon.
            Inventory.KeysAmountChanged -= OnKeysAmountChanged;
        }

        [UsedImplicitly]
        public void OpenChestRoom()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnKeyClicked();
        }
    }
}
