using System.Collections.Generic;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Rewards;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// The rewards window for a new level, showing the level reached.
    /// </summary>
    public class LevelUpWindow : RewardWindow
    {
        [SerializeField, EditorAssigned] private Text levelText;

        public override void Init(List<Reward> rewards)
        {
            levelText.text = Profile.Level.Level.ToString();
            base.Init(rewards);
        }
    }
}
