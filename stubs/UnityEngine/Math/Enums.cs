// Engine stand-in: stands in for the plain UnityEngine enums that the game uses.
namespace UnityEngine
{
    /// <summary>Which axes a move or turn is measured in.</summary>
    public enum Space
    {
        World,
        Self
    }

    public enum KeyCode
    {
        None,
        Return,
        Escape,
        LeftShift,
        KeypadEnter
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Ukrainian,
        Unknown
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public enum TransparencySortMode
    {
        Default,
        Perspective,
        Orthographic
    }

    public enum HideFlags
    {
        None,
        HideAndDontSave
    }
}
