namespace Analytics
{
    /// <summary>
    /// MenuStateMachine passes the int value to the menu Animator's GameMode parameter, so the
    /// values are fixed.
    /// </summary>
    public enum RaceType
    {
        Practice = 0,
        Multi = 1,
        Arena = 2,
        Versus = 3,
        PVP = 4,
        Local = 5,
        Normal = 6
    }
}
