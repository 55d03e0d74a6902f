/*
 * The two status values of a server response: OK or ERROR.
 */
namespace DeadlyRun.Network.Responses
{
    public enum Status
    {
        OK,
        ERROR
    }
}
