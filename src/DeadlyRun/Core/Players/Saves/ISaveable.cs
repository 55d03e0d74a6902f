namespace DeadlyRun.Core.Players.Saves
{
    /// <summary>
    /// A save kept locally and, through ForCloud, on the server.
    /// </summary>
    public interface ISaveable
    {
        SaveType Type { get; }
        ISaveable ForCloud();
    }

    /// <summary>
    /// Names the save class itself, so SaveController can load and create it by type.
    /// </summary>
    public interface ISaveable<T> : ISaveable
    {
    }
}
