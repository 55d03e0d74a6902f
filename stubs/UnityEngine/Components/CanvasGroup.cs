// Engine stand-in: UnityEngine.CanvasGroup, the alpha and input switches of a UI subtree; a plain
// holder of its values.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }
}
