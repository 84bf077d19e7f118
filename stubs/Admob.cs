// Stand-in for the AdMob plugin (namespace admob), not the real SDK: a load makes that ad ready, and
// a show writes a line naming the ad and raises onAdClosed (a rewarded video raises onRewarded
// first).
namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdProperties
    {
    }

    public static class AdmobEvent
    {
        public const string onRewarded = "onRewarded";
        public const string onAdClosed = "onAdClosed";
    }

    public class Admob
    {
        private static Admob _instance;
        private bool _interstitial, _rewardedVideo;

        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;

        public static Admob Instance() => _instance ??= new Admob();

        public void initSDK(string appId, AdProperties properties)
        {
        }

        public void loadInterstitial(string id) => _interstitial = true;

        public bool isInterstitialReady() => _interstitial;

        public void showInterstitial()
        {
            if (!_interstitial) return;
            _interstitial = false;
            UnityEngine.Debug.Log("[ad] AdMob interstitial played to its end");
            interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }

        public void loadRewardedVideo(string id) => _rewardedVideo = true;

        public bool isRewardedVideoReady() => _rewardedVideo;

        public void showRewardedVideo()
        {
            if (!_rewardedVideo) return;
            _rewardedVideo = false;
            UnityEngine.Debug.Log("[ad] AdMob rewarded video played to its end");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewarded, "");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }
    }
}
