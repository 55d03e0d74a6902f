using DeadlyRun.Utils;

namespace DeadlyRun.UI.States
{
    public class ArenaTutorialState : ModalWindowScreen
    {
        protected override Window InitWindow()
        {
            return MenuFlowController.ShowArenaTutorial();
        }

        public override void OnStateExit()
        {
            base.OnStateExit();
            
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.SetShowArenaTutorial(false);
        }
    }
}
