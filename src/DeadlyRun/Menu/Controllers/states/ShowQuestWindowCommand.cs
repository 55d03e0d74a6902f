using DeadlyRun.Queue.Commands;
using DeadlyRun.UI;
using Utils;

namespace DeadlyRun.Menu.Controllers.states
{
    /// <summary>
    /// Shows the quests, with their claims and skips, until the window is closed.
    /// </summary>
    public class ShowQuestWindowCommand : ShowWindowCommand
    {
        protected override Window ShowWindow()
        {
            return SingletonMonoBehaviour<WindowPrefabs>.Instance.ShowQuestsWindow();
        }
    }
}
