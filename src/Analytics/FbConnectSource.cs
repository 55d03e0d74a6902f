namespace Analytics
{
    /// <summary>
    /// Only An.ConnectToFacebook takes this, and nothing calls it, so no member is named yet.
    /// </summary>
    public enum FbConnectSource
    {
    }
}
