// Engine stand-in: the UnityEngine.UI layout and effect components (LayoutElement,
// GridLayoutGroup, Shadow). Nothing is laid out or drawn; they hold their values.
namespace UnityEngine.UI
{
    public class LayoutElement : MonoBehaviour
    {
        /// <summary>-1 when not set, as in Unity.</summary>
        public float minWidth { get; set; } = -1f;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}
