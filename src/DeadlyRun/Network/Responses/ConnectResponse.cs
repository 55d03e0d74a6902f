/*
 * Connect reply carrying the player's Guid and Name alongside the base status.
 */
namespace DeadlyRun.Network.Responses
{
    public class ConnectResponse : Response
    {
        public string Guid { get; set; }

        public string Name { get; set; }
    }
}
