/*
 * Connects the game to the Facebook SDK: it initializes or activates the SDK when the global
 * object starts, loads the player's name into the profile and runs login. Connect only raises a
 * flag and creates a pending task. The next OnGUI call clears the flag and starts login with read
 * permissions, and AuthCallback completes the task with the result. needLogIn and taskCompletion
 * are the state these steps share.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DeadlyRun.Core.Players;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using Facebook.Unity;
using UnityEngine;
using Utils;

namespace DeadlyRun.Social
{
    public class FacebookController : GameGlobalMonoBehaviour<FacebookController>
    {
        private bool needLogIn;
        private TaskCompletionSource<ILoginResult> taskCompletion;

        protected override void Init()
        {
            if (!FB.IsInitialized)
            {
                // Initialization finishes through a callback; InitCallback activates the app once
                // it succeeds.
                FB.Init(InitCallback);
            }
            else
            {
                FB.ActivateApp();
            }
        }

        public void LoadName()
        {
            FB.API("me?fields=name", HttpMethod.GET, OnNameLoaded);
        }

        private void OnNameLoaded(IGraphResult result)
        {
            Debug.Log(string.Format("Facebook name loaded...{0} + {1}", result.RawResult, result.Error));
            // On success the name field of the Graph response goes to Profile.Data.UpdateName;
            // errors are only logged above.
            if (result.Error == null)
            {
                Profile.Data.UpdateName(result.AsDictionary()["name"].ToString());
            }
        }

        private void InitCallback()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        public void OnGUI()
        {
            if (!needLogIn)
            {
                return;
            }

            // Cleared before the login call so that later OnGUI calls do not start a second login.
            needLogIn = false;
            List<string> perms = new List<string>()
            {
                "public_profile",
                "email",
                "user_friends"
            };
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }

        private void AuthCallback(ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                var aToken = AccessToken.CurrentAccessToken;
                Debugger.Log(aToken.UserId, DebugType.Main, false, false, "");
                foreach (string perm in aToken.Permissions)
                {
                    Debugger.Log(perm, DebugType.Main, false, false, "");
                }
            }
            else
            {
                Debugger.Log("User cancelled login", DebugType.Main, false, false, "");
            }

            // Runs whether or not the user logged in, so callers awaiting Connect must inspect the
            // result themselves.
            taskCompletion.SetResult(result);
        }

        public Task<ILoginResult> Connect()
        {
            needLogIn = true;
            taskCompletion = new TaskCompletionSource<ILoginResult>();
            return taskCompletion.Task;
        }
    }
}
