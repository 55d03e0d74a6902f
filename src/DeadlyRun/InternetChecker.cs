using System;
using System.Collections;
using DeadlyRun.Network;
using DeadlyRun.Utils;
using UnityEngine;

namespace DeadlyRun
{
    /// <summary>
    /// Finds out whether the game's server answers, by asking it for its date, at the start and
    /// then every CheckInterval seconds. Every check raises InternetAvailable; AppConfig keeps the
    /// last answer and raises InternetStatusChanged when it changes.
    /// </summary>
    public class InternetChecker : GameGlobalMonoBehaviour<InternetChecker>
    {
        private const float CheckInterval = 30f;

        public event Action<bool> InternetAvailable = delegate { };

        [JetBrains.Annotations.UsedImplicitly]
        private IEnumerator Start()
        {
            while (true)
            {
                Check();
                yield return new WaitForSeconds(CheckInterval);
            }
        }

        private async void Check()
        {
            var date = await ServerInterface.ServerDate();
            var available = date != null;
            if (AppConfig.InternetAvailable != available)
            {
                AppConfig.InternetAvailable = available;
                AppConfig.OnInternetStatusChanged(available);
            }
            InternetAvailable(available);
        }
    }
}
