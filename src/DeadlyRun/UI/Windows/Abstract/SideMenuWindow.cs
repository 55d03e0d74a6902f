/*
 * Main side menu window offering race, practice and arena. An A/B test picks one of two button
 * layouts, and the race and arena buttons of the active layout are found by child name. Those two
 * buttons are made non-interactable and a no internet sign is shown whenever AppConfig reports no
 * connection. Clicks go to the global menu state machine, and showing the window notifies the flow
 * controller.
 */
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Data;
using DeadlyRun.UI.Faders;
using DeadlyRun.UI.States;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class SideMenuWindow : Window
    {
        [UsedImplicitly, SerializeField, EditorAssigned] private Button fbButton;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject abArenaAbove;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject abRaceAbove;
        [UsedImplicitly, SerializeField, EditorAssigned] private Button raceButton;
        [UsedImplicitly, SerializeField, EditorAssigned] private Button arenaButton;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject noInternetSign;

        public override void Awake()
        {
            // Sets Fader from the GuiFader on this object instead of calling base.Awake.
            Fader = GetComponent<GuiFader>();

            abArenaAbove.SetActive(AbTestingHelper.IsArenaButtonAboveRace());
            abRaceAbove.SetActive(!AbTestingHelper.IsArenaButtonAboveRace());

            // The serialized raceButton and arenaButton are overwritten with the children named
            // Race and Arena of whichever layout is active, so later interactivity changes reach
            // the visible buttons.
            if (AbTestingHelper.IsArenaButtonAboveRace())
            {
                raceButton = abArenaAbove.transform.FindChild("Race").GetComponent<Button>();
                arenaButton = abArenaAbove.transform.FindChild("Arena").GetComponent<Button>();
            }
            else
            {
                raceButton = abRaceAbove.transform.FindChild("Race").GetComponent<Button>();
                arenaButton = abRaceAbove.transform.FindChild("Arena").GetComponent<Button>();
            }

            // Fires the PlayHint trigger on the race button of the chosen layout, which is why the
            // lookup above has to come first.
            if (Profile.Tutorial.AnimatePlayButton)
            {
                raceButton.GetComponent<Animator>().SetTrigger("PlayHint");
            }

            // Hides the fb button once the profile data has a guid.
            if (Profile.Data.HasGuid)
            {
                fbButton?.gameObject.SetActive(false);
            }

            // The event reports only later changes, so a connection that is already missing at
            // Awake is applied here before subscribing.
            if (!AppConfig.InternetAvailable)
            {
                OnInternetStatusChanged(false);
            }
            // Subscribes to a static event; BeforeDestroy removes the handler so a destroyed
            // window is not called back.
            AppConfig.InternetStatusChanged += OnInternetStatusChanged;
        }

        [UsedImplicitly]
        public void OnRaceClicked()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnRaceClicked(); 
        }

        [UsedImplicitly]
        public void OnPracticeClicked()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnPracticeClicked(); 
        }

        [UsedImplicitly]
        public void OnArenaClicked()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnArenaClicked();
        }

        /// <summary>
        /// Runs the base Esc handling, then asks the state machine to show the exit pop up.
        /// </summary>
        public override void OnEscPressed()
        {
            base.OnEscPressed();
            GameGlobalMonoBehaviour<MenuFlowController>.Instance
                .MenuStateMachine.Trigger(UiTrigger.ShowExitPopUp);
        }

        /// <summary>
        /// Practice stays clickable offline; only the race and arena buttons and the sign are
        /// toggled.
        /// </summary>
        private void OnInternetStatusChanged(bool connected)
        {
            if (connected)
            {
                raceButton.interactable = true;
                arenaButton.interactable = true;
                noInternetSign.SetActive(false);
            }
            else
            {
                raceButton.interactable = false;
                arenaButton.interactable = false;
                noInternetSign.SetActive(true);
            }
        }

        protected override void BeforeDestroy()
        {
            AppConfig.InternetStatusChanged -= OnInternetStatusChanged;
        }

        public override void Show()
        {
            base.Show();
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.OnMainMenuShown();
        }
    }
}
