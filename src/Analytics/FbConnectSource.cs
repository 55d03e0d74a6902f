namespace Analytics
{
    /// <summary>
    /// Only An.ConnectToFacebook takes this, and nothing calls it, so it has no members.
    /// </summary>
    public enum FbConnectSource
    {
    }
}
