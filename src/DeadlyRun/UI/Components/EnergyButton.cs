/*
 * Forwards each click of the attached button to the energy handler of the menu state machine,
 * reached through the global menu flow controller instance.
 */
namespace DeadlyRun.UI.Components {
    using DeadlyRun.Utils;
    using JetBrains.Annotations;
    using UnityEngine.UI;

    [UnityEngine.RequireComponent(typeof(Button))]
    public class EnergyButton : UnityEngine.MonoBehaviour {
        [UsedImplicitly]
        public void Start() {
            GetComponent<Button>().onClick.AddListener(() => GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnEnergyClicked());
        }
    }
}
