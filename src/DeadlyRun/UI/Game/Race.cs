/*
 * Runs one race from lobby to finish, coordinating clients through Photon room custom properties
 * ("pcount", "playerN", "startingPlaceN", "endWaitAt"). Prepare sorts the spawners by x and joins;
 * the master client numbers them, writes a shuffled slot-to-place table and creates the shared
 * GameNetworkController. Every client then claims a slot with a conditional room update and spawns
 * its runner at the matching spawner. When the synced deadline passes or the room fills, the
 * master closes the room, fills empty slots with bots and triggers StartRace on all clients. After
 * a short countdown the runners start, and finishes are ranked in the order this client sees them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// Subclasses supply the lobby timings and slot count; this base owns the join, spawn, start
    /// and finish flow.
    /// </summary>
    public abstract class Race
    {
        /// <summary>
        /// Tutorial wins over the mode, which is only read when not in a tutorial; a Practice race
        /// runs as LocalRace and every other type as NetworkRace.
        /// </summary>
        public static Race Create(IGameMode mode, bool isTutorial)
        {
            if (isTutorial)
            {
                return new TutorialRace();
            }
            if (mode.RaceType == Analytics.RaceType.Practice)
            {
                return new LocalRace();
            }
            return new NetworkRace();
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action Prepared = () => { };

        public event Action Started = () => { };

        /// <summary>
        /// Arguments are the runner, its 1-based finish place and the time elapsed since StartRace.
        /// </summary>
        public event Action<DeadlyRun.Game.Players.PlayerController, int, TimeSpan> SomePlayerFinished =
            (a, b, c) => { };

        public event Action<DeadlyRun.Game.Players.PlayerController> PlayerDisconnect = a => { };

        public event Action<int, TimeSpan> LocalPlayerFinished = (a, b) => { };

        public event Action MyPlayerJoined = () => { };

        /// <summary>
        /// Guards OnMyClientJoined, so a second call does not redo the room setup or start a second
        /// lobby coroutine.
        /// </summary>
        private bool alreadyJoined;

        /// <summary>
        /// Number of slots claimed through TakeNextSpawner; the master resets it to 0 before
        /// opening the room, and it reads 0 outside a room.
        /// </summary>
        public int PlayersConnected
        {
            get
            {
                if (!PhotonNetwork.inRoom)
                {
                    return 0;
                }
                return (int)PhotonNetwork.room.customProperties["pcount"];
            }
        }

        /// <summary>
        /// Seconds every client waits after the lobby ends before the race may start.
        /// </summary>
        protected abstract float DelayToMakeEveryoneReady { get; }
        /// <summary>
        /// Total lobby length in seconds, including DelayToMakeEveryoneReady; zero or less skips
        /// the lobby countdown UI.
        /// </summary>
        protected abstract float WaitForPlayersTime { get; }
        /// <summary>
        /// Number of runners in a race, real players plus bots; it also sizes the slot tables in
        /// the room.
        /// </summary>
        protected abstract int PlayersCount { get; }

        public GameUIView GameUI { get; set; }

        private SwitchableCamera mainCameraSwitch;

        public DeadlyRun.Game.Players.PlayerController UserPlayer { get; private set; }

        public int UserFinishPlace { get; private set; }

        private Network.NetworkApplications.PhotonNetworkApplication networkApplication;
        private GameNetworkController networkController;
        private InRoomTime syncedTime;
        private PlayerSpawner[] spawnPositions;
        /// <summary>
        /// Index is a join slot and value is a spawner place, e.g. [2,0,3,1] puts the second player
        /// to join on spawner place 0.
        /// </summary>
        private List<int> startingPlacesQueue;
        private DateTime raceStartTime;
        /// <summary>
        /// 1-based and only ever incremented, once per finish event.
        /// </summary>
        private int currentFinishPlace = 1;
        private int userPlayerStartPlace;
        /// <summary>
        /// Set by NetworkControllerOnStartRace; ends the master's retry loop at the end of
        /// WaitForPlayersCoroutine.
        /// </summary>
        private bool raceIsStarted;
        /// <summary>
        /// The coroutine handles are kept so StopCoroutines can cancel them on disconnect or
        /// finish.
        /// </summary>
        private Coroutine spawnPlayerCoroutine;
        private Coroutine preStartCounterCoroutine;
        private Coroutine waitForPlayersCoroutine;

        /// <summary>
        /// Empty until StartRace takes its snapshot of the runners in the scene.
        /// </summary>
        private List<DeadlyRun.Game.Players.PlayerController> players = new List<DeadlyRun.Game.Players.PlayerController>();

        /// <summary>
        /// Spawners are sorted by x, so the master's numbering runs from left to right. A
        /// non-master spawns at once; the master spawns later in WaitForPlayersCoroutine, after
        /// resetting pcount and opening the room. Any exception ends in Failure, which disconnects.
        /// </summary>
        public virtual void Prepare(Network.NetworkApplications.PhotonNetworkApplication application)
        {
            networkApplication = application;
            networkApplication.EventListener.DisconnectedFromPhoton += EventListenerOnDisconnected;
            networkApplication.EventListener.PhotonPlayerDisconnected += EventListenerOnPhotonPlayerDisconnected;
            PhotonNetwork.isMessageQueueRunning = true;
            try
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                spawnPositions = UnityEngine.Object.FindObjectsOfType<PlayerSpawner>().OrderBy(spawner => spawner.transform.position.x).ToArray();
                OnMyClientJoined();
                if (!PhotonNetwork.isMasterClient)
                {
                    NetworkControllerOnSpawnAllowed();
                }
            }
            catch (Exception exc)
            {
                Debug.LogException(exc);
                Failure("Fatal exception");
            }
        }

        /// <summary>
        /// Errors from stopping are swallowed so FailMatch still runs. This handler is detached in
        /// FinishRace and when the local player finishes, so a later disconnect does not fail the
        /// match.
        /// </summary>
        private void EventListenerOnDisconnected()
        {
            try
            {
                StopCoroutines();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            GameSceneController.Instance.FailMatch();
        }

        /// <summary>
        /// The runners that a player who left the room owned stay on the track and are reported.
        /// </summary>
        private void EventListenerOnPhotonPlayerDisconnected(PhotonPlayer photonPlayer)
        {
            // Matches on the view owner's ID, so every runner owned by the leaving player is
            // reported, not just one.
            foreach (var player in UnityEngine.Object.FindObjectsOfType<DeadlyRun.Game.Players.PlayerController>()
                         .Where(player => player.photonView.ownerId == photonPlayer.ID))
            {
                PlayerDisconnect(player);
            }
        }

        /// <summary>
        /// Each handle can still be null if its coroutine never started.
        /// </summary>
        private void StopCoroutines()
        {
            if (spawnPlayerCoroutine != null)
                Coroutiner.StopGlobalCoroutine(spawnPlayerCoroutine);

            if (preStartCounterCoroutine != null)
                Coroutiner.StopGlobalCoroutine(preStartCounterCoroutine);

            if (waitForPlayersCoroutine != null)
                Coroutiner.StopGlobalCoroutine(waitForPlayersCoroutine);
        }

        /// <summary>
        /// An iterator the caller drains one frame at a time; it polls at the end of each frame
        /// until the master's network controller exists on this client, then stamps the scene's
        /// InRoomTime.
        /// </summary>
        private IEnumerable FindNetworkController()
        {
            networkController = UnityEngine.Object.FindObjectOfType<GameNetworkController>();
            while (networkController == null)
            {
                networkController = UnityEngine.Object.FindObjectOfType<GameNetworkController>();
                yield return new WaitForEndOfFrame();
            }

            syncedTime = UnityEngine.Object.FindObjectOfType<InRoomTime>();
            syncedTime.SetRoomTimestamp();
        }

        /// <summary>
        /// Clears any objects this player left in the room. The master numbers the spawners 0..n-1,
        /// publishes the starting places, creates the networked controller with its start time and
        /// listens for StartRace. Both roles then start the lobby coroutine.
        /// </summary>
        private void OnMyClientJoined()
        {
            if (alreadyJoined)
            {
                return;
            }
            alreadyJoined = true;
            PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);

            if (PhotonNetwork.isMasterClient)
            {
                Debug.Log("I'm master client");
                for (var i = 0; i < spawnPositions.Length; ++i)
                {
                    spawnPositions[i].SetNumber(i);
                }
                SetUpRandomStartingPlaces();
                networkController = PrefabFactory.CreateNetworkInstance<GameNetworkController>(Vector3.zero, Quaternion.identity, 0);
                networkController.GameNetworkStartTime = (float)PhotonNetwork.time;
                networkController.StartRace += NetworkControllerOnStartRace;
                syncedTime = networkController.GetComponent<InRoomTime>();
                syncedTime.SetRoomTimestamp();
            }

            waitForPlayersCoroutine = Coroutiner.StartGlobalCoroutine(WaitForPlayersCoroutine());
        }

        /// <summary>
        /// For each slot it writes its starting place and a null claim, which removes any player ID
        /// left from earlier. Example with PlayersCount 3 and queue [1,2,0]: startingPlace0=1,
        /// startingPlace1=2, startingPlace2=0.
        /// </summary>
        private void SetUpRandomStartingPlaces()
        {
            startingPlacesQueue = new List<int>(CreateStartingPlacesQueue());
            var roomProperties = new Hashtable();
            for (var i = 0; i < PlayersCount; ++i)
            {
                roomProperties.Add($"startingPlace{i}", startingPlacesQueue[i]);
                roomProperties.Add($"player{i}", null);
            }
            PhotonNetwork.room.SetCustomProperties(roomProperties);
        }

        /// <summary>
        /// Rebuilds the queue from the room, so a client that did not build it gets the same table.
        /// Missing entries are skipped, so the list can be shorter than PlayersCount.
        /// </summary>
        public void ReadStartingPlaces()
        {
            var roomProperties = PhotonNetwork.room.customProperties;
            startingPlacesQueue = new List<int>();
            for (var i = 0; i < PlayersCount; ++i)
            {
                var startAt = roomProperties[$"startingPlace{i}"];
                if (startAt != null)
                {
                    startingPlacesQueue.Add((int)startAt);
                }
            }
        }

        /// <summary>
        /// The default is 0..PlayersCount-1 passed through Shuffle; overriding it lets a subclass
        /// fix the order.
        /// </summary>
        protected virtual List<int> CreateStartingPlacesQueue()
        {
            var startingPlacesQueue = Enumerable.Range(0, PlayersCount).ToList();
            startingPlacesQueue.Shuffle();
            return startingPlacesQueue;
        }

        /// <summary>
        /// Claims the next free slot and yields -1 while waiting, then yields that slot's starting
        /// place. The claim sets player{n} to this player's ID and pcount to n+1, but only if
        /// pcount still equals n. Example: two clients both read pcount 2; the first update applies
        /// and makes pcount 3, the second is rejected, and its client re-reads the count and tries
        /// player3. A 20-second real-time deadline covers all retries.
        /// </summary>
        private IEnumerable<int> TakeNextSpawner()
        {
            var deadline = Time.realtimeSinceStartup + 20;

            var connected = PlayersConnected;

            // Every slot is already claimed, so this client cannot get a spawner.
            if (connected >= PlayersCount)
            {
                Failure("Connected after the server added more clients");
                yield break;
            }
            var key = $"player{connected}";
            var pcountKey = "pcount";
            int position = -1;
            bool? spawnerIsTaken = null;
            // Only an update that touches both this slot's key and pcount decides the claim; other
            // property changes are ignored.
            Action<Hashtable> onCustomRoomPropertiesChanged = hashtable =>
            {
                if (!hashtable.ContainsKey(key) || !hashtable.ContainsKey(pcountKey))
                {
                    return;
                }

                // The slot holds whichever ID won it; anything other than ours means retry.
                if (hashtable[key].Equals(PhotonNetwork.player.ID))
                {
                    Debug.Log("Cas successfull");
                    spawnerIsTaken = true;
                }
                else
                {
                    Debug.Log("Didn't take the place... Repeat");
                    spawnerIsTaken = false;
                }
            };
            // A rejected update is only fatal when the room is full; otherwise the outcome comes
            // from the property change that beat us.
            Action onCustomPropertiesCasFailed = () =>
            {
                Debug.Log("Cas failed");
                if (PlayersConnected >= PlayersCount)
                {
                    Failure("PlayersConnected >= PlayersCount");
                    spawnerIsTaken = null;
                }
            };
            networkApplication.EventListener.PhotonCustomRoomPropertiesChanged += onCustomRoomPropertiesChanged;
            networkApplication.EventListener.CustomPropertiesCasFailed += onCustomPropertiesCasFailed;

            while (true)
            {
                // The second table holds the expected values: Photon applies the first table only
                // while pcount still equals connected.
                PhotonNetwork.room.SetCustomProperties(new Hashtable
                {
                    [key] = PhotonNetwork.player.ID,
                    [pcountKey] = connected + 1,
                }, new Hashtable
                {
                    [pcountKey] = connected
                });
                while (!spawnerIsTaken.HasValue)
                {
                    if (deadline < Time.realtimeSinceStartup)
                    {
                        Failure("Watchdog on spawner queue.");
                        yield break;
                    }
                    // -1 tells SpawnMyPlayer the claim is still pending.
                    yield return -1;
                }

                if (spawnerIsTaken.Value)
                {
                    position = connected;
                    break;
                }

                // Lost the race for this slot: re-read the count, move to the next key and wait
                // again.
                connected = PlayersConnected;
                key = $"player{connected}";
                spawnerIsTaken = null;
            }

            networkApplication.EventListener.PhotonCustomRoomPropertiesChanged -= onCustomRoomPropertiesChanged;
            networkApplication.EventListener.CustomPropertiesCasFailed -= onCustomPropertiesCasFailed;

            // Maps the won slot to a spawner place through the shared table.
            yield return (int)PhotonNetwork.room.customProperties[$"startingPlace{position}"];
        }

        /// <summary>
        /// Drains TakeNextSpawner one frame per pending -1; -1 at the end means the claim failed.
        /// It then waits until a spawner carries that place number. If that spawner is already
        /// active it stops; otherwise it creates this player's runner there, with a 1-based
        /// StartPlace. The runner becomes UserPlayer and MyPlayerJoined is raised only after
        /// SetupScene has been drained.
        /// </summary>
        private IEnumerator SpawnMyPlayer()
        {
            int place = -1;
            foreach (var result in TakeNextSpawner())
            {
                place = result;
                if (place != -1)
                {
                    break;
                }
                yield return null;
            }
            if (place == -1)
            {
                Failure("Spawner not taken, place == -1");
                yield break;
            }
            PlayerSpawner spawner = null;
            while (spawner == null)
            {
                // Retried each frame, since the spawner number may not be set yet on this client.
                spawner = spawnPositions.SingleOrDefault(playerSpawner => playerSpawner.Place == place);
                if (spawner == null)
                {
                    yield return null;
                }
            }

            if (spawner.IsActivated)
            {
                yield break;
            }

            var playerHandler = PrefabFactory.CreateNetworkInstance<DeadlyRun.Game.Players.Networking.NetworkPlayerHandler>(
                spawner.GetComponent<Transform>().position,
                Quaternion.identity,
                0
            );
            playerHandler.CreateRealLocalPlayer();
            playerHandler.playerController.Init();
            playerHandler.playerController.StartPlace = place + 1;
            spawner.Activate();
            foreach (var item in SetupScene(playerHandler))
            {
                yield return null;
            }

            UserPlayer = playerHandler.playerController;
            userPlayerStartPlace = place + 1;
            MyPlayerJoined();

            SetupScene(playerHandler);
        }

        /// <summary>
        /// Points the follow camera at the runner, with the profile's speed as its minimum target
        /// speed. If a tagged start camera exists, it is disabled and inserted as mode 0, which
        /// shifts the other camera modes up by one before StartRace switches to mode 1.
        /// </summary>
        protected virtual IEnumerable SetupScene(DeadlyRun.Game.Players.Networking.NetworkPlayerHandler playerHandler)
        {
            var cameraFollower = UnityEngine.Object.FindObjectOfType<CameraSmoothFollow2D>();
            cameraFollower.LevelDescr = UnityEngine.Object.FindObjectOfType<Levels.LevelDescriptor>();
            cameraFollower.Target = playerHandler.playerController;
            cameraFollower.MinTargetSpeed = Core.Players.Profile.LocalPlayerValues.Get(Configs.PlayerParam.Speed);

            var startCamera = GameObject.FindGameObjectWithTag("StartCamera")?.GetComponent<Camera>();
            mainCameraSwitch = Camera.main.GetComponent<SwitchableCamera>();
            if (startCamera != null)
            {
                startCamera.enabled = false;
                mainCameraSwitch.CameraModes.Insert(0, startCamera);
            }
            yield break;
        }

        /// <summary>
        /// Starting the spawn and the hook is wrapped so that a throw ends the race through
        /// Failure.
        /// </summary>
        private void NetworkControllerOnSpawnAllowed()
        {
            try
            {
                spawnPlayerCoroutine = Coroutiner.StartGlobalCoroutine(SpawnMyPlayer());
                OnAfterSpawnAllowed();
            }
            catch (Exception exc)
            {
                Debug.LogException(exc);
                Failure("Fatal exception");
            }
        }

        /// <summary>
        /// Drives the lobby phase. It waits until the synced deadline passes or the room fills,
        /// gives everyone DelayToMakeEveryoneReady seconds, then the master fills the gaps with bots
        /// and starts the race.
        /// </summary>
        private IEnumerator WaitForPlayersCoroutine()
        {
            // Defers the rest to the next frame, so the code that started this coroutine has
            // returned first.
            yield return null;

            // A non-master must wait for the master's controller to reach it before it can listen
            // for StartRace.
            if (!PhotonNetwork.isMasterClient)
            {
                foreach (var nothing in FindNetworkController())
                {
                    yield return null;
                }
                networkController.StartRace += NetworkControllerOnStartRace;
            }

            if (PhotonNetwork.isMasterClient)
            {
                // pcount is reset before the room opens, so slot claims start at 0. The deadline
                // is set in synced room time. Example: WaitForPlayersTime 10 and delay 4 give
                // endWaitAt = now + 6, plus 4 ready seconds, for 10 in all. The master then claims
                // a slot like any other client.
                PhotonNetwork.room.SetCustomProperties(new Hashtable
                {
                    {"pcount", 0}
                });
                PhotonNetwork.room.SetCustomProperties(new Hashtable
                {
                    {"endWaitAt", (float)syncedTime.RoomTime + Mathf.Max(0, WaitForPlayersTime - DelayToMakeEveryoneReady)},
                });
                networkApplication.OpenRoom();
                NetworkControllerOnSpawnAllowed();
            }
            // Every client reads the same deadline from the room, so all of them leave the lobby
            // together.
            var endOfWaitingForPlayersTime = (float)PhotonNetwork.room.customProperties["endWaitAt"];
            Debug.Log($"EndWaitAt = {endOfWaitingForPlayersTime}, time to wait = {endOfWaitingForPlayersTime - syncedTime.RoomTime}");

            // Ends at the deadline or as soon as every slot is claimed, whichever comes first.
            while (syncedTime.RoomTime < endOfWaitingForPlayersTime && PlayersConnected < PlayersCount) {
                yield return true;
            }

            var remainingDelay = DelayToMakeEveryoneReady;

            // The master spends 2 of the ready seconds before spawning bots, so the total wait
            // stays DelayToMakeEveryoneReady on every client.
            if (PhotonNetwork.isMasterClient)
            {
                networkApplication.CloseRoom();
                Debug.Log("Room is closed. Waiting some time to make people ready");
                remainingDelay -= 2;
                yield return new WaitForSeconds(2);
                // Bots fill the unclaimed slots; e.g. 4 slots with 3 claimed gives 1 bot.
                SpawnNetworkBots(PlayersCount - PlayersConnected);
            }
            
            yield return new WaitForSeconds(remainingDelay);

            Debug.Log("Considering everyone is ready.");
            // Repeats until StartRace arrives. isMasterClient is checked on each pass, so a client
            // that becomes master takes over. It tops up bots by counting the runners in the scene
            // and asks the controller to start again every 3 seconds; other clients just poll once
            // a second.
            while (!raceIsStarted)
            {
                if (PhotonNetwork.isMasterClient)
                {
                    networkApplication.CloseRoom();
                    Debug.Log("Room is closed by switched client. Wait for 2 seconds more");
                    yield return new WaitForSeconds(2);
                    SpawnNetworkBots(PlayersCount - UnityEngine.Object.FindObjectsOfType<DeadlyRun.Game.Players.PlayerController>().Length);
                    networkController.MakeTheRaceStart();
                    Debug.Log("Start the race");
                }
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// The queue is reread from the room first. Bot i takes slot PlayersConnected + i, the
        /// first slot after the claimed ones; e.g. 3 claimed gives bot 0 slot 3. Bots do not update
        /// pcount. Failures are logged but do not end the race.
        /// </summary>
        private void SpawnNetworkBots(int botsCount)
        {
            try
            {
                ReadStartingPlaces();
                for (var i = 0; i < botsCount; ++i)
                {
                    var place = startingPlacesQueue[PlayersConnected + i];
                    var spawner = spawnPositions.SingleOrDefault(playerSpawner => playerSpawner.Place == place);
                    Debug.Log($"Spawning bot at place number {place}");
                    var playerHandler = PrefabFactory.CreateNetworkInstance<DeadlyRun.Game.Players.Networking.NetworkPlayerHandler>(
                        spawner.GetComponent<Transform>().position,
                        Quaternion.identity,
                        0
                    );
                    playerHandler.CreateBotLocalPlayer(i + 1);
                    playerHandler.playerController.Init();
                    spawner.Activate();
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Bots spawning failed");
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// The default shows the lobby countdown; a subclass can replace it.
        /// </summary>
        protected virtual void OnAfterSpawnAllowed()
        {
            StartCountdown();
        }

        /// <summary>
        /// The countdown length truncates to whole seconds and adds 3, e.g. 10.7 shows 13.
        /// </summary>
        protected void StartCountdown()
        {
            if (WaitForPlayersTime > 0)
            {
                GameUI.StartNetworkCountdown((int)WaitForPlayersTime + 3);
            }
        }

        /// <summary>
        /// Setting raceIsStarted stops the master's retry loop. It then swaps the lobby countdown
        /// for the pre-start one, raises Prepared and starts the pre-start timer.
        /// </summary>
        private bool NetworkControllerOnStartRace()
        {
            raceIsStarted = true;
            GameUI.StopNetworkCountdown();
            OnRacePrepared();
            preStartCounterCoroutine = Coroutiner.StartGlobalCoroutine(PreStartCounter());
            return true;
        }

        /// <summary>
        /// A UI error is only logged, so the 3-second timer still starts the race.
        /// </summary>
        protected virtual IEnumerator PreStartCounter()
        {
            try
            {
                GameUI.StartCountdown(3);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            yield return new WaitForSeconds(3);
            StartRace();
        }

        protected void OnRacePrepared()
        {
            Debug.Log("Race prepared...");
            Prepared();
        }

        /// <summary>
        /// raceStartTime is the zero point for every finish time. The snapshot covers all runners
        /// in the scene: this player, remote players and bots. Each one gets a run command and a
        /// finish subscription, then moving items activate and the camera blends to mode 1 over 0.5
        /// seconds.
        /// </summary>
        public void StartRace()
        {
            try
            {
                raceStartTime = DateTime.UtcNow;
                players = UnityEngine.Object.FindObjectsOfType<DeadlyRun.Game.Players.PlayerController>().ToList();
                foreach (var playerController in players)
                {
                    playerController.HandleCommand(new DeadlyRun.Game.Players.Commands.RunCommand());
                    playerController.Finished += PlayerOnFinished;
                }
                var items = UnityEngine.Object.FindObjectsOfType<UI.Game.Items.MovingItem>();
                foreach (var item in items)
                {
                    item.Activate();
                }
                mainCameraSwitch.SwitchToMode(1, 0.5f);
                OnStartedRace();
                Started();
            }
            catch (Exception exc)
            {
                Debug.LogException(exc);
                Failure("Fatal exception");
            }
        }

        /// <summary>
        /// The default notifies the menu state machine.
        /// </summary>
        protected virtual void OnStartedRace()
        {
            MenuFlowController.Instance.MenuStateMachine.OnRaceComplete();
        }

        /// <summary>
        /// The disconnect handler is detached before Disconnect, so leaving the race on purpose
        /// does not call FailMatch.
        /// </summary>
        public virtual void FinishRace()
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            StopCoroutines();
            networkApplication.EventListener.DisconnectedFromPhoton -= EventListenerOnDisconnected;
            networkApplication.Disconnect();
        }

        /// <summary>
        /// Picks the largest x, skipping destroyed and finished runners. Index 0 is the starting
        /// leader without those checks. Example: xs 4, 9, 7 with the 9 finished gives the runner at
        /// 7.
        /// </summary>
        public DeadlyRun.Game.Players.PlayerController CurrentLeader()
        {
            int leaderId = 0;
            for (int i = 1; i < players.Count; ++i)
            {
                if (players[i]
                    && players[i].transform.position.x > players[leaderId].transform.position.x
                    && players[i].CurrentState.StateType != DeadlyRun.Game.Players.States.StateType.FinishState)
                {
                    leaderId = i;
                }
            }
            return players[leaderId];
        }

        /// <summary>
        /// Counts runners at or ahead of this one, itself included, so ties rank ahead. Example: xs
        /// 5, 8, 3 with mine 5 gives place 2.
        /// </summary>
        public int GetCurrentPlaceOf(DeadlyRun.Game.Players.PlayerController myPlayer)
        {
            return players.Count(player => myPlayer.position.x <= player.position.x);
        }

        /// <summary>
        /// Looks runners up by PhotonView viewID; returns null if none matches or before StartRace.
        /// </summary>
        public DeadlyRun.Game.Players.PlayerController PlayerById(int id)
        {
            return players.FirstOrDefault(player => player.GetComponent<PhotonView>().viewID == id);
        }

        /// <summary>
        /// Places follow the order in which finish events reach this client, and times are measured
        /// from this client's raceStartTime. For the local user it detaches the disconnect handler,
        /// records the place, sends analytics, raises LocalPlayerFinished and grants rewards. Other
        /// locally controlled runners only send bot analytics. The place advances after every
        /// finish.
        /// </summary>
        private void PlayerOnFinished(DeadlyRun.Game.Players.PlayerController player)
        {
            var finishTime = DateTime.UtcNow - raceStartTime;
            SomePlayerFinished(player, currentFinishPlace, finishTime);
            var levelName = GameSceneController.Instance.LoadedLevel;
            if (player.IsControlledByLocalPlayer)
            {
                networkApplication.EventListener.DisconnectedFromPhoton -= EventListenerOnDisconnected;
                UserFinishPlace = currentFinishPlace;
                Analytics.An.FinishRace(
                    this is LocalRace ? Analytics.RaceType.Practice : Analytics.RaceType.PVP,
                    levelName,
                    userPlayerStartPlace,
                    currentFinishPlace,
                    (float)finishTime.TotalSeconds
                );
                LocalPlayerFinished(currentFinishPlace, finishTime);
                CreateRewardsForPlayer();
            }
            else if (player.IsControlledLocally)
            {
                Analytics.An.BotsFinishRace(levelName, player.StartPlace, currentFinishPlace, (float)finishTime.TotalSeconds);
            }
            currentFinishPlace++;
        }

        /// <summary>
        /// Rewards depend on the profile level and UserFinishPlace, which is 0 until the local
        /// player has finished.
        /// </summary>
        protected void CreateRewardsForPlayer()
        {
            Core.Players.Profile.Data.PushRewards(
                GameSceneController.Instance.GameMode.CreateRewards(Core.Players.Profile.Level.Level, UserFinishPlace));
        }

        /// <summary>
        /// Every failure path ends here: it logs the reason and drops the Photon connection.
        /// </summary>
        private void Failure(string reason)
        {
            Debug.LogError(reason);
            Debug.LogError("Gently failing the race.");
            networkApplication.Disconnect();
        }
    }
}
