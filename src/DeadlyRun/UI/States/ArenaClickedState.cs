/*
 * Enters arena mode: on a profile's first arena visit it records the arena tutorial as shown and
 * sets the animator flag for it, then enables random-level and selects an ArenaMode.
 */
using DeadlyRun.UI.Game;
using DeadlyRun.Utils;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class ArenaClickedState : ScreenState
    {
        protected override void StartState()
        {
            var machine = MenuFlowController.MenuStateMachine;
            if (!Core.Players.Profile.Tutorial.ArenaTutorialShown)
            {
                Debug.Log("ShowArenaTutorial!");
                Core.Players.Profile.Tutorial.OnArenaTutorialShown();
                
                machine.SetShowArenaTutorial(true);
            }
            
            // Set on both paths, so arena always runs with random-level on.
            machine.SetRandomLevel(true);
            
            MenuSceneController.SelectGameMode(new ArenaMode());
        }
    }
}
