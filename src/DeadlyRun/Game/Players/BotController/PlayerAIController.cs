/*
 * Drives a bot player. Awake installs an AIResolver as the input handler, subscribes to stomach
 * changes and race start, and picks a starting weapon. Start computes the jump reach from the
 * physics settings and passes it, along with the bot number and the platform list, to the
 * resolver. Each Update pushes the bot's bounds, its current platform and whether it may jump into
 * the resolver before the base update runs. The same Update also randomly fires a weapon, at most
 * three times a race and with a cooldown. Landing on a platform records it, and respawning clears
 * the resolver's skip list.
 */
using System.Linq;
using Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.States;
using DeadlyRun.UI;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Items;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DeadlyRun.Game.Players.BotController
{
    public sealed class PlayerAIController : PlayerController
    {
        public int BotNumber { get; set; }

        private int weaponUsedTimes = 0;
        private PlatformLevelItem currentPlatform;
        private PlayerItemType myWeapon;
        private float previousWeaponUsageTime;
        private bool tutorialCompleted;

        public override bool IsControlledByLocalPlayer => false;

        protected override void DressClothes()
        {
            int[] clothes = Core.Players.Profile.Inventory.GenerateCostumeForBot();
            ZombieSkin zombieSkin = GameGlobalMonoBehaviour<ZombieSkin>.Instance;
            string name = GameSceneController.Instance.GameMode.RaceType == RaceType.Versus
                ? $"Zombie #{BotNumber}"
                : AppConfig.RandomName();

            // Buffered RPCs are also delivered to players who join later, so they see the same
            // costume, head, color and name. The name is "Zombie #N" in Versus races and a random
            // name otherwise.
            photonView.RPC(nameof(UpdateSkeletonView), PhotonTargets.AllBuffered, clothes, zombieSkin.RandomHeadIndex(), zombieSkin.RandomJawIndex(), zombieSkin.RandomColorIndex(-1), name);
            photonView.RPC(nameof(UpdatePlayerValues), PhotonTargets.AllBuffered, Values.Serialize());
        }

        protected override void EndRespawn(Vector3 vector3)
        {
            base.EndRespawn(vector3);
            ((AIResolver) InputHandler).OnRespawn();
        }

        protected override void Awake()
        {
            base.Awake();
            tutorialCompleted = Core.Players.Profile.Tutorial.TutorialCompleted;
            InputHandler = gameObject.AddComponent<AIResolver>();
            Stomach.StomachFullnessChanged += OnStomachFullnessChanged;
            GenerateRandomWeapon();
            GameSceneController.Instance.Race.Started += GameSceneControllerOnGameStarted;
        }

        private void OnStomachFullnessChanged(int i)
        {
            // Nothing happens for a fullness of 0. Otherwise the chance of emptying is i/3: about
            // 33% at 1 and certain from 3 up. Emptying then runs after 0, 1 or 2 seconds, because
            // the integer Random.Range excludes its max.
            if (i == 0)
            {
                return;
            }
            float shouldEmpty = i / 3f;
            if (Random.value > shouldEmpty)
            {
                return;
            }

            DG.Tweening.DOVirtual.DelayedCall(Random.Range(0, 3), EmptyStomach);

        }

        private void GenerateRandomWeapon()
        {
            var weapons = Core.Players.Profile.Inventory.CurrentlyAvailableWeapons;
            // The integer Random.Range excludes its max, so the index stays inside the list.
            myWeapon = weapons[Random.Range(0, weapons.Count)];
        }

        private void GameSceneControllerOnGameStarted()
        {
            // The weapon cooldown counts from race start, not from spawn.
            previousWeaponUsageTime = Time.time;
        }

        protected override void Start()
        {
            base.Start();
            
            // Treating JumpForce as the initial upward speed, the apex height is v²/(2g). For
            // example, force 10 and gravity -20 give 2.5.
            float jumpMaxHeight = AppConfig.GameConfig.JumpForce * AppConfig.GameConfig.JumpForce / (-Physics2D.gravity.y * 2);
            float time = -AppConfig.GameConfig.JumpForce / Physics2D.gravity.y;
            // Time to the apex is v/g, 0.5 s in that example, so at run speed 8 the distance is 4.
            // That covers only the rising half of the arc.
            float jumpDistance = AppConfig.GameConfig.BasicPlayerRunSpeed * time;
            AIResolver aiResolver = (AIResolver) InputHandler;
            aiResolver.jumpMaxHeight = jumpMaxHeight;
            aiResolver.jumpDistance = jumpDistance;
            aiResolver.BotNumber = BotNumber;
            aiResolver.SortPlatforms(GetBounds());
            name = string.Format("Bot{0}", BotNumber);
        }

        protected override void Update()
        {
            if (InputHandler != null)
            {
                AIResolver botController = (AIResolver) InputHandler;
                botController.playerBounds = GetBounds();
                botController.currentPlatform = currentPlatform;
                // Jump checks run only when the physics allows a jump and the bot has landed on
                // some platform.
                botController.needCheckJump = PlayerPhysics.CanJump && currentPlatform != null;
            }

            // Weapons are used only after the tutorial, outside the finish, prepare and respawn
            // states, once the cooldown has passed, and fewer than three times.
            if (tutorialCompleted && 
                CurrentState.StateType != StateType.FinishState && 
                CurrentState.StateType != StateType.PrepareState && 
                CurrentState.StateType != StateType.RespawnState && 
                Time.time > previousWeaponUsageTime + Values.Get(PlayerParam.WeaponCooldownTime) &&
                weaponUsedTimes < 3)
            {
                // About a 1% chance per frame once eligible, so the wait averages around 100
                // frames.
                if (Random.value > 0.99f)
                {
                    weaponUsedTimes++;
                    // A new random weapon is drawn for each use.
                    GenerateRandomWeapon();
                    UseWeapon(myWeapon);
                    previousWeaponUsageTime = Time.time;
                }
            }
            
            base.Update();
        }

        protected override void OnFellToPlatform(PlatformLevelItem platform)
        {
            base.OnFellToPlatform(platform);
            // Keeps the last platform landed on; nothing here clears it.
            currentPlatform = platform;
        }
    }
}
