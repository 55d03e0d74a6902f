using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// The reroll button's label: the price, or "free" in modes where rerolls cost nothing; no
    /// label while the balls roll.
    /// </summary>
    public class RerollButton : MonoBehaviour
    {
        [SerializeField, EditorAssigned, UsedImplicitly] private GameObject priceLabel;
        [SerializeField, EditorAssigned, UsedImplicitly] private GameObject freeLabel;

        public void HideText()
        {
            priceLabel.SetActive(false);
            freeLabel.SetActive(false);
        }

        public void SetText(bool free)
        {
            priceLabel.SetActive(!free);
            freeLabel.SetActive(free);
        }
    }
}
