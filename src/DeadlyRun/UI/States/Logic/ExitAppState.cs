/*
 * Logic state that runs the base start and then quits the application.
 */
using UnityEngine;

namespace DeadlyRun.UI.States.Logic
{
    public class ExitAppState: ScreenState
    {
        protected override void StartState()
        {
            base.StartState();
            Application.Quit();
        }
    }
}
