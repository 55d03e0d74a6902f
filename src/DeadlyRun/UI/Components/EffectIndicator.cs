/*
 * Shows one player-parameter effect as a coloured name and a signed percentage. Init pops it in
 * from zero scale, and Deactivate shrinks it away and then disables the object.
 */
namespace DeadlyRun.UI.Components {
    using DeadlyRun.Configs;
    using DeadlyRun.Core.Players;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public class EffectIndicator : Window {
        [SerializeField, EditorAssigned]
        private Text parameter;

        [SerializeField, EditorAssigned]
        private Text value;

        public PlayerParam Param {
            get;
            private set;
        }

        public void Init(Effect effect, Color color) {
            transform.localScale = Vector3.one;
            parameter.text = effect.Parameter.ToString();
            Param = effect.Parameter;

            // The sign is chosen here and the magnitude printed through Mathf.Abs, so -15 shows as
            // -15% and 15 as +15%.
            string sign = effect.Value > 0f ? "+" : "-";
            value.text = $"{sign}{Mathf.Abs(effect.Value)}%";

            CanvasGroup cg = GetComponent<CanvasGroup>();
            parameter.color = color;
            value.color = color;
            // From() makes the tween start at zero and grow to the unit scale set above.
            transform.DOScale(Vector3.zero, 0.2f).From().SetEase(Ease.OutBack);
        }

        public void Deactivate() {
            // Resets the scale first, so the shrink always starts from full size.
            transform.localScale = Vector3.one;
            transform.DOScale(Vector3.zero, 0.1f).OnComplete(() => gameObject.SetActive(false));
        }
    }
}
