/*
 * A chest button that raises ChestClicked while closed and shakes when clicked after Open. It also
 * holds the reward list passed in through Init. Awake wires the button and remembers the starting
 * sprite, so Reset can restore the closed look and replay the pop-in.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Game.Players.Rewards;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components.Views
{
    public class ChestView : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private Button button;

        [SerializeField, EditorAssigned]
        private Sprite openedChestSprite;

        [SerializeField, EditorAssigned]
        private Image chestImage;

        [SerializeField, EditorAssigned]
        private Color fadedColor;

        private bool active = true;

        private Sprite closedChestSprite;

        /// <summary>
        /// The empty default handler lets the event be raised with no subscribers without a null
        /// check.
        /// </summary>
        public event Action<ChestView> ChestClicked = a => { };
        public List<Reward> Rewards { get; private set; }

        [UsedImplicitly]
        public void Awake()
        {
            button.onClick.AddListener(OnClick);
            closedChestSprite = chestImage.sprite;
        }

        private void OnClick()
        {
            if (active) {
                ChestClicked(this);
            }
            else {
                Shake();
            }
        }

        public void Open()
        {
            // Once the chest is open, clicks no longer raise the event and only shake it.
            active = false;
            chestImage.sprite = openedChestSprite;
            chestImage.color = fadedColor;
        }

        public void Reset()
        {
            active = true;
            chestImage.gameObject.SetActive(true);
            chestImage.sprite = closedChestSprite;
            chestImage.color = Color.white;
            // From() scales the chest up from zero to its current size. A random delay of 0 to 1/3
            // s staggers several chests that reset together.
            transform.DOScale(Vector3.zero, 0.3f)
                     .From().SetEase(Ease.OutBack).SetDelay(UnityEngine.Random.value / 3f);
        }

        public void Deactivate()
        {
        }

        public void Init(List<Reward> rewards)
        {
            Rewards = rewards;
        }

        public void Shake()
        {
            // Killing running tweens and restoring the rotation makes repeated shakes start
            // upright rather than stacking. The shake lasts 0.3 s, turns up to 10 degrees about z,
            // with vibrato 10 and randomness 90.
            transform.DOKill();
            transform.rotation = Quaternion.identity;
            transform.DOShakeRotation(0.3f, Vector3.forward * 10, 10, 90);
        }
    }
}
