/*
 * The startup scene waits for the internet check (skipped after a soft reset), loads the profile,
 * then fades into the MainMenu scene; the check's result is only logged.
 */
using DeadlyRun.Assets.Source.Base.Utils;
using DeadlyRun.Core.Players;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DeadlyRun.UI.Game
{
    public class LoadingSceneController : MonoBehaviour
    {
        [JetBrains.Annotations.UsedImplicitly]
        public void Start()
        {
            if(AppController.SoftResetExecuted)
            {
                OnInternetChecked(false);
            }
            else
            {
                InternetChecker.Instance.InternetAvailable += OnInternetChecked;
            }
        }

        private void OnInternetChecked(bool available)
        {
            // The handler removes itself so a later availability event cannot load the profile
            // again; on the soft reset path it was never added.
            InternetChecker.Instance.InternetAvailable -= OnInternetChecked;

            Debug.Log(string.Format("Internet availability: {0}", available));

            LoadProfile();
        }

        private async void LoadProfile()
        {
            // MainMenu is loaded only after the profile load finishes and the fade completes.
            await Profile.Load();

            Fader.FadeOut(() => { SceneManager.LoadScene("MainMenu"); });
        }
    }
}
