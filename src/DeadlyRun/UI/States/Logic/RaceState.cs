/*
 * Marks the race phase on entry by disabling modal windows and setting IsRace in the animator, and
 * switches the game scene to its main HUD when the state is left.
 */
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using Utils;
using UnityEngine;

namespace DeadlyRun.UI.States.Logic
{
    public class RaceState : ScreenState
    {
        protected override void StartState()
        {
            MenuFlowController.MenuStateMachine.SetModalWindowsEnabled(false);
            MenuFlowController.MenuStateMachine.SetIsRace(true);
        }

        [UsedImplicitly]
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            SingletonMonoBehaviour<GameSceneController>.Instance.ChangeToMainHud();
        }
    }
}
