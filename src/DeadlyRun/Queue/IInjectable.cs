namespace DeadlyRun.Queue {
    /// <summary>
    /// Marks an object that injectors may fill; the typed form says which dependency it takes.
    /// </summary>
    public interface IInjectable
    {
    }

    public interface IInjectable<T> : IInjectable
    {
        void Inject(T arg);
    }
}
