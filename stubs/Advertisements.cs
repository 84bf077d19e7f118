// Stand-in for Unity Ads (UnityEngine.Advertisements), not the real SDK: after Initialize the
// placements "video" (the default) and "rewardedVideo" are ready, and Show plays the ad to its end:
// it writes a line naming the placement and reports ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool _initialized;

        public static bool isSupported => true;

        public static void Initialize(string gameId) => _initialized = true;

        public static bool IsReady() => IsReady("video");

        public static bool IsReady(string placementId) => _initialized && (placementId == "video" || placementId == "rewardedVideo");

        public static void Show() => Show("video", null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            bool ready = IsReady(placementId);
            if (ready) Debug.Log("[ad] Unity Ads " + placementId + " played to its end");
            showOptions?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
