/*
 * Leaves a race for the main menu. It resets the time scale to 1, completes the race, and clears
 * the run's effects. It then loads the MainMenu scene once the fader has finished.
 */
using DeadlyRun.UI.Game;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;

namespace DeadlyRun.UI.States
{
    public class LoadMenuState : ScreenState
    {
        protected override void StartState()
        {
            Time.timeScale = 1;
            SingletonMonoBehaviour<GameSceneController>.Instance.CompleteRace();
            // The boosters taken for this run end with it.
            Core.Players.Profile.LocalPlayerValues.ClearEffects();
            // The scene loads in the fade's completion callback, not immediately.
            Fader.FadeOut(()=> SceneManager.LoadScene("MainMenu"));
        }

        [UsedImplicitly]
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
           
        }
    }
}
