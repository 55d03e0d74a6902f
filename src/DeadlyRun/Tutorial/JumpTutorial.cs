namespace DeadlyRun.Tutorial
{
    /// <summary>
    /// Trigger placed on the track that starts the jump step.
    /// </summary>
    public class JumpTutorial : TutorialTrigger
    {
        protected override void StartTutorial()
        {
            Tutorial.Instance.StartJumpTutorial(this);
        }
    }
}
