namespace DeadlyRun.Levels {
    /// <summary>
    /// The background scene of a level; LoadBackCommand loads the scene named after the value.
    /// </summary>
    public enum Location {
        Cemetary
    }
}
