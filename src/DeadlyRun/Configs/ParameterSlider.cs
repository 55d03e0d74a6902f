/*
 * Tuning UI row that binds one Slider to one PlayerParam. It shows the stored value on start and
 * passes every later change to RunTimeConfig, which saves at once.
 */
using DeadlyRun.UI;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Configs
{
    public class ParameterSlider : MonoBehaviour
    {
        [SerializeField] 
        [EditorAssigned]
        private Slider slider;
        
        [SerializeField]
        [EditorAssigned]
        private Text label;
        
        [SerializeField]
        [EditorAssigned]
        private Text value;

        [SerializeField] 
        [EditorAssigned]
        private PlayerParam param;

        private void Start()
        {
            // The value is set before the listener is attached, so this initial assignment does
            // not write back or save.
            slider.value = RunTimeConfig.Instance.GetBasic(param);
            // F2 shows two decimals, e.g. 1.5 becomes 1.50.
            value.text = string.Format("{0:F2}", slider.value) ;
            slider.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(float arg)
        {
            value.text = string.Format("{0:F2}", arg) ;
            RunTimeConfig.Instance.UpdateParameter(param, arg);
        }
    }
}
