namespace Analytics
{
    /// <summary>
    /// Tutorial steps in the order a new player meets them; each is reported by name.
    /// </summary>
    public enum TutorialPart
    {
        Prepare,
        Countdown,
        Start,
        JumpTutor,
        Jumped,
        WeaponTutor,
        WeaponUsed,
        BoostTutor,
        Boosted,
        GiftTutor,
        GiftTaken,
        Finished,
        BackToMenu,
        ZombieCreated,
        Played
    }
}
