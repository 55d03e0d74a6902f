using DeadlyRun.Game.Players.Commands;
using UnityEngine;

namespace DeadlyRun.UI.Controls
{
    /// <summary>
    /// What steers a player: PlayerController asks it once a frame for the next command; null
    /// means nothing to do this frame.
    /// </summary>
    public abstract class CommandHandler : MonoBehaviour
    {
        public abstract Command HandleInput();
    }
}
