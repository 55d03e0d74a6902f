namespace Analytics
{
    /// <summary>
    /// Only An.ShowFacebookExpl takes this, and nothing calls it, so it has no members.
    /// </summary>
    public enum FbExplanationAction
    {
    }
}
