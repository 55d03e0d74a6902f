/*
 * An entry in the hit list for one player who finished. It shows that player's name on the left,
 * nothing on the right, and the shared finish icon.
 */
namespace DeadlyRun.UI.Game.Hitlist.HitEvents
{
    using DeadlyRun.Game.Players.Rewards;
    using UnityEngine;

    using Icons = DeadlyRun.Game.Players.Rewards.Icons;

    public class FinishEvent : SinglePlayerEvent
    {
        public FinishEvent(string player) : base(player)
        {
        }

        public override Sprite Icon 
        { 
            get { return Icons.FinishIcon; }
        }
    }
}
