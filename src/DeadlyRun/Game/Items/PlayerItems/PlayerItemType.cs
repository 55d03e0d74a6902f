namespace DeadlyRun.Game.Items.PlayerItems
{
    /// <summary>
    /// Saved as an int by UseWeaponNTimes and used as an index into the weapon sprite lists, so
    /// the values must not be renumbered.
    /// </summary>
    public enum PlayerItemType
    {
        None,
        Fish,
        Lego,
        Missile,
        Tobasco,
        Ufo,
        ProtectiveHeadphones,
        DiscoBall,
        AngelWings,
        VACUUM_CLEANER,
        ProximityMine,
        ImmortalModfier,
        DiscoMusic
    }
}
