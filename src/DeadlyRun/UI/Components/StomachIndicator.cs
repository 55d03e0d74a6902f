/*
 * Animates a stomach gauge. Subscribe stores the player's stomach, listens for fullness changes,
 * and derives the liquid edge's lowest y and its per-unit step from the liquid sprite's bounds and
 * the stomach's capacity. Each change tweens the fill and the edge to the new level and shakes the
 * content.
 */
using DeadlyRun.Game.Players;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace DeadlyRun.UI.Components
{
    public class StomachIndicator : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private Image liquid;
        [SerializeField, EditorAssigned] private Image liquidEdge;
        [SerializeField, EditorAssigned] private Transform content;
        
        private float minY;
        private float step;

        private Stomach stomach;

        public void Subscribe(PlayerController player)
        {
            stomach = player.Stomach;
            stomach.StomachFullnessChanged += OnStomachFullnessChanged;
            var central = liquid.sprite.bounds;
            minY = central.min.y;
            // Example: bounds from -2 to 2 with capacity 4 give minY -2 and step 1, so fullness 3
            // puts the edge at y 1.
            step = (central.max.y - central.min.y) / stomach.Capacity; //YEAH, this way, I can debug shrinking stomach
            
        }

        private void OnStomachFullnessChanged(int i)
        {
            DOTween.To(() => liquid.fillAmount,
                    x => liquid.fillAmount = x,
                    (float)i / stomach.Capacity, 1)
                .SetEase(Ease.OutCubic);

            var y = minY + step * i;

            var anchoredPosition = liquidEdge.GetComponent<RectTransform>().anchoredPosition;
            var x = anchoredPosition.x;
            liquidEdge.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
            // The getter reads the copy taken before the jump on the line above, so the tween runs
            // from the old y to the new one.
            DOTween.To(() => anchoredPosition.y,
                    y1 => liquidEdge.GetComponent<RectTransform>().anchoredPosition = new Vector2(x,y1),
                    y, 1)
                .SetEase(Ease.OutCubic);

            // Completing the previous shake first keeps rotations from stacking when changes
            // arrive quickly.
            content.DOComplete();
            content.DOShakeRotation(1.2f, Vector3.forward * 6f, 5,90);
        }

        public void OnDestroy()
        {
            stomach.StomachFullnessChanged -= OnStomachFullnessChanged;
        }
    }
}
