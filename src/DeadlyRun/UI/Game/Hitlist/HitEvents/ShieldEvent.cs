/*
 * An entry in the hit list for one player that shows the shield icon. HitEvent.CreateUseEvent
 * builds it when a player uses AngelWings.
 */
namespace DeadlyRun.UI.Game.Hitlist.HitEvents
{
    using DeadlyRun.Game.Players.Rewards;
    using UnityEngine;

    using Icons = DeadlyRun.Game.Players.Rewards.Icons;

    public class ShieldEvent : SinglePlayerEvent
    {
        public ShieldEvent(string player) : base(player)
        {
        }

        public override Sprite Icon 
        { 
            get { return Icons.ShieldIcon; }
        }
    }
}
