using System;

namespace DeadlyRun.Queue.Commands
{
    /// <summary>
    /// Runs one action when the queue starts it and is over on the next frame.
    /// </summary>
    public class ActionCommand : SimpleCommand
    {
        private readonly Action action;

        public ActionCommand(Action action)
        {
            this.action = action;
        }

        public override void Start()
        {
            action();
        }
    }
}
