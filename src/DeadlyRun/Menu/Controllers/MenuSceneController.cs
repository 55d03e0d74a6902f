/*
 * Controls the menu scene. It sets up a command queue for windows, and the first time it starts it
 * hooks into the profile and the menu flow. It records the game mode the player picks and starts
 * level loading through that mode. On a successful load it notes whether the map should show on
 * return, and it drops its profile event handlers.
 */
using System.Collections;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Menu.Controllers.states;
using DeadlyRun.Queue;
using DeadlyRun.Queue.Commands;
using DeadlyRun.Queue.Commands.Game;
using DeadlyRun.UI.Game;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Menu.Controllers {
    [RequireComponent(typeof(Animator))]
    public class MenuSceneController : GameGlobalMonoBehaviour<MenuSceneController> {
        private MenuFlowController menuFlow;
        private ExecutionQueue queue;
        private IGameMode selectedGameMode;
        public Animator MenuAnimator { get; private set; }

        public bool ShouldShowMapOnMenuLoad { get; set; }
        /// <summary>
        /// Reads the selected mode, so SelectGameMode or LoadTutorialLevel must be called before
        /// this.
        /// </summary>
        public Price TicketPrice => selectedGameMode.TicketPrice;
        public IGameMode GameMode => selectedGameMode;

        [UsedImplicitly]
        public void Start() {
            MenuAnimator = GetComponent<Animator>();
            StartCoroutine(ProcessMapViewStart(false));
        }

        /// <summary>
        /// Uses menuFlow straight away, while the coroutine started here sets it only after a
        /// frame. An earlier ProcessMapViewStart must therefore already have set it.
        /// </summary>
        protected override void AwakeAgain() {
            base.AwakeAgain();
            StartCoroutine(ProcessMapViewStart(true));
            menuFlow.MenuStateMachine.OnMainMenuLoaded();
        }

        /// <summary>
        /// Creates the command queue with its MassInjector and starts it running.
        /// </summary>
        protected override void Init() {
            base.Init();
            var injector = new MassInjector();
            queue = new ExecutionQueue(injector);
            queue.StartProcessing();
        }

        /// <summary>
        /// Subscribes to experience changes and waits one frame before reading
        /// MenuFlowController.Instance. If the tutorial is not finished it stops there, and the
        /// menu state machine is not initialised.
        /// </summary>
        private IEnumerator ProcessMapViewStart(bool awakeAgain) {
            Debug.Log("Suscribing in menu scene controller");
            UserLevel userLevel = Profile.Level;
            userLevel.ExpChanged += UserLevelOnExpChanged;
            yield return null;
            menuFlow = MenuFlowController.Instance;
            if (!Profile.Tutorial.TutorialCompleted) {
                yield break;
            }
            menuFlow.MenuStateMachine.SetTutorialRace(false);
            menuFlow.MenuStateMachine.InitMenuStartUp();
        }

        private void InitMenu() {
            bool showMapOnMenuLoad = ShouldShowMapOnMenuLoad;
            if (Profile.Quests.HasNotRewardedQuests) {
                menuFlow.ShowFade();
                queue.AddToEndOfQueue(new ShowQuestWindowCommand(), Priority.High);
            }

            if (Profile.Level.NotYetRewardedForLevelUp) {
                menuFlow.ShowFade();
                queue.AddToEndOfQueue(new ShowLevelUpWindowCommand(RewardHelper.CreateRewardsForGettingTo(Profile.Level.Level)), Priority.Normal);
            }
            
            if (!Profile.Tutorial.ZombieCreated) {
                menuFlow.ShowFade();
                queue.AddToEndOfQueue(new ShowCreateZombieWindowCommand(), Priority.Normal);
            }
            queue.AddToEndOfQueue(new RestoreMainMenuCommand(menuFlow, showMapOnMenuLoad), Priority.Normal);
        }

        private void UserLevelOnExpChanged(ExpInfo info) {
        }

        private void OnLevelUp(int level) {
            Debug.Log("Level up!");
            queue.AddToEndOfQueue(new ActionCommand(() => menuFlow.CloseCurrentWindow()), Priority.High);
            queue.AddToEndOfQueue(new ShowLevelUpWindowCommand(RewardHelper.CreateRewardsForGettingTo(level)), Priority.High);
            queue.AddToEndOfQueue(new RestoreMainMenuCommand(menuFlow, false), Priority.Normal);
        }

        /// <summary>
        /// Stores the mode for later price queries and level loads, and passes its race type to the
        /// menu state machine.
        /// </summary>
        public void SelectGameMode(IGameMode gameMode) {
            selectedGameMode = gameMode;
            MenuFlowController.Instance.MenuStateMachine.SetGameMode(gameMode.RaceType);
        }

        /// <summary>
        /// Sets up practice mode, replaces the profile's weapons with a single Fish item, and then
        /// loads Level0.
        /// </summary>
        public void LoadTutorialLevel() {
            selectedGameMode = new PracticeMode();
            MenuFlowController.Instance.MenuStateMachine.SetGameMode(Analytics.RaceType.Practice);
            var list = new System.Collections.Generic.List<PlayerItemType>();
            list.Add(PlayerItemType.Fish);
            Profile.Weapons = list;
            LoadLevel("Level0");
        }

        /// <summary>
        /// Returns false and changes nothing else if the selected mode refuses the load. On
        /// success, the map is shown on return to the menu for every level except Level0, and the
        /// profile handlers are removed.
        /// </summary>
        public bool LoadLevel(string levelName) {
            var levelLoader = LevelLoader.Instance;
            levelLoader.levelName = levelName;
            bool canLoad = selectedGameMode.TryLoadLevel(levelLoader);
            if (!canLoad) {
                return false;
            }
            ShouldShowMapOnMenuLoad = levelName != "Level0";
            Unsubscribe();
            return true;
        }

        private void Unsubscribe() {
            Profile.Level.LevelUp -= OnLevelUp;
            Profile.Level.ExpChanged -= UserLevelOnExpChanged;
        }
    }
}
