/*
 * Wraps the liquid image of a potion icon: Color reads and writes its tint, and Empty hides the
 * liquid so only the bottle shows.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components.Views
{
    public class PotionView : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private Image liquidImage;

        public Color Color
        {
            get
            {
                return liquidImage.color;
            }
            set
            {
                liquidImage.color = value;
            }
        }

        public void Empty()
        {
            // The liquid is hidden rather than recoloured, so Color keeps its value.
            liquidImage.gameObject.SetActive(false);
        }
    }
}
