namespace Utils
{
    /// <summary>
    /// A global singleton registered with AppController.
    /// </summary>
    public interface ISingleton
    {
        /// <summary>
        /// Forgets the static instance so a new one can take over on its next Awake.
        /// </summary>
        void RemoveInstanceReference();
    }
}
