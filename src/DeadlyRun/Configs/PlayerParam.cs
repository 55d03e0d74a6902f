namespace DeadlyRun.Configs
{
    /// <summary>
    /// Tunable player parameters, the keys of ConfigSave and RunTimeConfig. Icons indexes its
    /// parameter sprites by the int value.
    /// </summary>
    public enum PlayerParam
    {
        Speed,
        Jump,
        LongJump,
        WeaponCooldownTime,
        RecoveryTime,
        RespawnTime,
        Acceleration,
        WingsDuration,
        TobascoDuration,
        TobascoDistance,
        UfoDuration,
        LegoDeceleration,
        ImmortalityDuration,
        SlideDistance,
        MissileDistance,
        LandMineRadius,
        DiscoBallDuration,
        FirstBotStrength,
        SecondBotStrength,
        ThirdBotStrength,
        AdditionalXp,
        AdditionalCoins,

        /// <summary>
        /// AIResolver reads Bot1Hardness + BotNumber - 1, so bots 1 to 3 get the three strengths
        /// above, which must stay consecutive.
        /// </summary>
        Bot1Hardness = FirstBotStrength
    }
}
