namespace Analytics
{
    /// <summary>
    /// Only GaAnalytics takes this, and nothing calls it, so no member is named yet.
    /// </summary>
    public enum ResourcesItemType
    {
    }
}
