using DeadlyRun.Queue.Commands;

namespace DeadlyRun.Menu.Controllers.states
{
    /// <summary>
    /// Brings the menu back once the pending windows are done: the map (the level selection) or
    /// the main menu.
    /// </summary>
    public class RestoreMainMenuCommand : SimpleCommand
    {
        private readonly MenuFlowController menuFlow;
        private readonly bool showMap;

        public RestoreMainMenuCommand(MenuFlowController menuFlow, bool showMap)
        {
            this.menuFlow = menuFlow;
            this.showMap = showMap;
        }

        public override void Start()
        {
            if (showMap)
            {
                menuFlow.ShowLevelSelection();
            }
            else
            {
                menuFlow.ShowStandardMenu();
            }
        }
    }
}
