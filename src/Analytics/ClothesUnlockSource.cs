/*
 * How a cloth was unlocked; PlayerLevelUp is the only source.
 */
namespace Analytics
{
    public enum ClothesUnlockSource
    {
        PlayerLevelUp
    }
}
