// Engine stand-in: UnityEngine.Physics2D (filled in with the physics components).
namespace UnityEngine
{
    public static partial class Physics2D
    {
        internal static void Step()
        {
        }
    }
}
