/*
 * On each button click, shakes the dice image and briefly squeezes the button to 0.94 scale and
 * back.
 */
namespace DeadlyRun.UI.Components {
    using DG.Tweening;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Button))]
    public class CustomizeButton : MonoBehaviour {
        [SerializeField, EditorAssigned]
        private Image dice;

        private void Awake() {
            GetComponent<Button>().onClick
                .AddListener(Animate);
        }

        private void Animate() {
            // Completing earlier tweens first lets rapid clicks restart from the rest scale and
            // position instead of drifting.
            transform.DOComplete(false);
            dice.transform.DOComplete(false);
            float scale = 0.94f;
            dice.transform.DOShakePosition(0.4f, 15f, 15);
            // Out to 0.94 and back at 0.15 s per leg.
            transform.DOScale(new Vector3(scale, scale), 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutExpo);
        }
    }
}
