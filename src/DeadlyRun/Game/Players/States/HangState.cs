/*
 * Holds the player with physics switched off for the whole state. StartState disables physics
 * after the base records the player, and EndState turns it back on.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class HangState : PlayerState
    {
        public override StateType StateType => StateType.HangState;

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.SetPhysicsEnabled(false);
        }

        public override bool EndState(PlayerController player)
        {
            player.SetPhysicsEnabled(true);
            
            return true;
        }
    }
}
