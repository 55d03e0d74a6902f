/*
 * Stores a save with its timestamp and loads one by type, giving its timestamp back.
 */
namespace DeadlyRun.Core.Players.Saves
{
    public interface ISaver
    {
        void Save(ISaveable arg, long timestamp);
        T Load<T>(SaveType type, out long timestamp) where T : class, ISaveable;
    }
}
