using DeadlyRun.Game.Players.BotController;
using JetBrains.Annotations;

namespace DeadlyRun.Game.Players.Networking
{
    /// <summary>
    /// The root of a networked runner. The client that spawns it makes it the user's player or a
    /// bot; on every other client it becomes a NetworkPlayerController that only mirrors the owner.
    /// </summary>
    public class NetworkPlayerHandler : Photon.MonoBehaviour
    {
        /// <summary>
        /// Added at run time, never set on the prefab.
        /// </summary>
        [System.NonSerialized]
        public PlayerController playerController;

        /// <summary>
        /// Set while the runner stands still (idle or finished), when its copies should take the
        /// owner's position as it is rather than predict it.
        /// </summary>
        public bool PreciseSyncWithNoPrediction { get; set; }

        public void CreateRealLocalPlayer()
        {
            playerController = gameObject.AddComponent<PlayerController>();
        }

        /// <summary>
        /// Bots are numbered from 1; the number picks the bot's strength.
        /// </summary>
        public void CreateBotLocalPlayer(int botNumber)
        {
            var bot = gameObject.AddComponent<PlayerAIController>();
            bot.BotNumber = botNumber;
            playerController = bot;
        }

        [UsedImplicitly]
        private void Start()
        {
            if (playerController == null && !photonView.isMine)
            {
                var remote = gameObject.AddComponent<NetworkPlayerController>();
                remote.Handler = this;
                playerController = remote;
            }
        }
    }
}
