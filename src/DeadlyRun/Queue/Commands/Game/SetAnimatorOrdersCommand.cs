/*
 * Numbers every PlayerController in the scene 0, 1, 2 and so on, in the order FindObjectsOfType
 * returns them, and passes each index to its animator's InitOrder.
 */
using DeadlyRun.Game.Players;
using UnityEngine;

namespace DeadlyRun.Queue.Commands.Game {
    public class SetAnimatorOrdersCommand : GameCommand
    {
        public override void Start()
        {
            var players = Object.FindObjectsOfType<PlayerController>();
            var orderCount = 0;
            foreach (var player in players)
            {
                player.Animator.InitOrder(orderCount++);
            }
        }
    }
}
