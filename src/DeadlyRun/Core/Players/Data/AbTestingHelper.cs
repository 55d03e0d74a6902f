/*
 * Returns true only when the profile's A/B dimension value is above 7.
 */
namespace DeadlyRun.Core.Players.Data
{
    public class AbTestingHelper
    {
        public static bool IsArenaButtonAboveRace()
        {
            return Profile.Data.ABCustomDimension > 7;
        }
    }
}
