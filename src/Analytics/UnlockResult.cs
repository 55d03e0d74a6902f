/*
 * The outcome of an unlock: Success or AddNotShowed.
 */
namespace Analytics
{
    public enum UnlockResult
    {
        Success,
        AddNotShowed
    }
}
