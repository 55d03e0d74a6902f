// Engine stand-in: stands in for the UnityEngine.Rendering enums BlendMode and CullMode.
namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero,
        One,
        SrcAlpha,
        OneMinusSrcAlpha
    }

    public enum CullMode
    {
        Off,
        Front,
        Back
    }
}
