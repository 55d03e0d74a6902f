using System.Linq;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Queue.Commands;
using DeadlyRun.UI;
using Utils;

namespace DeadlyRun.Menu.Controllers.states
{
    /// <summary>
    /// Shows the rewards of a new level until the window is closed.
    /// </summary>
    public class ShowLevelUpWindowCommand : ShowWindowCommand
    {
        private readonly Reward[] rewards;

        public ShowLevelUpWindowCommand(Reward[] rewards)
        {
            this.rewards = rewards;
        }

        protected override Window ShowWindow()
        {
            return SingletonMonoBehaviour<WindowPrefabs>.Instance.ShowLevelUpWindow(rewards.ToList());
        }
    }
}
