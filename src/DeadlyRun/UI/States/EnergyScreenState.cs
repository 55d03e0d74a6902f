/*
 * Modal state that opens the energy refill window on entry.
 */
namespace DeadlyRun.UI.States
{
    public class EnergyScreenState : ModalWindowScreen
    {
        protected override Window InitWindow()
        {
            return MenuFlowController.ShowRefillWindow();
        }
    }
}
