/*
 * Default command behaviour: it runs in the foreground, does nothing on Start, and its Update
 * yields once, so the queue ends it on the third frame after it starts.
 */
using System.Collections;

namespace DeadlyRun.Queue.Commands
{
    public abstract class SimpleCommand : IExecutionCommand
    {
        public virtual bool IsOver
        {
            get;
            // Subclasses set this to end a command early; the queue checks it after each step.
            protected set;
        }

        public virtual bool IsBackground
        {
            get { return false; }
        }
        public virtual void Start() { }

        public virtual IEnumerator Update()
        {
            yield return null;
        }

        public void OnOver()
        {
            IsOver = true;
        }

        public void Finally() { }
    }
}
