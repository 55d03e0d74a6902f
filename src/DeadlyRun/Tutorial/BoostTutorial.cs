namespace DeadlyRun.Tutorial
{
    /// <summary>
    /// Trigger placed on the track that starts the boost step.
    /// </summary>
    public class BoostTutorial : TutorialTrigger
    {
        protected override void StartTutorial()
        {
            Tutorial.Instance.ShowBoostTutorial(this);
        }
    }
}
