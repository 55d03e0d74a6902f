namespace DeadlyRun.Core.Players.Saves
{
    /// <summary>
    /// One kind of save each; the lower-case name is its key in PlayerPrefs and on the server.
    /// </summary>
    public enum SaveType
    {
        Costume,
        Energy,
        Exp,
        PlayerData,
        Tutorial,
        Wallet,
        Inventory,
        Config,
        Quests
    }
}
