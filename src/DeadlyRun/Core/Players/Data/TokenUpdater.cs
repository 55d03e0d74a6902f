/*
 * Turns the Facebook SDK's callback-based token refresh into a Task. Refresh installs the old
 * token as current, asks the SDK to refresh it and returns a task that completes with the new
 * token, or with the old one on any error or null result.
 */
using System.Threading.Tasks;
using Facebook.Unity;
using UnityEngine;

namespace DeadlyRun.Core.Players.Data
{
	public class TokenUpdater
	{
		private AccessToken oldToken;
		private readonly TaskCompletionSource<AccessToken> task = new TaskCompletionSource<AccessToken>();

		public TokenUpdater(AccessToken oldToken)
		{
			this.oldToken = oldToken;
		}

		public Task<AccessToken> Refresh()
		{
			Debug.Log("Refreshing token...");
			AccessToken.CurrentAccessToken = oldToken;
			FB.Mobile.RefreshCurrentAccessToken(Callback);
			return task.Task;
		}

		private void Callback(IAccessTokenRefreshResult result)
		{
			if (result != null && result.Error == null)
			{
				Debug.Log("Token refreshed!");
				task.SetResult(result.AccessToken);
			}
			else
			{
				Debug.Log(string.Format("Can not refresh token: {0}", result?.Error));
				task.SetResult(oldToken);
			}
		}
	}
}
