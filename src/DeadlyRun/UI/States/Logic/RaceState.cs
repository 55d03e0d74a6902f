using DeadlyRun.UI.Game;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using Utils;

namespace DeadlyRun.UI.States.Logic
{
    public class RaceState : ScreenState
    {
        protected override void StartState()
        {
            // Modal windows are disabled while a race is running.
            MenuFlowController.MenuStateMachine.SetModalWindowsEnabled(false);
            MenuFlowController.MenuStateMachine.SetIsRace(true);
        }

        [UsedImplicitly]
        public void OnStateExit()
        {
            // The main HUD is restored when the race state is left.
            SingletonMonoBehaviour<GameSceneController>.Instance.ChangeToMainHud();
        }
    }
}
