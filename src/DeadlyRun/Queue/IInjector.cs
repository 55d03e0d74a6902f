/*
 * Fills an IInjectable target through MakeInjection and reports whether it IsAlive.
 */
namespace DeadlyRun.Queue {
    public interface IInjector
    {
        bool IsAlive { get; }
        void MakeInjection(IInjectable target);
    }
}
