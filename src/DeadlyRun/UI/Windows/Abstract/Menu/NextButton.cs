/*
 * Next button window that switches between a plain button and a panel showing one of four
 * variants: race, practice, arena for coins or arena for tickets. Another window picks the variant
 * by calling one Show method, and Restore brings back the plain button and hides the panel and
 * every variant. Clicks go to the global MenuFlowController and then to its state machine.
 */
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract.Menu
{
    public class NextButton : Window
    {
        [UsedImplicitly, SerializeField, EditorAssigned] private Text nextText;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject panel;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject raceObject;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject practiceObject;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject arenaForTicketsObject;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject arenaForCoinsObject;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject simpleButton;

        /// <summary>
        /// The argument goes through L10n.Localize before display, so callers such as Restore pass
        /// the unlocalized text.
        /// </summary>
        public void UpdateText(string text)
        {
            Debug.Log("updating next text");
            nextText.text = L10n.Localize(text);
        }

        /// <summary>
        /// Each Show method turns on only its own variant and never turns off the others, so
        /// Restore has to run before switching variants or two variants stay visible.
        /// </summary>
        public void ShowRacePanel()
        {
            simpleButton.SetActive(false);
            panel.SetActive(true);
            raceObject.SetActive(true);
        }

        public void ShowPracticePanel()
        {
            simpleButton.SetActive(false);
            panel.SetActive(true);
            practiceObject.SetActive(true);
        }

        public void ShowArenaForCoinsPanel()
        {
            simpleButton.SetActive(false);
            panel.SetActive(true);
            arenaForCoinsObject.SetActive(true);
        }

        public void ShowArenaForTicketPanel()
        {
            simpleButton.SetActive(false);
            panel.SetActive(true);
            arenaForTicketsObject.SetActive(true);
        }

        private void Animate(Transform tr)
        {
            tr.DOScale(1.3f, .15f).SetLoops(2, LoopType.Yoyo);
        }

        public void Restore()
        {
            UpdateText("Next");
            simpleButton.SetActive(true);
            panel.SetActive(false);
            raceObject.SetActive(false);
            practiceObject.SetActive(false);
            arenaForTicketsObject.SetActive(false);
            arenaForCoinsObject.SetActive(false);
        }

        /// <summary>
        /// The flow controller hears of the click before its state machine does; both are reached
        /// through the global instance.
        /// </summary>
        [UsedImplicitly]
        public void OnClick()
        {
            var flow = GameGlobalMonoBehaviour<MenuFlowController>.Instance;
            flow.OnNextClicked();
            flow.MenuStateMachine.OnNextClicked();
        }

        [UsedImplicitly]
        public void ShowArenaInfo()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.SetShowArenaTutorial(true);
        }
    }
}
