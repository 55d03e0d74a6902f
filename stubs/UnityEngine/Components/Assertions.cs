// Engine stand-in: the UnityEngine.Assertions and UnityEngine.Serialization namespaces. The game
// names both in `using` lines and calls nothing from them, so each holds one empty type.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
