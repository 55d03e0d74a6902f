using System;
using System.Collections.Generic;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.Game.Players;
using DeadlyRun.Quests;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Game.Hitlist;
using DeadlyRun.UI.Game.Hitlist.HitEvents;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// The race HUD: the countdowns, the progress bar, the hit feed, the finish places, the weapon
    /// button and the warnings. The scene controller and the race tell it what happened; its
    /// buttons report back through WeaponClicked and SwitchWeaponsClicked.
    /// </summary>
    public class GameUIView : MonoBehaviour
    {
        /// <summary>
        /// Events start with an empty handler, so raising them needs no null check.
        /// </summary>
        public event Action WeaponClicked = () => { };
        public event Action SwitchWeaponsClicked = () => { };

        [SerializeField, EditorAssigned] private List<Hud> huds;
        [SerializeField, EditorAssigned] private BoostersHud boostersHud;
        [SerializeField, EditorAssigned] private HUDTimeLine timeLine;
        [SerializeField, EditorAssigned] private HitList hitList;
        [SerializeField, EditorAssigned] private PlacesWindow placesWindow;
        [SerializeField, EditorAssigned] private WeaponButton weaponButton;
        [SerializeField, EditorAssigned] private Countdown countdownPrefab;
        [SerializeField, EditorAssigned] private Timer networkCountdown;
        [SerializeField, EditorAssigned] private WarningSign warningSignPrefab;
        [SerializeField, EditorAssigned] private RectTransform warningsCanvas;
        [SerializeField, EditorAssigned] private DiscoBallImage discoBallImage;
        [SerializeField, EditorAssigned] private GameObject errorPopUp;
        [SerializeField, EditorAssigned] private GameObject questPopUp;
        [SerializeField, EditorAssigned] private Text questPopUpText;

        /// <summary>
        /// Seconds the completed-quest pop-up stays on screen.
        /// </summary>
        private const float QuestPopUpDuration = 2f;

        public DiscoBallImage DiscoBallImage => discoBallImage;

        /// <summary>
        /// The progress bar spans the level from the first spawner to the finish; the weapon button
        /// waits for the race start from now on.
        /// </summary>
        public void Init(float startX, float finishX)
        {
            timeLine.Init(startX, finishX);
            weaponButton.Init();
        }

        /// <summary>
        /// A runner's icon on the progress bar, highlighted for the user's own player. The bar is
        /// only shown, so an icon that cannot be made is logged and the race goes on.
        /// </summary>
        public void AddPlayer(PlayerController player)
        {
            try
            {
                timeLine.AddIcon(player, player.IsControlledByLocalPlayer);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Shows the HUD of that type and hides the others.
        /// </summary>
        public void ChangeHud(HudType type)
        {
            foreach (var hud in huds)
            {
                if (hud.HudType == type)
                    hud.Show();
                else
                    hud.Hide();
            }
        }

        /// <summary>
        /// Once the race runs, the boosters are out of reach and only the race controls stay.
        /// </summary>
        public void SwitchToRaceHud()
        {
            boostersHud.Hide();
        }

        public void HideBoostersHud()
        {
            boostersHud.Hide(true);
        }

        public void ChangeWeapon(Tuple<PlayerItemType, PlayerItemType> weapons, bool breakCooldown)
        {
            weaponButton.InitIcons(weapons.First, weapons.Second, breakCooldown);
        }

        public void SwitchWeapons()
        {
            weaponButton.SwitchWeapons();
        }

        /// <summary>
        /// The weapon button was pressed and is ready.
        /// </summary>
        public void UseWeaponClicked()
        {
            WeaponClicked();
        }

        /// <summary>
        /// The weapon button asked to swap the main and the next weapon.
        /// </summary>
        public void WeaponsSwitchClicked()
        {
            SwitchWeaponsClicked();
        }

        /// <summary>
        /// A sign at the screen's edge pointing from the player at a weapon flying at it.
        /// </summary>
        public void CreateWarning(Transform target, ITargetedWeapon weapon)
        {
            var sign = Instantiate(warningSignPrefab, warningsCanvas);
            sign.SetParams(target, weapon, warningsCanvas);
        }

        public void ProcessHitEvent(HitEvent hitEvent)
        {
            hitList.AddEvent(hitEvent);
        }

        /// <summary>
        /// The finisher's line in the places table, with a copy of its head.
        /// </summary>
        public void ShowPlayerFinished(PlayerController player, int place, TimeSpan time)
        {
            var head = Instantiate(player.HeadTransform.gameObject);
            placesWindow.ShowAnimatedEntry(place, player, head, time);
        }

        public void ShowPopUp(Quest quest)
        {
            // The HUD has no highlight colors of its own: the numbers take the text's color.
            questPopUpText.text = Windows.Quests.QuestPopUpWindow.Describe(quest, questPopUpText.color, questPopUpText.color);
            questPopUp.SetActive(true);
            DOVirtual.DelayedCall(QuestPopUpDuration, () => questPopUp.SetActive(false));
        }

        /// <summary>
        /// The count before the start, e.g. 3, 2, 1, GO!; each countdown is a new object that
        /// removes itself when done.
        /// </summary>
        public void StartCountdown(int seconds)
        {
            var countdown = Instantiate(countdownPrefab, transform);
            countdown.StartCountdown(seconds);
        }

        /// <summary>
        /// The wait for other players, shown as minutes and seconds.
        /// </summary>
        public void StartNetworkCountdown(int seconds)
        {
            networkCountdown.gameObject.SetActive(true);
            networkCountdown.StartTimer(TimeSpan.FromSeconds(seconds), true);
        }

        public void StopNetworkCountdown()
        {
            networkCountdown.Stop();
            networkCountdown.gameObject.SetActive(false);
        }

        /// <summary>
        /// The match cannot go on (no connection, no room): the error pop-up leads back to the menu.
        /// </summary>
        public void OnErrorOccurred()
        {
            errorPopUp.SetActive(true);
        }
    }
}
