/*
 * Shows the static inventory's ticket count. It hides itself by setting a zero scale when there
 * are no tickets and punches on every nonzero change.
 */
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Tools;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    public class TicketsIndicator : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private Text amount;

        [UsedImplicitly]
        public void Start()
        {
            Inventory.TicketsAmountChanged += OnTicketsAmountChanged;
            // Called once directly so the display matches the current count before any event
            // fires.
            OnTicketsAmountChanged(Inventory.Tickets);
        }

        private void OnTicketsAmountChanged(int tickets)
        {
            if (tickets == 0)
            {
                gameObject.transform.localScale = Vector3.zero;
            }
            else
            {
                if (gameObject.transform.localScale == Vector3.zero)
                {
                    gameObject.transform.localScale = Vector3.one;
                }
                // Exactly one ticket shows the localized FREE ticket label instead of a number.
                amount.text = tickets == 1 ? L10n.Localize("FREE ticket") : tickets.ToString();
                gameObject.DoPunch(1.1f, 0.1f);
            }
        }

        [UsedImplicitly]
        public void OnDestroy()
        {
            // The event is static, so unsubscribing keeps it from calling into a destroyed object.
            Inventory.TicketsAmountChanged -= OnTicketsAmountChanged;
        }
    }
}
