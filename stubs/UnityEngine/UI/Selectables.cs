// Engine stand-in: the UnityEngine.UI input widgets (Selectable, Button, Toggle, Slider,
// InputField, ScrollRect). No input reaches them: a widget holds its value, and setting a value
// that differs invokes its onValueChanged listeners, as Unity does; a test clicks a Button with
// onClick.Invoke().
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool isOnValue;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue == value)
                {
                    return;
                }
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float valueField;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>
        /// Changing minValue or maxValue leaves value where it is in this stub, even outside the
        /// new range; Unity's setters clamp the value again and invoke onValueChanged if it moves.
        /// </summary>
        public float minValue { get; set; }

        public float maxValue { get; set; } = 1f;

        /// <summary>Kept between minValue and maxValue.</summary>
        public float value
        {
            get => valueField;
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (valueField == clamped)
                {
                    return;
                }
                valueField = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        /// <summary>The value as a fraction from minValue (0) to maxValue (1).</summary>
        public float normalizedValue
        {
            // Equal bounds are tested with exact ==, where Unity uses Mathf.Approximately, so
            // nearly equal bounds divide here instead of giving 0.
            get => maxValue == minValue ? 0f : Mathf.InverseLerp(minValue, maxValue, value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string textValue = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get => textValue;
            set
            {
                value ??= "";
                if (textValue == value)
                {
                    return;
                }
                textValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private Vector2 normalizedPosition;

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        /// <summary>0 at the bottom of the content, 1 at the top.</summary>
        public float verticalNormalizedPosition
        {
            get => normalizedPosition.y;
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (normalizedPosition.y == clamped)
                {
                    return;
                }
                normalizedPosition = new Vector2(normalizedPosition.x, clamped);
                onValueChanged.Invoke(normalizedPosition);
            }
        }
    }
}
