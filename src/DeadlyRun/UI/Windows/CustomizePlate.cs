/*
 * A panel that puts CustomizeElement objects into its grid layout and counts them. Place reparents
 * an element while keeping its local values and adds one to Count.
 */
namespace DeadlyRun.UI.Windows
{
    using JetBrains.Annotations;
    using Abstract;
    using UnityEngine;
    using UnityEngine.UI;

    public class CustomizePlate : MonoBehaviour
    {
        [SerializeField]
        [EditorAssigned]
        private GridLayoutGroup grid;
    
        public int Count { get; private set; }

        public void Place(CustomizeElement element)
        {
            element.transform.SetParent(grid.transform, false);
            Count++;
        }
    }
}
