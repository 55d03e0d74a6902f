/*
 * Runs the race scene. Start takes the game mode from the menu and starts its MatchMaker; on
 * success InitQueue queues the stage, background, race, UI and animator commands, with this
 * controller and the UI injected. Assigning Race hooks its events, which feed the HUD, the hit
 * list and win effects; the mode's price is charged when the race starts. Subscribe links the
 * local player's weapons and the UI both ways and needs LocalPlayer already set. A failed match
 * shows the error UI once.
 */
using System;
using System.Linq;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Items;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.Game.Players;
using DeadlyRun.Levels;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Network.NetworkApplications;
using DeadlyRun.Queue;
using DeadlyRun.Queue.Commands;
using DeadlyRun.Queue.Commands.Game;
using DeadlyRun.Tutorial;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game.Hitlist.HitEvents;
using DeadlyRun.UI.Game.Items;
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using Utils;

namespace DeadlyRun.UI.Game
{
    [RequireComponent(typeof(InputHandler))]
    public class GameSceneController : SingletonMonoBehaviour<GameSceneController>
    {
        [EditorAssigned]
        [SerializeField]
        private GameObject backgroundPrefab;

        [EditorAssigned]
        [SerializeField]
        private GameUIView gameUi;

        private InputHandler inputHandler;

        /// <summary>
        /// Set in RaceOnPrepared to the x position of the leftmost spawner.
        /// </summary>
        public float LeftEdgePosition;
        private LevelDescriptor level;
        private PlayerController localPlayer;
        private ExecutionQueue queue;
        private Race race;

        [EditorAssigned]
        [SerializeField]
        private GameObject winFxPrefab;

        /// <summary>
        /// Guards FailMatch so the error UI is shown at most once per scene.
        /// </summary>
        private bool matchFailed;

        public GameUIView GameUi
        {
            get { return gameUi; }
        }

        public string LoadedLevel { get; private set; }

        public PlayerController LocalPlayer
        {
            get { return localPlayer; }
            // The scene's InputHandler goes to every player assigned here; a null value throws
            // when it is dereferenced.
            set
            {
                localPlayer = value;
                localPlayer.InputHandler = inputHandler;
            }
        }

        public Race Race
        {
            get { return race; }
            // Each assignment adds these handlers to the given race; nothing is removed from a
            // race set earlier.
            set
            {
                race = value;
                race.Prepared += RaceOnPrepared;
                race.Started += RaceOnStarted;
                race.SomePlayerFinished += RaceOnSomePlayerFinished;
                race.LocalPlayerFinished += RaceOnLocalPlayerFinished;
                race.PlayerDisconnect += OnPlayerDisconnect;
            }
        }

        private void OnPlayerDisconnect(PlayerController player)
        {
            gameUi.ProcessHitEvent(new DisconnectEvent(player.Name));
        }

        public IGameMode GameMode { get; private set; }

        [UsedImplicitly]
        private void Start()
        {
            // The menu scene controller must still exist here, since the mode chosen there decides
            // matchmaking, price and rules.
            GameMode = GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode;
            inputHandler = GetComponent<InputHandler>();
            if (!Profile.Tutorial.TutorialCompleted)
                gameUi.HideBoostersHud();
            // Matchmaking runs as a coroutine: InitQueue is called with the Photon application and
            // level name on success, FailMatch on failure.
            GameMode.MatchMaker.Make(InitQueue, FailMatch);
        }

        private void RaceOnStarted()
        {
            // Every PlayerController in the scene at race start is added to the UI, so players
            // spawned later are not listed.
            foreach (PlayerController p in FindObjectsOfType<PlayerController>())
                gameUi.AddPlayer(p);

            // The true flag makes DOTween count the 4 seconds in unscaled time, so a paused time
            // scale does not delay the race HUD.
            DOVirtual.DelayedCall(4f, () => gameUi.SwitchToRaceHud(), true);

            Profile.Tutorial.StartRace();
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnRaceStarted();
            // The price is charged only once the race has started, not when the level was loaded.
            GameMode.SpendPrice();
            GameGlobalMonoBehaviour<MixerSettings>.Instance.StartMusic();
        }

        public void ChangeToMainHud()
        {
            gameUi.ChangeHud(HudType.Main);
        }

        private void RaceOnPrepared()
        {
            level = FindObjectOfType<LevelDescriptor>();
            // Spawners are sorted by x ascending, so index 0 is the leftmost: its x and the finish
            // item's x give the UI's start and end. At least one spawner and a FinishLevelItem
            // must exist, or this throws.
            var spawners = FindObjectsOfType<PlayerSpawner>().OrderBy(spawner => spawner.transform.position.x).ToArray();
            LeftEdgePosition = spawners[0].transform.position.x;
            var finishLocation = FindObjectOfType<FinishLevelItem>();
            gameUi.Init(spawners[0].transform.position.x, finishLocation.transform.position.x);
        }


        private void RaceOnSomePlayerFinished(PlayerController playerController, int place, TimeSpan time)
        {
            gameUi.ShowPlayerFinished(playerController, place, time);
            gameUi.ProcessHitEvent(new FinishEvent(playerController.Name));
        }

        private void RaceOnLocalPlayerFinished(int place, TimeSpan time)
        {
            // Only a first place gets the win effect.
            if (place == 1)
            {
                Instance.AddWinFx(localPlayer);
            }
        }

        public void OnPlayerHit(int killerId, int victimId, PlayerItemType weapon)
        {
            // Both ids are resolved through the race, so Race must be set before hits are
            // reported.
            gameUi.ProcessHitEvent(new FragEvent(race.PlayerById(killerId).Name, race.PlayerById(victimId).Name, weapon));
        }

        public void OnItemUse(int playerId, PlayerItemType item)
        {
            gameUi.ProcessHitEvent(HitEvent.CreateUseEvent(item, race.PlayerById(playerId).Name));
        }

        /// <summary>
        /// Call after LocalPlayer is set: the UI buttons drive the player, the player's weapon
        /// events drive the UI, and UpdateCurrentWeapon then makes the UI show the starting weapon.
        /// </summary>
        public void Subscribe()
        {
            localPlayer.WeaponChanged += pair => gameUi.ChangeWeapon(pair, true);
            localPlayer.WeaponsSwitched += gameUi.SwitchWeapons;

            gameUi.WeaponClicked += localPlayer.UseWeapon;
            gameUi.SwitchWeaponsClicked += localPlayer.SwitchWeapons;
            gameUi.GetComponentInChildren<RunButton>().Subscribe(localPlayer);
            localPlayer.UpdateCurrentWeapon();

            Profile.Quests.QuestCompleted += gameUi.ShowPopUp;
        }

        [UsedImplicitly]
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Profile is reached statically, so without this the quest handler would stay
            // registered after this scene's UI is gone.
            Profile.Quests.QuestCompleted -= gameUi.ShowPopUp;
        }

        public void FailMatch()
        {
            if (matchFailed) return;

            matchFailed = true;

            Debug.LogError("FailMatch");
            gameUi.OnErrorOccurred();
        }

        private void InitQueue(PhotonNetworkApplication app, string levelName)
        {
            // LoadedLevel is stored first, because analytics here and in OnExit report it.
            LoadedLevel = levelName;
            An.PlayRace(GameMode.RaceType, LoadedLevel);

            // Registering this controller and the UI lets the queued commands receive them by
            // injection.
            var massInjector = new MassInjector();

            massInjector.AddInjector(Injector.Create(this));
            massInjector.AddInjector(Injector.Create(gameUi));

            queue = new ExecutionQueue(massInjector);

            // All five commands are added with the same Normal priority in the order stage,
            // background, race preparation, UI, animator orders.
            queue.StartProcessing();
            queue.AddToEndOfQueue(new LoadStageCommand(levelName), Priority.Normal);
            queue.AddToEndOfQueue(new LoadBackCommand(), Priority.Normal);
            queue.AddToEndOfQueue(new PrepareRaceCommand(GameMode, gameUi, app, !Profile.Tutorial.TutorialCompleted), Priority.Normal);
            queue.AddToEndOfQueue(new InitUiCommand(backgroundPrefab), Priority.Normal);
            queue.AddToEndOfQueue(new SetAnimatorOrdersCommand(), Priority.Normal);
        }



        private void OnExit()
        {
            // Quests fail only when quest tracking is available.
            if (PlayerQuests.IsQuestsAvailable)
                Profile.Quests.FailRace();

            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnExitClicked();
            // A LocalRace is reported as Local and any other race as Normal, whatever the mode's
            // own RaceType is.
            An.FailRace(Race is LocalRace ? RaceType.Local : RaceType.Normal, LoadedLevel, FailRaceReason.UserExit);
        }

        public void CompleteRace()
        {
            Race.FinishRace();
            // Unity's object test means the tutorial triggers are disabled only when a live
            // Tutorial instance exists.
            if (SingletonMonoBehaviour<DeadlyRun.Tutorial.Tutorial>.Instance)
                SingletonMonoBehaviour<DeadlyRun.Tutorial.Tutorial>.Instance.DisableAllTriggers();
        }

        public void WarnPlayer(Transform target, ITargetedWeapon weapon)
        {
            gameUi.CreateWarning(target, weapon);
        }

        public void AddWinFx(PlayerController player)
        {
            GameObject fx = Instantiate(winFxPrefab);
            // Passing false keeps the prefab's local position, so the effect sits relative to the
            // player and moves with them.
            fx.transform.SetParent(player.transform, false);
        }

        public float LevelFloorY
        {
            // Returns 0 until RaceOnPrepared has found a LevelDescriptor.
            get { return level?.LevelFloor.Y ?? 0; }
        }

        public bool IsUnderTheLevelFloor(PlayerController playerController)
        {
            // With no level found yet, nobody counts as under the floor.
            return level?.IsUnderTheLevelFloor(playerController.gameObject) ?? false;
        }
    }
}
