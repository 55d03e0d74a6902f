namespace Analytics
{
    /// <summary>
    /// Only GaAnalytics takes this, and nothing calls it, so it has no members.
    /// </summary>
    public enum ResourcesItemType
    {
    }
}
