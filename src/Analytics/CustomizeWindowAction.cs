namespace Analytics
{
    /// <summary>
    /// Only An.OpenClothesWindow takes this, and nothing calls it, so it has no members.
    /// </summary>
    public enum CustomizeWindowAction
    {
    }
}
