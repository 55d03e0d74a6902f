/*
 * Why a race failed; UserExit is the only reason.
 */
namespace Analytics
{
    public enum FailRaceReason
    {
        UserExit
    }
}
