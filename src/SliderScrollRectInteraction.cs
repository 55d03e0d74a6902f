/*
 * Links a slider and a scroll view's vertical position in both directions. Awake wires the
 * listeners only when both references are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderScrollRectInteraction : MonoBehaviour
{
    [SerializeField]
    private Slider slider;

    [SerializeField]
    private ScrollRect scrollRect;

    private void Awake()
    {
        if (slider != null && scrollRect != null)
        {
            slider.onValueChanged.AddListener(OnSliderValueChanged);
            scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);
        }
    }

    private void OnSliderValueChanged(float value)
    {
        // 0 is the bottom of the content and 1 the top.
        scrollRect.verticalNormalizedPosition = value;
    }

    private void OnScrollRectValueChanged(Vector2 value)
    {
        // The slider follows the scroll position, as the scroll view follows the slider.
        slider.normalizedValue = value.y;
    }
}
