namespace DeadlyRun.Levels.Texturing {
    /// <summary>
    /// The side of a texturing block an edge lies on.
    /// </summary>
    public enum Direction {
        Top,
        Bottom,
        Left,
        Right
    }
}
