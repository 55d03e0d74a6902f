/*
 * Shows the player's level and experience progress. The slider is filled from the current level's
 * lower bound to its upper bound. It copies the profile's experience info at Start and listens for
 * changes until destroyed. Within a level the bar animates to the new fraction. On a level change
 * it fills to full, resets, shows the new level, then climbs to the progress within the new level.
 */
namespace DeadlyRun.UI.Components {
    using DG.Tweening;
    using Core.Players;
    using DeadlyRun.Tools;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.UI;

    public class LevelIndicator : MonoBehaviour {
        [SerializeField, EditorAssigned]
        private Slider progressBar;

        [SerializeField, EditorAssigned]
        private Text levelText;

        [SerializeField, EditorAssigned]
        private Image levelLogo;

        private int level;
        private int prevLevelValue;
        private int nextLevelValue;
        private int expValue;

        public void Start() {
            progressBar.value = CalculateProgressBarValue();
            ExpInfo expInfo = Profile.Level.ExpInfo;
            prevLevelValue = expInfo.LevelLowerBound;
            nextLevelValue = expInfo.LevelUpperBound;
            level = expInfo.Level;
            expValue = expInfo.ExpValue;
            progressBar.value = CalculateProgressBarValue();

            Profile.Level.ExpChanged += OnExpChanged;

            RefreshLevelText();
        }

        public void OnDestroy() {
            Profile.Level.ExpChanged -= OnExpChanged;
        }

        private void OnExpChanged(ExpInfo expInfo) {
            expValue = expInfo.ExpValue;
            // level holds the level last shown, so a different value means a level-up.
            if (expInfo.Level == level) {
                float value = CalculateProgressBarValue();
                DOTween.To(() => progressBar.value, val => progressBar.value = val, value, 1f);
                levelLogo.transform.DOScale(1.3f, 0.15f).SetLoops(2, LoopType.Yoyo);
            } else {
                float duration = 1f;
                float scale = 0.4f;

                level = expInfo.Level;
                prevLevelValue = expInfo.LevelLowerBound;
                nextLevelValue = expInfo.LevelUpperBound;

                // First leg: fill to 1 over 1 s, then drop to 0 and show the new level number.
                DOTween.To(() => progressBar.value, val => progressBar.value = val, 1f, duration).OnComplete(() => {
                    progressBar.value = 0f;
                    RefreshLevelText();
                });

                // The text punch, the second bar tween and the logo spin are all delayed by the
                // same 1 s, so they follow the full bar.
                levelText.transform.DOPunchScale(new Vector3(scale, scale), duration, 1, 0f).SetEase(Ease.InOutBounce).SetDelay(duration);

                // Computed now from the new bounds; the delayed tween then carries the bar from
                // the reset to this fraction.
                float delayedValue = CalculateProgressBarValue();
                DOTween.To(() => progressBar.value, val => progressBar.value = val, delayedValue, 1f).SetDelay(duration);
                levelLogo.transform.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.LocalAxisAdd).SetDelay(duration);
            }
        }

        public void AddExp(int value) {
            expValue += value;
            // At or past nextLevelValue the bar is not moved here.
            if (expValue < nextLevelValue) {
                float progressBarValue = CalculateProgressBarValue();
                DOTween.To(() => progressBar.value, val => progressBar.value = val, progressBarValue, 1f);
            }
        }

        private void RefreshLevelText() {
            levelText.SetLocalizedText("Lv. {0}", level);
        }

        private float CalculateProgressBarValue() {
            // Fraction of the level done: with bounds 100 and 200 and 150 exp, (150-100)/(200-100)
            // = 0.5. The float cast avoids integer division.
            return (float)(expValue - prevLevelValue) / (nextLevelValue - prevLevelValue);
        }

        public void Click() {
        }
    }
}
