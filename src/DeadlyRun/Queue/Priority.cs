namespace DeadlyRun.Queue {
    /// <summary>
    /// ExecutionQueue serves lower values first, so High comes before Normal.
    /// </summary>
    public enum Priority
    {
        High,
        Normal
    }
}
