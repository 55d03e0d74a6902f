using DeadlyRun.Queue.Commands;
using DeadlyRun.UI;
using DeadlyRun.Utils;
using Utils;

namespace DeadlyRun.Menu.Controllers.states
{
    /// <summary>
    /// Shows the zombie creation on the menu's skeleton until the window is closed.
    /// </summary>
    public class ShowCreateZombieWindowCommand : ShowWindowCommand
    {
        protected override Window ShowWindow()
        {
            var skeleton = GameGlobalMonoBehaviour<MenuFlowController>.Instance.Skeleton;
            return SingletonMonoBehaviour<WindowPrefabs>.Instance.ShowCreateZombieWindow(skeleton);
        }
    }
}
