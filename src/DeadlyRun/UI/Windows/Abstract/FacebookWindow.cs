/*
 * Base for windows that link the player's account to a Facebook login and the game server. Connect
 * hides the window, logs in through FacebookController, sends the access token to
 * ServerInterface.Connect and branches on the result. A cancelled login, a missing token, no
 * response or an internal error each show the error window. An existing account opens the
 * collision window. Otherwise the token is stored, a success window is shown, the profile is saved
 * and Get is called on the connect reward. Subclasses supply DisableConnectButton and Restore and
 * may override how the returned name is stored.
 */
using System;
using Facebook.Unity;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Network;
using DeadlyRun.Network.Responses;
using DeadlyRun.Social;
using JetBrains.Annotations;
using DeadlyRun.Utils;
using UnityEngine;
using Utils;

namespace DeadlyRun.UI.Windows.Abstract
{
	public abstract class FacebookWindow : Window
	{
		[SerializeField, EditorAssigned]
		private FacebookSuccessWindow successPrefab;
		[SerializeField, EditorAssigned]
		private FacebookMessageWindow errorPrefab;
		[SerializeField, EditorAssigned]
		private OldFbAccountWindow collisionWindowPrefab;

		public abstract void DisableConnectButton();
		public abstract void Restore();

		[UsedImplicitly]
		public async void Connect()
		{
			Hide();
			GameGlobalMonoBehaviour<MenuFlowController>.Instance.HideNextButton();
			var loginResult = await GameGlobalMonoBehaviour<FacebookController>.Instance.Connect();
			if (loginResult.Cancelled)
			{
				Debugger.Log("Result cancelled " + loginResult.Error, DebugType.Main);
				ShowErrorWindow();
				Hide();
				return;
			}

			Debugger.Log(string.Format("Fb.Error: {0}", loginResult.Error), DebugType.Main);
			Debugger.Log(string.Format("access token received: {0}", loginResult.AccessToken != null), DebugType.Main);

			AccessToken accessToken = loginResult.AccessToken;
			if (accessToken == null)
			{
				Debugger.Log("Didn't get access token from fb.", DebugType.Main);
				ShowErrorWindow();
				Hide();
				return;
			}

			ConnectResponse connectionResult = await ServerInterface.Connect(accessToken);

			// The log below uses null-conditional access because connectionResult may be null on
			// this path.
			if (connectionResult == null || connectionResult.Code == StatusCode.InternalError)
			{
				Debugger.Log("Error with server.", DebugType.Main);
				Debugger.Log(string.Format("Result of ServerInterface.Connect: {0}, code {1}, guid {2}", connectionResult, connectionResult?.Code, connectionResult?.Guid), DebugType.Main);
				ShowErrorWindow();
				Hide();
				return;
			}

			// From here on the server accepted the token, so the guid and name are stored for both
			// the new-account and existing-account cases before the branch.
			DisableConnectButton();

			Profile.Data.UpdateGuid(connectionResult.Guid);
			UpdateName(connectionResult.Name);
			
			if (connectionResult.Code == StatusCode.UserAlreadyExists)
			{
				var window = UIBuilder.CreateWindowWithBackButton(collisionWindowPrefab);
				window.Init(this);
				Hide();
				return;
			}


			// Stores the SDK's current token, not the local accessToken variable.
			Profile.Data.SetFacebookToken(AccessToken.CurrentAccessToken);
			var successWindow = UIBuilder.CreateWindow(successPrefab, "ModalWindows");

			successWindow.Init(this, connectionResult.Name);

			Profile.SaveAll();
			Hide();

			RewardHelper.CreateRewardForFacebookConnect().Get();
		}

		protected virtual void UpdateName(string name)
		{
			Profile.Data.UpdateName(name);
		}

		void ShowErrorWindow()
		{
			var errorWindow = UIBuilder.CreateWindow(errorPrefab, "ModalWindows");
			errorWindow.Init(this);
		}
	}
}
