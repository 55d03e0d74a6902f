/*
 * Reward popup: Init spawns one animated item per reward, and GetRewards grants every reward. The
 * next action plays each item's animation in turn, then tells the menu state machine that the
 * animation is over.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Windows.Abstract.Menu;
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

public class RewardWindow : DeadlyRun.UI.Window {
    [SerializeField] [EditorAssigned]
    private Transform rewardsParent;

    [SerializeField] [EditorAssigned]
    private RewardItem rewardPrefab;

    public event Action ImageClicked = () => { };

    private List<Reward> rewards;

    private readonly List<RewardItem> rewardItems = new List<RewardItem>();

    public virtual void Init( [NotNull] List<Reward> rewards ) {
        MenuFlowController.Instance.UpdateNextButton( "Claim" );

        Debug.Log( $"Init chest with: {rewards.AsString()}" );

        if ( rewards == null ) {
            // A null list becomes an empty one, so the item loop and GetRewards have a list to
            // work on.
            rewards = new List<Reward>();
        }

        this.rewards = rewards;

        foreach ( Reward reward in rewards ) {
            var item = Instantiate( rewardPrefab );
            item.transform.SetParent( rewardsParent );
            item.transform.localScale = Vector3.one;

            Vector3 current = item.transform.localPosition;
            // Building the position from only x and y sets z to 0.
            item.transform.localPosition = new Vector3( current.x, current.y );

            item.Init( reward );
            rewardItems.Add( item );

            // From() grows each item from zero up to full scale, after a random delay of up to a
            // third of a second.
            item.transform.DOScale( Vector3.zero, 0.5f ).From().SetDelay( Random.value / 3 ).SetEase( Ease.OutBack );
        }
    }

    [UsedImplicitly]
    public void OnImageClicked() {
        ImageClicked();
    }

    public void GetRewards() {
        rewards.ForEach( reward => reward.Get() );
    }

    public float AnimateRewards() {
        float animationTime     = 0;
        float firstDelay        = 0f;
        float rewardItemsDelay  = 0.15f;
        rewardItems.ForEach( item => {
            // Each item starts 0.15 s after the previous one (0.15, 0.30, ...), and the largest
            // value returned by Animate is kept.
            animationTime = Mathf.Max( item.Animate( firstDelay += rewardItemsDelay ), animationTime );
        } );

        // Example: three items that each return 1.0 give 1.0 + 0.45 - 0.1 = 1.35 s.
        return animationTime + firstDelay - 0.1f;
    }

    protected override void InternalNextAction() {
        // The state machine is signalled only after the time that AnimateRewards reports.
        DOVirtual.DelayedCall( AnimateRewards(), () => {
            MenuFlowController.Instance.MenuStateMachine.SetAnimationIsOverTrigger();
        } );
    }


    public override void UpdateNextButton( NextButton nextButton ) {
        nextButton.UpdateText( "Claim" );
    }
}
