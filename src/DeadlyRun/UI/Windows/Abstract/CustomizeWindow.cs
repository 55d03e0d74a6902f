using DeadlyRun.Game.Players;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// The wardrobe: dresses the menu's skeleton in the clothes the player picks.
    /// </summary>
    public class CustomizeWindow : Window
    {
        private Skeleton skeleton;

        public void Init(Skeleton skeleton)
        {
            this.skeleton = skeleton;
        }
    }
}
