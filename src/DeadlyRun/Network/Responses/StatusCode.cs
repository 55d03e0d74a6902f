namespace DeadlyRun.Network.Responses
{
    /// <summary>
    /// The game server's answer code for a connect request.
    /// </summary>
    public enum StatusCode
    {
        Ok,
        InternalError,
        UserAlreadyExists
    }
}
