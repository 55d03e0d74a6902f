/*
 * Base for every menu animator state: on entry it looks up the global menu flow and scene
 * controllers, clears all pending UI triggers, and then runs the subclass's StartState.
 */
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class ScreenState : StateMachineBehaviour
    {
        protected MenuFlowController MenuFlowController;
        protected MenuSceneController MenuSceneController;

        [UsedImplicitly]
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            MenuFlowController = GameGlobalMonoBehaviour<MenuFlowController>.Instance;
            MenuSceneController = GameGlobalMonoBehaviour<MenuSceneController>.Instance;
            
            // Done before StartState, so triggers that StartState sets are not wiped.
            MenuFlowController.MenuStateMachine.ResetTriggers();
            
            StartState();
        }

        protected virtual void StartState()
        {
        }
    }
}
