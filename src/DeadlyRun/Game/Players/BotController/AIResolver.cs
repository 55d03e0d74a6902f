/*
 * Decides when a bot jumps. PlayerAIController sets the public fields before this handler is used,
 * and HandleInput does nothing unless needCheckJump is set. HandleInput makes several random rolls
 * in order: a platform under the bot's front, reachable platforms ahead, a platform edge in front
 * and an obstacle in front. Each roll can set or clear NeedJump, and the last one to succeed wins.
 * NeedJump is kept between calls, so a true value keeps returning JumpBeginCommand until a later
 * roll clears it.
 */
using System.Collections.Generic;
using DeadlyRun.Configs;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game.Items;
using JetBrains.Annotations;
using UnityEngine;
using Command = DeadlyRun.Game.Players.Commands.Command;

namespace DeadlyRun.Game.Players.BotController
{
    [HideInInspector]
    public class AIResolver : CommandHandler
    {
        /// <summary>
        /// Set from outside: the bounds every frame, the jump reach once at start.
        /// </summary>
        public Bounds playerBounds;
        public float jumpMaxHeight;
        public float jumpDistance;
        public PlatformLevelItem currentPlatform;
        public bool needCheckJump;

        public int BotNumber { get; set; }

        private BotConfig config;

        /// <summary>
        /// Filled by SortPlatforms from every PlatformLevelItem in the scene at that moment.
        /// </summary>
        private readonly List<PlatformLevelItem> allPlatforms = new List<PlatformLevelItem>();
        /// <summary>
        /// Platforms already found reachable as jump targets. While the bot stands on one of them,
        /// the downward probe is skipped. Cleared on respawn.
        /// </summary>
        private readonly List<LevelItem> skipItems = new List<LevelItem>();
        private int platformLayer;
        private int obstacleLayer;

        private bool needJump = false;
        private bool tutorialIncomplete;
        
        [UsedImplicitly]
        private void Awake()
        {
            // Converts the layer index to a single-bit mask for the Physics2D raycasts.
            platformLayer = 1 << LayerMask.NameToLayer("platform");
            obstacleLayer = 1 << LayerMask.NameToLayer("obstacle");
            config = AppConfig.BotConfig;
            // The tutorial state is read once, so Hardness keeps the tutorial value for this
            // object's whole life.
            tutorialIncomplete = !Core.Players.Profile.Tutorial.TutorialCompleted;
        }

        public void SortPlatforms(Bounds playerBounds)
        {
            allPlatforms.AddRange(FindObjectsOfType<PlatformLevelItem>());
            // Orders platforms by the horizontal gap between each platform's left edge and the
            // player's right edge at the time of the call.
            allPlatforms.Sort((item, item2) =>
            {
                Bounds bounds = item.Bounds;
                return (Mathf.Abs(bounds.min.x - playerBounds.max.x))
                    .CompareTo(Mathf.Abs(item2.Bounds.min.x - playerBounds.max.x));
            });
        }

        public override Command HandleInput()
        {
            if (needCheckJump)
            {
                // The bot's front-bottom corner, used as the origin of the probes.
                Vector3 playerPos = new Vector3(playerBounds.max.x, playerBounds.min.y);
                if (IsSuccess(0.5f))
                {
                    NeedJump = true;
                }

                // Casts 3 units down from just ahead of the front foot. A platform there clears
                // NeedJump. IsSuccess(1f) always passes, since Random.value never exceeds 1.
                if (currentPlatform != null && !skipItems.Contains(currentPlatform))
                {
                    RaycastHit2D hitPlatform = Physics2D.Raycast(playerPos + new Vector3(0.2f, 0.3f), Vector3.down,
                        3, platformLayer);
                    Debug.DrawLine(playerPos + new Vector3(0.3f, 0), playerPos + new Vector3(0.3f, 0) + Vector3.down * 3, Color.cyan, 1);
                    if (hitPlatform.collider && hitPlatform.collider.GetComponent<PlatformLevelItem>())
                    {
                        if (IsSuccess(1f))
                        {
                            NeedJump = false;
                        }
                    }
                }
                else
                {
                    if (IsSuccess(1f))
                    {
                        NeedJump = false;
                    }
                }

                // A platform is a target when its left edge is 0 to jumpDistance ahead of the
                // player's center and its top is more than 0.01 and at most jumpMaxHeight above
                // the feet. Example: center x 10, left edge 14, jumpDistance 6 gives diffX 4,
                // which passes.
                for (int i = 0; i < allPlatforms.Count; i++)
                {
                    if (allPlatforms[i] == currentPlatform)
                    {
                        continue;
                    }

                    PlatformLevelItem platformLevelItem = allPlatforms[i];
                    float diffX = platformLevelItem.Bounds.min.x - playerBounds.center.x;
                    if (diffX < 0)
                    {
                        continue;
                    }

                    if (diffX > jumpDistance)
                    {
                        continue;
                    }

                    float diffY = platformLevelItem.Bounds.max.y - playerBounds.min.y;
                    if (diffY <= 0.01f)
                    {
                        continue;
                    }

                    if (diffY > jumpMaxHeight)
                    {
                        continue;
                    }

                    skipItems.Add(platformLevelItem);
                    if (IsSuccess(Hardness()))
                    {
                        NeedJump = true;
                    }
                }

                //Check front for platform
                playerPos.y = playerBounds.min.y + playerBounds.extents.y / 10;
                Vector3 dirOffset = new Vector3(1.3f, 0);
                RaycastHit2D hit = Physics2D.Raycast(playerPos + dirOffset, Vector3.right,
                    AppConfig.GameConfig.BasicPlayerRunSpeed * 0.3f, platformLayer);
                if (hit.collider && hit.collider.GetComponent<PlatformLevelItem>())
                {
                    if (IsSuccess(Hardness()))
                    {
                        NeedJump = true;
                    }
                }

                //Check front for obstacle
                playerPos = new Vector3(playerBounds.max.x, playerBounds.min.y);
                // Looks 1 unit ahead of the front edge for an obstacle.
                RaycastHit2D frontObstacleHit = Physics2D.Raycast(playerPos + new Vector3(0.1f, 0.1f), Vector3.right,
                    1, obstacleLayer);
                if (frontObstacleHit.collider)
                {
                    Debug.DrawLine(playerPos + new Vector3(0.1f, 0.1f), playerPos + new Vector3(0.1f, 0.1f) + Vector3.right, Color.magenta, 1);
                    if (IsSuccess(Hardness()))
                    {
                        NeedJump = true;
                    }
                }

                if (NeedJump)
                {
                    Debug.DrawRay(transform.position, Vector3.up * 10, Color.green, 1);
                    return new JumpBeginCommand();
                }
            }

            // Null means the bot issues no command this frame.
            return null;
        }

        /// <summary>
        /// Gives the chance that a jump check succeeds. It is 0.005 during the tutorial. Otherwise
        /// it is a per-bot param, offset from Bot1Hardness: BotNumber 1 reads Bot1Hardness itself,
        /// and BotNumber 2 reads the next PlayerParam value.
        /// </summary>
        private float Hardness()
        {
            if (tutorialIncomplete)
            {
                return 0.005f;
            }

            return Core.Players.Profile.LocalPlayerValues.Get(PlayerParam.Bot1Hardness + BotNumber - 1);
        }

        private bool NeedJump
        {
            get { return needJump; }
            set
            {
                needJump = value;
            }
        }

        public void OnRespawn()
        {
            skipItems.Clear();
        }

        /// <summary>
        /// Succeeds with chance about equal to probability: 1 always succeeds, and 0 succeeds only
        /// when Random.value is exactly 0.
        /// </summary>
        private bool IsSuccess(float probability)
        {
            float r = Random.value;
            return r <= probability;
        }
    }
}
