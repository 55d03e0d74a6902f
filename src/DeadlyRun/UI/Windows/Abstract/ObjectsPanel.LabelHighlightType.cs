namespace DeadlyRun.UI.Windows.Abstract
{
    public partial class ObjectsPanel
    {
        /// <summary>
        /// The menu labels that can be highlighted while a modal window is open.
        /// </summary>
        public enum LabelHighlightType
        {
            Customize,
            Quests,
            Boosters
        }
    }
}
