/*
 * Local item that makes its owner blink for ImmortalityDuration seconds and absorbs falls while
 * active. Starting one first finishes any existing modifier of the same type. It then registers
 * this one, starts a looping blink tween and schedules a delayed finish; ForceFinish undoes all of
 * that and destroys the object.
 */
using System;
using DeadlyRun.Configs;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.Game.Items.PlayerItems
{
    public class ImmortalModifier : PlayerItem
    {
        public const float Alpha = 0.3f;
        public override PlayerItemType Type
        {
            get { return PlayerItemType.ImmortalModfier; }
        }

        /// <summary>
        /// Separate from PlayerItem.owner, which this class's InternalUse does not set.
        /// </summary>
        private PlayerController owner;
        private Tweener tweener;
        private Tween timer;

        public override void InternalUse(PlayerController player)
        {
            owner = player;
            // Any active modifier of this type is finished first, its blink and timer stopped, so
            // only one is held at a time.
            if (player.HasItem(Type))
                player.GetActiveItem(Type).ForceFinish(false);
            player.AddActiveItem(this);
            // Tweens from 1 to 0.3 over 0.25 s and back, looping until ForceFinish kills it.
            tweener = DOTween.To(() => 1, value => player.Animator.UpdateBlinking(value), Alpha, 0.25f).SetLoops(-1, LoopType.Yoyo);
            float duration = player.Values.Get(PlayerParam.ImmortalityDuration);
            // Kept so an early ForceFinish can cancel the pending finish.
            timer = DOVirtual.DelayedCall(duration, () => ForceFinish(false)); 
        }

        public override void ForceFinish(bool causedByFall)
        {
            owner.SetShield(false);
            tweener.Kill(false);
            timer?.Kill();
            owner.Animator.StopBlink();
            owner.RemoveActiveItem(this);
            Destroy(gameObject);
        }
        
        public override Command ProcessCommand(Command original)
        {
            // Unlike AngelWings, a fall is cancelled or turned into a RunCommand without ending
            // the modifier.
            if (original is FallCommand)
            {
                Command command = null;
                
                if (owner.CurrentState.StateType == StateType.Disabled || 
                    owner.CurrentState.StateType == StateType.HangState)
                {
                    command = new RunCommand();
                }
                return command;
            }
            return original;
        }
    }
}
