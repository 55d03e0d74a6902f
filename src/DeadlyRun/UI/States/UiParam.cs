namespace DeadlyRun.UI.States
{
    /// <summary>
    /// Names of the menu Animator's parameters; each member must match one exactly.
    /// </summary>
    public enum UiParam
    {
        GameMode,
        HasNotRewardedQuests,
        IsRace,
        IsRandomLevel,
        IsTutorialRace,
        ModalWindowShown,
        ModalWindowsEnabled,
        NotYetRewardedForLevelup,
        PopupShown,
        ReturnToLevelSelection,
        ShowArenaTutorial,
        ZombieNotCreatedYet
    }
}
