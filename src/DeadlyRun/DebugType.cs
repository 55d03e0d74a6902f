namespace DeadlyRun
{
    /// <summary>
    /// The channel a Debugger.Log message belongs to.
    /// </summary>
    public enum DebugType
    {
        Main
    }
}
