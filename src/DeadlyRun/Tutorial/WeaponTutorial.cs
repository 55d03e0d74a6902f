/*
 * Trigger zone that, on entry, hands itself to the Tutorial singleton to run the weapon step.
 */
using JetBrains.Annotations;

namespace DeadlyRun.Tutorial
{
    public class WeaponTutorial : TutorialTrigger
    {
        protected override void StartTutorial()
        {
            Tutorial.Instance.ShowWeaponTutorial(this);
        }
    }
}
