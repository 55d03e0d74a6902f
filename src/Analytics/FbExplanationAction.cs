namespace Analytics
{
    /// <summary>
    /// Only An.ShowFacebookExpl takes this, and nothing calls it, so no member is named yet.
    /// </summary>
    public enum FbExplanationAction
    {
    }
}
