namespace DeadlyRun.Configs
{
    /// <summary>
    /// PlayerInventory loops from Hat to Back, so Hat must stay first and Back last.
    /// </summary>
    public enum ClothType
    {
        Hat,
        Shoes,
        Top,
        Gloves,
        Pants,
        Back
    }
}
