using System.Collections.Generic;
using DeadlyRun.Game.Players.Commands;

namespace DeadlyRun.UI.Controls
{
    /// <summary>
    /// The local player's taps: pressing starts a jump, releasing ends it, a swipe makes a long
    /// jump. Taps are queued and handed to the player one per frame.
    /// </summary>
    public class InputHandler : CommandHandler
    {
        private readonly Queue<Command> commands = new Queue<Command>();

        public void OnJumpPressed()
        {
            commands.Enqueue(new JumpBeginCommand());
        }

        public void OnJumpReleased()
        {
            commands.Enqueue(new JumpEndCommand());
        }

        public void OnSwipe()
        {
            commands.Enqueue(new LongJumpCommand());
        }

        public override Command HandleInput()
        {
            return commands.Count > 0 ? commands.Dequeue() : null;
        }
    }
}
