namespace Analytics
{
    /// <summary>
    /// Only An.ChangeName takes this, and nothing calls it, so it has no members.
    /// </summary>
    public enum NameSource
    {
    }
}
