using System;
using UnityEngine.Advertisements;

namespace DeadlyRun.Tools
{
    /// <summary>
    /// Shows a rewarded ad; the result comes back through the callback on a later frame. An ad
    /// that is not ready answers Failed at once.
    /// </summary>
    public static class AdController
    {
        private const string RewardedPlacement = "rewardedVideo";

        public static void ShowAd(Action<ShowResult> onResult)
        {
            if (!Advertisement.IsReady(RewardedPlacement))
            {
                onResult(ShowResult.Failed);
                return;
            }

            Advertisement.Show(RewardedPlacement, new ShowOptions { resultCallback = onResult });
        }
    }
}
