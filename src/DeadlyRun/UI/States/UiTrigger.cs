namespace DeadlyRun.UI.States
{
    /// <summary>
    /// Names of the menu Animator's triggers; each member must match one exactly, and
    /// MenuStateMachine.ResetTriggers resets every member.
    /// </summary>
    public enum UiTrigger
    {
        AnimationIsOver,
        ArenaClicked,
        BackClicked,
        BoostersClicked,
        ChestClicked,
        CoinsBankClicked,
        CustomizeClicked,
        EnergyClicked,
        EscPressed,
        ExitClicked,
        GetDailyRewards,
        KeyClicked,
        LoadLevel,
        MenuSceneLoaded,
        NextClicked,
        OutsideClick,
        PracticeClicked,
        QuestsClicked,
        RaceClicked,
        ShowCustomPopUp,
        ShowExitPopUp,
        SkipDailyRewards,
        StartRace,
        TeethBankClicked
    }
}
