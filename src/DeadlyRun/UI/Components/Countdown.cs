/*
 * Builds one DOTween sequence that shows each remaining second as text, with a scale pulse and
 * tick sound. It then shows the localized GO text, plays the run sound and raises Finished, and
 * fades the label out before destroying the object. In pre-countdown mode it stops after showing
 * 4, then destroys itself at once without showing GO or raising Finished.
 */
namespace DeadlyRun.UI.Components {
    using DG.Tweening;
    using JetBrains.Annotations;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class Countdown : MonoBehaviour {
        public event Action Finished = delegate {};

        [SerializeField, EditorAssigned]
        private int seconds;

        [SerializeField, EditorAssigned]
        private CountdownSound sound;

        [SerializeField, EditorAssigned]
        private Text countdown;

        [SerializeField, EditorAssigned]
        private bool preCountdown;

        public int Seconds {
            set { seconds = value; }
        }

        public void StartCountdown(int count) {
            seconds = count;
            Shadow shadow = countdown.GetComponent<Shadow>();
            Sequence sequence = DOTween.Sequence();
            int from = preCountdown ? 3 : 0;
            countdown.text = count.ToString();

            string runText = L10n.Localize("GO!");

            // With seconds 5 this shows 5 down to 1; with preCountdown it shows only 5 and 4.
            for (int i = seconds; i > from; --i) {
                string text = i != 0 ? i.ToString() : runText;
                // Each pass has its own text local, so every callback shows its own number and not
                // the last one.
                sequence.AppendCallback(() => {
                    countdown.text = text;
                    if (sound && text != runText) 
                        sound.PlayTick();
                });

                // Each pulse grows to 1.5 and back at 0.5 s per leg, so one step lasts 1 s.
                sequence.Append(countdown.transform.DOScale(new Vector3(1.5f, 1.5f), 0.5f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutBack));
            }

            if (preCountdown) {
                sequence.AppendCallback(() => { Destroy(gameObject); });
                return;
            }

            sequence.AppendCallback(() => {
                countdown.text = runText;
                if (sound) sound.PlayRun();
            });
            // Finished fires when the GO pulse ends, before the fade-out starts.
            sequence.Append(countdown.transform.DOScale(new Vector3(1.5f, 1.5f), 0.5f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutBack))
                .OnComplete(() => Finished.Invoke());

            // The label scales to 3 while the text and shadow alpha fade to zero. All three are
            // inserted at 0, so they run in parallel over 0.5 s.
            Sequence fadeOut = DOTween.Sequence();
            float duration = 0.5f;
            int scale = 3;
            fadeOut.Append(countdown.transform.DOScale(new Vector3(scale, scale), duration));
            fadeOut.Insert(0, DOTween.ToAlpha(() => countdown.color, value => countdown.color = value, 0f, duration));
            fadeOut.Insert(0, DOTween.ToAlpha(() => shadow.effectColor, value => shadow.effectColor = value, 0f, duration));

            sequence.Append(fadeOut);
            sequence.AppendCallback(() => { Destroy(gameObject, 0.2f); });
        }
    }
}
