/*
 * Fills a row with a parameter's icon, localized description and percentage value, all taken from
 * one effect.
 */
namespace DeadlyRun.UI.Components {
    using DeadlyRun.Configs;
    using DeadlyRun.Core.Players;
    using DeadlyRun.Game.Players.Rewards;
    using DeadlyRun.Tools;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.UI;

    public class ParameterDescriptor : MonoBehaviour {
        [SerializeField, EditorAssigned]
        private Image icon;

        [SerializeField, EditorAssigned]
        private Text description;

        [SerializeField, EditorAssigned]
        private Text value;

        public void Init(Effect effect) {
            icon.sprite = Icons.GetParameterIcon(effect.Parameter);
            description.SetLocalizedText(effect.Parameter.Description());
            // The minus prefix depends on the parameter's Sign(), not on the sign of the effect
            // value.
            string sign = effect.Parameter.Sign() > 0 ? "" : "-";
            // The ## format rounds to a whole number, so 12.6 shows as 13%.
            value.text = $"{sign}{effect.Value:##}%";
        }
    }
}
