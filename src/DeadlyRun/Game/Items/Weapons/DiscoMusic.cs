/*
 * Forces a player to dance until a deadline measured in real time. Use registers the item, sends a
 * dance command, shows the disco image for a local player and starts a global coroutine that
 * checks the deadline every frame. When the deadline passes, ForceFinish stops the check, removes
 * the item, ends any protective headphones, sends a run command and hides the image. While the
 * item is active, ProcessCommand turns run and jump commands into dance commands.
 */
using System.Collections;
using DeadlyRun.Configs;
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.UI.Game;
using UnityEngine;
using Utils;
using Command = DeadlyRun.Game.Players.Commands.Command;

namespace DeadlyRun.Game.Items.Weapons
{
    class DiscoMusic : IPlayerItem
    {
        private PlayerController playerController;
        private DG.Tweening.Tween destroyingCall;
        /// <summary>
        /// Deadline in Time.realtimeSinceStartup seconds, so a changed time scale does not stretch
        /// or shorten it.
        /// </summary>
        private float finishTime;
        private Coroutine checking;

        public void AddTime(float myTime)
        {
            // Extends the current deadline rather than resetting it: with 3 s left and myTime 5,
            // the dance ends 8 s from now.
            finishTime += myTime;
            if (playerController.IsControlledByLocalPlayer)
            {
                GameSceneController.Instance.GameUi.DiscoBallImage?.Show(myTime);
            }
        }

        public PlayerItemType Type => PlayerItemType.DiscoMusic;

        public void ForceFinish(bool causedByFall)
        {
            // Only a call with false ends the effect; a fall leaves the dance running.
            if (causedByFall)
            {
            }
            else
            {
                Coroutiner.StopGlobalCoroutine(checking);
                playerController.RemoveActiveItem(this);
                // Headphones granted by the disco ball end together with the music.
                playerController.GetActiveItem(PlayerItemType.ProtectiveHeadphones)?.ForceFinish(false);
                // The item is already out of the active list when this run command is handled.
                playerController.HandleCommand(new RunCommand());
                if (playerController.IsControlledByLocalPlayer)
                {
                    GameSceneController.Instance.GameUi.DiscoBallImage?.Hide();
                }
            }
        }

        public void Use(PlayerController playerController)
        {
            this.playerController = playerController;
            playerController.AddActiveItem(this);
            // Null because no player command is being wrapped; the dance starts on its own.
            playerController.HandleCommand(new DanceCommand(null));
            float myTime = playerController.Values.Get(PlayerParam.DiscoBallDuration);
            if (playerController.IsControlledByLocalPlayer)
            {
                GameSceneController.Instance.GameUi.DiscoBallImage?.Show(myTime);
            }
            // For example, at real time 100 with a duration of 5, finishTime is 105.
            finishTime = Time.realtimeSinceStartup + myTime;
            checking = Coroutiner.StartGlobalCoroutine(CheckIfShouldFinish());

        }

        private IEnumerator CheckIfShouldFinish()
        {
            while (true)
            {
                // The strict comparison ends the dance on the first frame after the deadline.
                if (finishTime < Time.realtimeSinceStartup)
                {
                    ForceFinish(false);
                    yield break;
                }
                yield return null;
            }
        }

        public Command ProcessCommand(Command command)
        {
            // Run and jump commands come back as a DanceCommand wrapping the original; every other
            // command passes through unchanged.
            if (command is RunCommand ||
                command is JumpBeginCommand ||
                command is JumpEndCommand ||
                command is LongJumpCommand)
            {
                return new DanceCommand(command);
            }
            return command;
        }
    }
}
