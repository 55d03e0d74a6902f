namespace DeadlyRun.Game.Players.States
{
    /// <summary>
    /// PlayerState.GetStateById casts a byte to this, so the values must fit in a byte.
    /// RespawnState has no PlayerState class, and Create throws for it.
    /// </summary>
    public enum StateType
    {
        IdleState,
        RunState,
        JumpState,
        FallState,
        PrepareState,
        FinishState,
        HangState,
        Disabled,
        DanceState,
        RespawnState
    }
}
