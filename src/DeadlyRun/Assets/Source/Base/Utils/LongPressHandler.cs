using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace DeadlyRun.Assets.Source.Base.Utils
{
    /// <summary>
    /// Tells a short press from a long one: held for longPressTime it is LongPressed at once,
    /// released earlier it is Pressed. A drag starting during the press cancels both.
    /// </summary>
    public class LongPressHandler : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private float longPressTime = 0.5f;

        public UnityEvent Pressed = new UnityEvent();
        public UnityEvent LongPressed = new UnityEvent();

        private bool isDown;
        private float downTime;

        [UsedImplicitly]
        public void OnPointerDown()
        {
            isDown = true;
            downTime = Time.unscaledTime;
        }

        [UsedImplicitly]
        public void OnPointerUp()
        {
            if (isDown)
            {
                isDown = false;
                Pressed.Invoke();
            }
        }

        public void OnInitializeDrag()
        {
            isDown = false;
        }

        [UsedImplicitly]
        private void Update()
        {
            if (isDown && Time.unscaledTime - downTime >= longPressTime)
            {
                isDown = false;
                LongPressed.Invoke();
            }
        }
    }
}
