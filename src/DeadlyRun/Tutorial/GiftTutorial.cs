namespace DeadlyRun.Tutorial
{
    /// <summary>
    /// Trigger placed on the track that starts the gift step.
    /// </summary>
    public class GiftTutorial : TutorialTrigger
    {
        protected override void StartTutorial()
        {
            Tutorial.Instance.ShowGiftTutorial(this);
        }
    }
}
