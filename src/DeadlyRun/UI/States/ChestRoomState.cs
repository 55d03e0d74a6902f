/*
 * Drives the chest room as an animator sub-machine. Entering the sub-machine caches the menu
 * controller before any inner state uses it. The "Init" state opens the chest room window, "Choose
 * Chest" makes that window current, and leaving the sub-machine closes it and clears the current
 * window.
 */
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.States
{
	public class ChestRoomState : StateMachineBehaviour
	{
		private const string InitState = "Init";
		private const string ChooseState = "Choose Chest";
		private const string RewardsState = "Get Rewards";

		private ChestRoomWindow chestRoomWindow;

		private MenuFlowController menuFlow;

		[UsedImplicitly]
		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
			menuFlow = GameGlobalMonoBehaviour<MenuFlowController>.Instance;
		}

		[UsedImplicitly]
		public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
		{
			chestRoomWindow.Close();
			menuFlow.CurrentWindow = null;
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Pending triggers are cleared on every inner state.
			menuFlow.MenuStateMachine.ResetTriggers();

			if (stateInfo.IsName(InitState))
			{
				chestRoomWindow = menuFlow.ShowChestRoom();
			}
			else if (stateInfo.IsName(ChooseState))
			{
				menuFlow.CurrentWindow = chestRoomWindow;
			}
		}
	}
}
