using System.Collections;
using DeadlyRun.Network.NetworkApplications;
using DeadlyRun.UI.Game;

namespace DeadlyRun.Queue.Commands.Game {
    /// <summary>
    /// Makes the race the mode asks for, hands it to the scene controller and prepares it on the
    /// matched room. The command ends once the user's own player has joined the race and the race
    /// is prepared, so the commands after it find the local player and every runner of the race.
    /// </summary>
    public class PrepareRaceCommand : GameCommand
    {
        private readonly IGameMode gameMode;
        private readonly GameUIView gameUi;
        private readonly PhotonNetworkApplication application;
        private readonly bool isTutorial;
        private Race race;
        private bool playerJoined;
        private bool racePrepared;

        public PrepareRaceCommand(IGameMode gameMode, GameUIView gameUi, PhotonNetworkApplication application, bool isTutorial)
        {
            this.gameMode = gameMode;
            this.gameUi = gameUi;
            this.application = application;
            this.isTutorial = isTutorial;
        }

        public override void Start()
        {
            race = Race.Create(gameMode, isTutorial);
            race.GameUI = gameUi;
            race.MyPlayerJoined += RaceOnMyPlayerJoined;
            race.Prepared += RaceOnPrepared;
            GameController.Race = race;
            race.Prepare(application);
        }

        private void RaceOnMyPlayerJoined()
        {
            race.MyPlayerJoined -= RaceOnMyPlayerJoined;
            GameController.LocalPlayer = race.UserPlayer;
            playerJoined = true;
        }

        private void RaceOnPrepared()
        {
            race.Prepared -= RaceOnPrepared;
            racePrepared = true;
        }

        public override IEnumerator Update()
        {
            while (!playerJoined || !racePrepared)
            {
                yield return null;
            }
        }
    }
}
