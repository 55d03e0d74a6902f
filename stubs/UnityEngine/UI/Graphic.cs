// Engine stand-in: UnityEngine.UI Graphic, MaskableGraphic, Text and Image. Nothing is drawn:
// each widget holds its colour, text, sprite and fill.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public Sprite sprite { get; set; }

        public Type type { get; set; }

        public float fillAmount { get; set; } = 1f;

        /// <summary>Sizes the rectangle to the sprite's pixels; a stand-in sprite has no pixels, so the size stays.</summary>
        public void SetNativeSize()
        {
        }
    }
}
