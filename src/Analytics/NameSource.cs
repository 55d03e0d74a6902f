namespace Analytics
{
    /// <summary>
    /// Only An.ChangeName takes this, and nothing calls it, so no member is named yet.
    /// </summary>
    public enum NameSource
    {
    }
}
