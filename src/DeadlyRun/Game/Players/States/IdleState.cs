/*
 * Keeps the player in place during respawn with perfect sync requested, then issues a RunCommand
 * once the respawn time has passed.
 */
using DeadlyRun.Game.Players.Commands;
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    /// <summary>
    /// State when player stays.
    /// </summary>
    public class IdleState : PlayerState
    {
        public override StateType StateType => StateType.IdleState;

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.NeedsPerfectSync = true;
        }

        public override void Update(PlayerController player)
        {
            base.Update(player);

            // For example, with RespawnStartTime 10 and RespawnTime 3, the command goes out on the
            // first update at Time.time 13 or later.
            if(Time.time - player.RespawnStartTime >= AppConfig.GameConfig.RespawnTime)
                player.HandleCommand(new RunCommand());
        }

        public override bool EndState(PlayerController player)
        {
            base.EndState(player);
            player.NeedsPerfectSync = false;
            return true;
        }
    }
}
