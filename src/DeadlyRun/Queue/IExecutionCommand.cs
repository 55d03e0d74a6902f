using System.Collections;

namespace DeadlyRun.Queue {
    /// <summary>
    /// A command run by ExecutionQueue: injected, started, stepped through Update's routine until
    /// it ends or IsOver is set, then OnOver and Finally.
    /// </summary>
    public interface IExecutionCommand : IInjectable
    {
        bool IsOver { get; }
        bool IsBackground { get; }
        void Start();
        IEnumerator Update();
        void OnOver();
        void Finally();
    }
}
