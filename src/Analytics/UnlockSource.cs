/*
 * The way an unlock was paid for; WatchAd is its only value.
 */
namespace Analytics
{
    public enum UnlockSource
    {
        WatchAd
    }
}
