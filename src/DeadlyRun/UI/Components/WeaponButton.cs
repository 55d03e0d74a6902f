using System;
using DeadlyRun.Core.Players;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Tools;
using DeadlyRun.UI.Game;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using DeadlyRun.Game.Players.Rewards;
using static DeadlyRun.Core.Players.Profile;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// Drives the weapon button: a cooldown fill with a countdown, a preview of the next weapon,
    /// and swapping the main and preview weapons with a slide animation.
    /// </summary>
    public class WeaponButton : MonoBehaviour
    {
        [UnityEngine.Range(0.05f, 0.5f)]
        [SerializeField, EditorAssigned]
        private float switchDuration = 0.15f;

        [SerializeField, EditorAssigned]
        private GameUIView uiView;

        [SerializeField, EditorAssigned]
        private GameObject previewObject;

        [SerializeField, EditorAssigned]
        protected Image icon;

        [SerializeField, EditorAssigned]
        protected Image blackIcon;

        [SerializeField, EditorAssigned]
        private CanvasGroup sphere;

        [SerializeField, EditorAssigned]
        private Image previewIcon;

        [SerializeField, EditorAssigned]
        private Image spinner;

        [SerializeField, EditorAssigned]
        private Text timer;

        private bool inCooldown;
        private bool isSwitching;
        /// <summary>
        /// Starts blocked so clicks and swaps do nothing until the race has started.
        /// </summary>
        private bool isBlocked = true;
        private Button button;
        private float cooldownTime;
        private Tuple<PlayerItemType, PlayerItemType> currentWeapons;

        private const float PreviewScale = 0.6f;
        private Vector2 spherePosition;
        private Vector2 previewPosition;

        [UsedImplicitly]
        public void Start()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
            // Cooldown holds from the start; OnRaceStarted or InitIcons with breakCooldown clears
            // it.
            inCooldown = true;
            // Rest positions are captured once here, because the animations move both objects and
            // snap them back to these values.
            previewPosition = previewObject.GetComponent<RectTransform>().anchoredPosition;
            spherePosition = sphere.GetComponent<RectTransform>().anchoredPosition;
        }

        public void Init()
        {
            // Race.Started must be subscribed after Start, since OnRaceStarted relies on the
            // references that Start sets up.
            SingletonMonoBehaviour<GameSceneController>.Instance.Race.Started += OnRaceStarted;
        }

        private void OnRaceStarted()
        {
            isBlocked = false;
            cooldownTime = LocalPlayerValues.Get(PlayerParam.WeaponCooldownTime);
            StartFillAnimation();
            // The first cooldown runs for the full WeaponCooldownTime before the first shot is
            // allowed.
            DOVirtual.DelayedCall(cooldownTime, Restore);
            StartTimer((int)cooldownTime);
        }

        protected void OnClick()
        {
            if (inCooldown || isSwitching || isBlocked) {
                return;
            }
            uiView.UseWeaponClicked();
            var player = SingletonMonoBehaviour<GameSceneController>.Instance.LocalPlayer;
            // Read before the shot is used; when no weapon is left, the button stays in cooldown
            // with no restore scheduled.
            var needRestore = player.HasMoreWeapons;
            // Captured before the sequence runs, because the completion callbacks read the main
            // and next weapon from this field.
            currentWeapons = player.CurrentWeapons;
            cooldownTime = LocalPlayerValues.Get(PlayerParam.WeaponCooldownTime);
            inCooldown = true;
            
            if (needRestore) {
                DOVirtual.DelayedCall(cooldownTime, Restore);
            }

            Sequence mainSequence = DOTween.Sequence();
            var time = 0.2f;

            Sequence extractSequence = DOTween.Sequence();

            extractSequence.Append(sphere.transform.DOScale( new Vector3(1.3f, 1.3f), time));
            extractSequence.Insert(0f, sphere.DoAlpha(0f, time));
            var previewTransform = previewObject.GetComponent<RectTransform>();
            extractSequence.Insert(0f, previewTransform.DOAnchorPos(spherePosition, time));
            // The preview snaps back to its rest spot at zero scale and then pops up only when
            // there is a next weapon.
            extractSequence.OnComplete(() => {
                previewTransform.anchoredPosition = previewPosition;
                previewTransform.localScale = Vector3.zero;
                if (currentWeapons.Second != PlayerItemType.None) {
                    Debug.Log($"next is {currentWeapons.Second}");
                    previewObject.transform.DOScale(new Vector3(PreviewScale, PreviewScale), 0.2f).SetEase(Ease.OutBack);
                    previewIcon.sprite = Icons.GetWeaponIcon(currentWeapons.Second);
                }
            });
            // Runs after OnComplete, so the sphere shows the new main weapon at preview scale
            // while the fill animation starts.
            extractSequence.AppendCallback(() => {
                if (needRestore) {
                    sphere.transform.localScale = new Vector3(PreviewScale, PreviewScale);
                    blackIcon.sprite = icon.sprite = Icons.GetWeaponIcon(currentWeapons.First);
                    StartFillAnimation();
                }
            });

            mainSequence.Append(extractSequence);

            if (needRestore) {
                mainSequence.AppendCallback(() => StartTimer((int)cooldownTime));
            }

            if (needRestore) {
                spinner.gameObject.SetActive(true);
            }
        }

        private void StartFillAnimation()
        {
            icon.fillAmount = 0f;
            // Fills from 0 to 1 over the cooldown, so for a cooldown of 3 the icon is full after 3
            // seconds.
            DOTween.To(() => icon.fillAmount, value => icon.fillAmount = value, 1f, cooldownTime);
            sphere.alpha = 1f;
        }

        [UsedImplicitly]
        public void TrySwitchWeapons()
        {
            Debug.Log($"try switch: {isSwitching} {isBlocked}");
            // Ignored during a swap or before the race; the view decides whether SwitchWeapons is
            // then called.
            if (isSwitching || isBlocked) return;
            Debug.Log($"call switch");
            uiView.WeaponsSwitchClicked();
        }

        public void SwitchWeapons()
        {
            isSwitching = true;
            // During cooldown the sphere stays at preview scale, so only the positions are
            // exchanged.
            if (!inCooldown) {
                previewObject.transform.DOScale(Vector3.one, switchDuration);
                sphere.transform.DOScale(new Vector3(PreviewScale, PreviewScale), switchDuration);
            }

            RectTransform sphereTransform = sphere.GetComponent<RectTransform>();
            RectTransform previewTransform = previewObject.GetComponent<RectTransform>();

            previewTransform.DOAnchorPos(spherePosition, switchDuration);
            // On completion both objects snap back to their rest positions and only the sprites
            // are exchanged, so the layout never drifts.
            sphereTransform.DOAnchorPos(previewPosition, switchDuration).OnComplete(() => {
                previewTransform.anchoredPosition = previewPosition;
                previewObject.transform.localScale = new Vector3(PreviewScale, PreviewScale);
                sphereTransform.anchoredPosition = spherePosition;
                if (!inCooldown) {
                    sphere.transform.localScale = Vector3.one;
                }
                Sprite currentPreviewSprite = previewIcon.sprite;
                previewIcon.sprite = icon.sprite;
                icon.sprite = currentPreviewSprite;
                // The black icon always mirrors the main icon so the unfilled part matches it.
                blackIcon.sprite = currentPreviewSprite;
                isSwitching = false;
            });
        }

        private void StartTimer(int time)
        {
            timer.gameObject.SetActive(true);

            Sequence sequence = DOTween.Sequence();

            // Counts down once per second; a cooldown of 2.5 shows 3, then 2, then 1 before the
            // timer hides. The time argument is not read.
            for (float i = cooldownTime; i > 0; i--) {
                int left = Mathf.CeilToInt(i);
                sequence.AppendCallback(() => timer.text = left.ToString())
                        .AppendInterval(1f);
            }

            sequence.AppendCallback(() => timer.gameObject.SetActive(false));
        }

        private void Restore()
        {
            spinner.gameObject.SetActive(false);
            Sequence sequence = DOTween.Sequence();
            sequence.Append(sphere.transform.DOScale(Vector3.one, 0.2f));
            // The button becomes usable at once, without waiting for the scale tween to finish.
            inCooldown = false;
        }

        private Tweener PunchObject(Transform obj)
        {
            return transform.DOScale(new Vector3(1.1f, 1.1f), 0.2f).SetLoops(2, LoopType.Yoyo);
        }

        public void InitIcons(PlayerItemType weaponType, PlayerItemType preview, bool breakCooldown)
        {
            // Runs the first time, or when a weapon arrives while the main slot is empty. With
            // breakCooldown, running tweens are killed and the sphere pops in, ending the
            // cooldown.
            if (currentWeapons == null || (currentWeapons.First == PlayerItemType.None && weaponType != PlayerItemType.None)) {
                if (breakCooldown) {
                    sphere.transform.localScale = Vector3.zero;
                    sphere.transform.DOKill();
                    sphere.DOKill();
                    previewObject.GetComponent<RectTransform>().DOKill();
                    sphere.transform.DOScale(Vector3.one, 0.2f)
                           .SetEase(Ease.OutBack)
                           .OnComplete(() => inCooldown = false);
                    sphere.DoAlpha(1f, 0.2f);
                }
                else {
                    sphere.transform.localScale = new Vector3(PreviewScale, PreviewScale);
                    icon.fillAmount = 0f;
                }
            }

            // A preview appearing in a slot that was empty gets a pop-in animation.
            if (currentWeapons == null || currentWeapons.Second == PlayerItemType.None) {
                if (preview != PlayerItemType.None) {
                    PunchObject(sphere.transform);
                    previewObject.transform.DOScale(new Vector3(PreviewScale, PreviewScale), 0.2f).SetEase(Ease.OutBack);
                }
            }

            if (weaponType != PlayerItemType.None) {
                if (!icon.gameObject.activeSelf) {
                    icon.gameObject.SetActive(true);
                    blackIcon.gameObject.SetActive(true);
                }
                var sprite = Icons.GetWeaponIcon(weaponType);
                icon.sprite = sprite;
                blackIcon.sprite = sprite;
            }

            if (preview != PlayerItemType.None) {
                if (!previewIcon.gameObject.activeSelf) {
                    previewIcon.gameObject.SetActive(true);
                }
                previewIcon.sprite = Icons.GetWeaponIcon(preview);
            }

            // Remembered so the next call can tell whether each slot was empty before.
            currentWeapons = new Tuple<PlayerItemType, PlayerItemType>(weaponType, preview);
        }

#if UNITY_EDITOR
        /// <summary>
        /// Built in the editor only, giving a keyboard shortcut for firing while testing.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)) {
                OnClick();
            }
        }
#endif
    }
}
