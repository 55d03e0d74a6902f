using System.Linq;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.BotController;
using DeadlyRun.Game.Players.Networking;
using DeadlyRun.Game.Players.States;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Game;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 10: an online race through the Photon stand-in, with this client as the room's master.
    /// </summary>
    public class NetworkRaceTests : EngineTest
    {
        /// <summary>Starts an online race from the menu and runs until the user's runner is in the room.</summary>
        private static Race JoinOnlineRace(IGameMode mode)
        {
            foreach (var level in LevelLoader.AllRaceLevels.Append("LevelArena1"))
            {
                EngineHost.RegisterScene(level, typeof(PracticeRaceTests.TestLevel));
            }
            EngineHost.RegisterScene(Levels.Location.Cemetary.ToString(), typeof(MonoBehaviour));
            Profile.Tutorial.CompleteTutorialRace();
            MenuSceneController.Instance.SelectGameMode(mode);
            Assert.True(MenuFlowController.Instance.TryToStartRace());
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race?.UserPlayer != null, 1000),
                "The user did not join:\n" + string.Join("\n", EngineHost.Log.TakeLast(30)));
            return GameSceneController.Instance.Race;
        }

        [Fact]
        public void AnOnlineRaceFillsItsRoomAndStartsAtTheSyncedTime()
        {
            StartGame();
            var energy = Profile.Energy.Points;
            var race = JoinOnlineRace(new RaceMode());

            var room = PhotonNetwork.room;
            Assert.True(PhotonNetwork.isMasterClient);
            Assert.Equal("r", room.customProperties["t"]);
            Assert.Equal(1, race.PlayersConnected);
            Assert.Equal(PhotonNetwork.player.ID, room.customProperties["player0"]);
            Assert.Equal(energy, Profile.Energy.Points);
            // The HUD counts down the wait for the others, on the clock.
            var countdown = GameSceneController.Instance.GameUi.GetComponentInChildren<Timer>().GetComponent<Text>();
            var shown = countdown.text;
            EngineHost.RunFrames(55, true);
            Assert.True(string.CompareOrdinal(countdown.text, shown) < 0, $"The wait countdown showed {shown}, then {countdown.text}");

            // A second client joins and claims the next slot as Race does; a stale claim fails.
            var remote = PhotonCloud.AddRemotePlayer();
            Assert.True(PhotonCloud.SetRoomPropertiesAs(remote, new Hashtable { ["player1"] = remote.ID, ["pcount"] = 2 }, new Hashtable { ["pcount"] = 1 }));
            Assert.False(PhotonCloud.SetRoomPropertiesAs(remote, new Hashtable { ["player1"] = remote.ID, ["pcount"] = 2 }, new Hashtable { ["pcount"] = 1 }));
            EngineHost.RunFrames(2);
            Assert.Equal(2, race.PlayersConnected);
            var place = (int)room.customProperties["startingPlace1"];
            var spawner = Object.FindObjectsOfType<PlayerSpawner>().OrderBy(s => s.transform.position.x).ElementAt(place);
            PhotonCloud.InstantiateAs(remote, "Prefabs/Game/Player/NetworkPlayerController", spawner.transform.position, Quaternion.identity);

            var startedAt = WaitForTheStart(race);
            Assert.Equal(energy - 1, Profile.Energy.Points);
            // The wait ends at the room's "endWaitAt"; then 3 s to get ready, the master's 2 s
            // before the start signal, and the 3 s count.
            Assert.InRange(startedAt - (float)room.customProperties["endWaitAt"], 8f, 8.5f);
            var players = Object.FindObjectsOfType<PlayerController>();
            Assert.Equal(4, players.Length);
            Assert.Equal(2, players.OfType<PlayerAIController>().Count());
            var mirrored = Assert.Single(players.OfType<NetworkPlayerController>());
            EngineHost.RunFrames(20);
            Assert.Equal(StateType.PrepareState, mirrored.CurrentState.StateType);
            Assert.Equal(StateType.RunState, race.UserPlayer.CurrentState.StateType);

            PhotonCloud.RemoveRemotePlayer(remote);
            WeaponsInRaceTests.ShownHit("Disconnect", mirrored.Name);
            Assert.Equal(energy - 1, Profile.Energy.Points);
        }

        [Fact]
        public void ADisconnectDuringTheRaceFailsTheMatch()
        {
            StartGame();
            WaitForTheStart(JoinOnlineRace(new RaceMode()));

            PhotonCloud.DropConnection();
            EngineHost.RunFrames(3);

            Assert.Equal(1, EngineHost.Log.Count(line => line.Contains("FailMatch")));
        }

        /// <summary>The arena uses an owned ticket, at the start, before it would buy one with coins; the ticket count's listeners hear of it.</summary>
        [Fact]
        public void AnArenaRaceUsesAnOwnedTicketAtTheStart()
        {
            StartGame();
            Profile.Inventory.UpdateTickets(1);
            var shown = -1;
            Profile.Inventory.TicketsAmountChanged += tickets => shown = tickets;
            var coins = Profile.Wallet.GetAmount(CurrencyType.CoinZ);
            var race = JoinOnlineRace(new ArenaMode());
            Assert.Equal("a", PhotonNetwork.room.customProperties["t"]);
            Assert.Equal(1, Profile.Inventory.Tickets);

            WaitForTheStart(race);
            EngineHost.RunFrames(20);

            Assert.Equal(0, Profile.Inventory.Tickets);
            Assert.Equal(0, shown);
            Assert.Equal(coins, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
        }

        /// <summary>
        /// A client in another master's room takes the master's start signal even when it arrives
        /// before the client's race has found the room's network controller.
        /// </summary>
        [Fact]
        public void AClientInAnotherMastersRoomTakesAStartSignalThatCameEarly()
        {
            StartGame();
            var room = PhotonCloud.CreateRemoteRoom(null, new RoomOptions { maxPlayers = 4, customRoomPropertiesForLobby = new[] { "t", "l" },
                customRoomProperties = new Hashtable { ["t"] = "r", ["l"] = "Level1", ["pcount"] = 1, ["startingPlace0"] = 2, ["startingPlace1"] = 0, ["endWaitAt"] = 100f } });
            var master = PhotonCloud.MasterClientOf(room);
            EngineHost.RegisterScene("Level1", typeof(PracticeRaceTests.TestLevel));
            EngineHost.RegisterScene(Levels.Location.Cemetary.ToString(), typeof(MonoBehaviour));
            Profile.Tutorial.CompleteTutorialRace();
            MenuSceneController.Instance.SelectGameMode(new RaceMode());
            Assert.True(MenuFlowController.Instance.TryToStartRace());
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race != null, 1000));
            var race = GameSceneController.Instance.Race;
            var prepared = false;
            race.Prepared += () => prepared = true;
            EngineHost.RunFrames(2);

            // The master's controller and its start signal arrive together.
            var controller = PhotonCloud.InstantiateAs(master, "Prefabs/Utils/GameNetworkController", Vector3.zero, Quaternion.identity);
            PhotonCloud.RpcAs(master, controller.GetComponent<PhotonView>().viewID, "RaceStart");

            Assert.True(EngineHost.RunUntil(() => prepared, 100), "The race did not start:\n" + string.Join("\n", EngineHost.Log.TakeLast(30)));
        }

        /// <summary>Runs until the race starts; the room's clock at the start.</summary>
        private static float WaitForTheStart(Race race)
        {
            var startedAt = -1f;
            race.Started += () => startedAt = (float)Object.FindObjectOfType<InRoomTime>().RoomTime;
            Assert.True(EngineHost.RunUntil(() => startedAt >= 0f, 3000), "The race did not start:\n" + string.Join("\n", EngineHost.Log.TakeLast(30)));
            return startedAt;
        }
    }
}
