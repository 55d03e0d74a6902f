using System.Collections;
using DeadlyRun.UI;
using DeadlyRun.Utils;

namespace DeadlyRun.Queue.Commands
{
    /// <summary>
    /// Opens a window as the menu's current window and keeps the queue's foreground until the
    /// window is closed, so the next pending window waits for it.
    /// </summary>
    public abstract class ShowWindowCommand : SimpleCommand
    {
        protected abstract Window ShowWindow();

        public override void Start()
        {
            var window = ShowWindow();
            window.Closed += () => IsOver = true;
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.CurrentWindow = window;
        }

        public override IEnumerator Update()
        {
            while (!IsOver)
            {
                yield return null;
            }
        }
    }
}
