namespace DeadlyRun.Tutorial
{
    /// <summary>
    /// The order matters: PlayerTutorial only raises the state, comparing with &lt;.
    /// </summary>
    public enum DailyRewardState
    {
        DontGive,
        TutorialReward,
        NormalDaily
    }
}
