using DeadlyRun.Utils;
using JetBrains.Annotations;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// The map: the player picks the level of the next race. The first race level is picked
    /// until the player chooses another.
    /// </summary>
    public class SelectLevelWindow : Window
    {
        protected override void Start()
        {
            base.Start();
            SelectLevel(LevelLoader.AllRaceLevels[0]);
        }

        [UsedImplicitly]
        public void SelectLevel(string levelName)
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.SelectLevel(levelName);
        }
    }
}
