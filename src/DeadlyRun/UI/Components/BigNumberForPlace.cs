/*
 * Shows a place number as a sprite, hiding it for zero and, when asked, punching its scale and
 * tinting first place yellow.
 */
namespace DeadlyRun.UI.Components {
    using System.Collections.Generic;
    using DG.Tweening;
    using DG.Tweening.Core;
    using UnityEngine;
    using UnityEngine.UI;
    using Utils;

    public class BigNumberForPlace : MonoBehaviour {
        [SerializeField] public List<Sprite> Numbers;
        [SerializeField] public int CurrentNumber;
        [SerializeField] public Image NumberImage;

        private int prevPlace;

        public void SetNumber(int number, bool animate = false, bool colorize = false) {
            if (number == 0) {
                NumberImage.enabled = false;
            } else {
                NumberImage.enabled = true;
                if (animate) {
                    // Finishes any running tween first, so punches do not stack and each one
                    // starts from the base scale.
                    transform.DOKill(true);
                    if (number == 1) {
                        transform.DOPunchScale(new Vector3(1.2f, 1.2f), 0.7f, 2);
                    } else if (number < CurrentNumber) {
                        transform.DOPunchScale(new Vector3(0.8f, 0.8f), 0.5f, 2);
                    } else {
                        transform.DOPunchScale(new Vector3(0.2f, 0.2f), 0.3f, 2);
                    }
                }
                CurrentNumber = number;
                // Numbers is indexed from zero, so place 3 shows Numbers[2].
                NumberImage.sprite = Numbers[CurrentNumber - 1];
                if (colorize && number == 1) {
                    NumberImage.color = new Color32(255, 217, 0, 255);
                } else {
                    NumberImage.color = Color.white;
                }
            }
        }
    }
}
