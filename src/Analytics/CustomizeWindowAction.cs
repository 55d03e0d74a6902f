namespace Analytics
{
    /// <summary>
    /// Only An.OpenClothesWindow takes this, and nothing calls it, so no member is named yet.
    /// </summary>
    public enum CustomizeWindowAction
    {
    }
}
