/*
 * The screen a UI flow started from; MainScreen is its only value.
 */
namespace Analytics
{
    public enum UiFlowSource
    {
        MainScreen
    }
}
