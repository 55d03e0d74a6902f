// Unity Ads stand-in (UnityEngine.Advertisements): an ad service, not reached. A plain stand-in
// that shows nothing: Show answers on a later frame with AdsStandIn.Result (Finished unless a
// test sets Skipped or Failed).
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The ad service starts with the game, as Unity's services do; Initialize may also be called.</summary>
        public static bool isInitialized { get; private set; } = true;

        public static void Initialize(string gameId, bool testMode = false) => isInitialized = true;

        public static bool IsReady(string placementId = null) => isInitialized && AdsStandIn.Ready;

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            var result = IsReady(placementId) ? AdsStandIn.Result : ShowResult.Failed;
            AdsStandIn.Shown++;
            var callback = showOptions?.resultCallback;
            ServiceCallbacks.NextFrame(() => callback?.Invoke(result));
        }

        public static void Show(ShowOptions showOptions) => Show(null, showOptions);
    }

    /// <summary>Host/test side of the ad stand-in (not a Unity API).</summary>
    public static class AdsStandIn
    {
        public static ShowResult Result { get; set; } = ShowResult.Finished;

        /// <summary>False makes IsReady false and every Show fail.</summary>
        public static bool Ready { get; set; } = true;

        /// <summary>How many ads were asked to show.</summary>
        public static int Shown { get; set; }

        public static void Reset()
        {
            Result = ShowResult.Finished;
            Ready = true;
            Shown = 0;
            ServiceCallbacks.Clear();
        }
    }
}
