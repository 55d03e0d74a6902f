/*
 * Base for modal states: on entry it stores the window built by InitWindow and on exit closes it,
 * but unlike WindowScreen it does not make that window current.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public abstract class ModalWindowScreen : ScreenState
    {
        protected Window Window;

        protected abstract Window InitWindow();
        
        protected override void StartState()
        {
            Window = InitWindow();
        }

        [UsedImplicitly]
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Window.Close();
        }
    }
}
