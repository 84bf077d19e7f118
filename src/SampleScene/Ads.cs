/*
 * Sets up AdMob and Unity Ads once, as a singleton reached through Inst that survives scene loads,
 * and runs rewarded videos. ShowRewarded stores a reward callback and a close callback, tries the
 * network chosen by ShowAdmob, then the other one, and runs the close callback itself when neither
 * shows. Results come back through HandleRewardedShowResult for Unity Ads and OnRewardedVideoEvent
 * for AdMob, which run the stored callbacks once and then clear them. HandleLog keeps a short
 * rolling log that OnGUI draws over the screen under _statusLog.
 */
using System;
using System.Collections;
using admob;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Assets.SampleScene
{
    /// <summary>
    /// 广告
    /// </summary>
    public class Ads : MonoBehaviour
    {
        public static string AdmobAppId = "ca-app-pub-0000000000000000~0000000000";

        public static string AdmobInterstitialId = "ca-app-pub-0000000000000000/0000000000";
        public static string AdmobRewardId = "ca-app-pub-0000000000000000/0000000001";

        public static string UnityGameId = "0000000";
        public static string RewardedPlacementId = "rewardedVideo";

        /// <summary>
        /// Set by the first Awake and read by other scripts, such as IdleAds, as Ads.Inst.
        /// </summary>
        public static Ads Inst;

        /// <summary>
        /// 每通过多少关显示广告
        /// </summary>
        public int PauseCount = 1;

        /// <summary>
        /// 开始间隔时间
        /// </summary>
        public int AdsTime = -1;

        float _adsTime = float.NaN;

        /// <summary>
        /// Decides which network ShowRewarded tries first, and whether InitAdmob and the AdMob
        /// checks in IsReadyReward run at all.
        /// </summary>
        private bool ShowAdmob;

        /// <summary>
        /// Both callbacks are held from ShowRewarded until a result handler uses them; each is set
        /// to null after it runs, so a repeated event cannot fire it twice.
        /// </summary>
        private Action _rewardedCallback;
        private Action _rewardClosedCallback;

        /// <summary>
        /// Last stage reached; OnGUI shows it as the first line of the overlay.
        /// </summary>
        private string _statusLog;

        private int _pauseCount = 0;

        private Admob _admob;

        public void Awake()
        {
            // A second Ads instance, for example one in a reloaded scene, returns here without
            // initialising, so Inst and the SDK setup stay with the first.
            if (Inst != null)
            {
                return;
            }

            Inst = this;
            // Keeps this object across scene loads so Inst stays valid for every scene.
            DontDestroyOnLoad(this);
            Application.logMessageReceived += HandleLog;

            // Replaces whatever value the inspector gave PauseCount.
            PauseCount = 3;

            // InitAdmob returns at once unless ShowAdmob is true, so _admob stays null in that
            // case.
            InitAdmob();
            InitUnityAds();

            _adsTime = Time.time;
        }

        public bool IsReadyReward()
        {
            // Guards the AdMob calls below for the case where InitAdmob never created _admob.
            if (ShowAdmob && _admob == null)
            {
                Debug.LogError("admob is null");
                return false;
            }

            // && binds tighter than ||, so Unity Ads readiness is checked whether or not ShowAdmob
            // is set.
            if (ShowAdmob && _admob.isRewardedVideoReady() || Advertisement.IsReady(RewardedPlacementId))
            {
                Debug.Log("---IsReadyReward");
                return true;
            }

            Debug.Log("---loadRewardedVideo");
            
            // Starts an AdMob load so a later call can report ready; this call still returns
            // false.
            if (ShowAdmob)
                _admob.loadRewardedVideo(AdmobRewardId);
            return false;
        }

        public bool ShowAd(bool skipCount = false)
        {
            // Each counted pass adds one; only every PauseCount-th pass goes on to show an ad.
            if (skipCount == false)
            {
                _pauseCount++;
                if (_pauseCount < PauseCount)
                {
                    return false;
                }
            }

            // While AdsTime is above 0, no ad shows before AdsTime seconds since _adsTime.
            if (AdsTime > 0 && Time.time - _adsTime < AdsTime)
            {
                return false;
            }

            if (ShowInterstitial() == false)
            {
                return false;
            }

            _pauseCount = 0;
            return true;
        }

        private bool ShowInterstitial()
        {
            // Tries the preferred network first, then the other, as ShowRewarded does.
            bool show = ShowAdmob ? ShowAdmobInterstitial() : ShowUnityInterstitial();
            if (show == false)
            {
                show = !ShowAdmob ? ShowAdmobInterstitial() : ShowUnityInterstitial();
            }

            return show;
        }

        public void ShowRewarded(Action done, Action close)
        {
            Debug.Log("---ShowRewarded");
            _statusLog = "ShowRewardedAd";
            _rewardedCallback = done;
            _rewardClosedCallback = close;

            // Tries the preferred network first: AdMob when ShowAdmob is true, otherwise Unity
            // Ads.
            bool show = ShowAdmob ? ShowAdmobRewardVideo() : ShowUnityRewarded();

            //备用
            if (show == false)
            {
                // Fallback: tries the network that was not tried above.
                show = !ShowAdmob ? ShowAdmobRewardVideo() : ShowUnityRewarded();
            }

            // When an ad is shown, both callbacks stay stored for that network's result handler.
            if (show)
            {
                return;
            }

            // If nothing was shown, the caller still gets its close callback once, so UI that
            // waits on the ad can move on.
            if (_rewardClosedCallback != null)
            {
                _rewardClosedCallback();
                _rewardClosedCallback = null;
            }
        }

        /// <summary>
        /// Calls Initialize only on platforms where Advertisement.isSupported is true; otherwise it
        /// only logs.
        /// </summary>
        private void InitUnityAds()
        {
            // Initialize the Ads service:
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize(UnityGameId);
            }
            else
            {
                Debug.Log("Advertisement.isNotSupported");
            }

            _statusLog = "waitInitUnityAds";
        }

        private bool ShowUnityInterstitial()
        {
            if (Advertisement.IsReady() == false)
            {
                return false;
            }

            Advertisement.Show();
            return true;
        }

        private bool ShowUnityRewarded()
        {
            if (Advertisement.IsReady(RewardedPlacementId) == false)
            {
                return false;
            }

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleRewardedShowResult;
            Advertisement.Show(RewardedPlacementId, options);
            return true;
        }


        /// <summary>
        /// Only a Finished show grants the reward. Skipped and Failed shows run the close callback
        /// instead. A Finished show leaves the close callback stored.
        /// </summary>
        private void HandleRewardedShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    if (_rewardedCallback != null)
                    {
                        _rewardedCallback();
                    }

                    _rewardedCallback = null;
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    if (_rewardClosedCallback != null)
                    {
                        _rewardClosedCallback();
                    }

                    _rewardClosedCallback = null;
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    if (_rewardClosedCallback != null)
                    {
                        _rewardClosedCallback();
                    }

                    _rewardClosedCallback = null;
                    break;
            }

            _statusLog = "HandleRewardedShowResult";
        }


        private void InitAdmob()
        {
            if (ShowAdmob == false)
            {
                return;
            }

            // Handlers are attached before initSDK and the first loads. One interstitial and one
            // rewarded video are then preloaded so they can be ready at first request.
            _admob = Admob.Instance();
            _admob.interstitialEventHandler += OnInterstitialEvent;
            _admob.rewardedVideoEventHandler += OnRewardedVideoEvent;
            AdProperties adSmartBannerProperties = new AdProperties();

            _admob.initSDK(AdmobAppId, adSmartBannerProperties);
            _admob.loadInterstitial(AdmobInterstitialId);

            _admob.loadRewardedVideo(AdmobRewardId);
        }

        private bool ShowAdmobInterstitial()
        {
            if (_admob == null || _admob.isInterstitialReady() == false)
            {
                return false;
            }

            _admob.showInterstitial();
            return true;
        }

        private bool ShowAdmobRewardVideo()
        {
            // OnRewardedVideoEvent gets the result.
            if (_admob == null || _admob.isRewardedVideoReady() == false)
            {
                return false;
            }

            _admob.showRewardedVideo();
            return true;
        }

        private void OnInterstitialEvent(string eventName, string msg)
        {
            Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
            // An interstitial is used once, so a new one is loaded as soon as the last one closes.
            if (eventName == AdmobEvent.onAdClosed)
            {
                _admob.loadInterstitial(AdmobInterstitialId);
            }
        }

        private void OnRewardedVideoEvent(string eventName, string msg)
        {
            Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
            // onRewarded grants the reward; onAdClosed runs the close callback and loads the next
            // rewarded video so it is ready for the following request.
            if (eventName == AdmobEvent.onRewarded)
            {
                Debug.Log(string.Format("播放完{0}", msg));
                if (_rewardedCallback != null)
                {
                    _rewardedCallback();
                }

                _rewardedCallback = null;
            }
            else if (eventName == AdmobEvent.onAdClosed)
            {
                Debug.Log("关闭执行");
                if (_rewardClosedCallback != null)
                {
                    _rewardClosedCallback();
                }

                _rewardClosedCallback = null;
                //load next reward video
                _admob.loadRewardedVideo(AdmobRewardId);
            }
        }

        /// <summary>
        /// 50 is only the starting capacity; HandleLog limits the length itself.
        /// </summary>
        private readonly Queue _logQueue = new Queue(50);
        private string _logInfo;

        /// <summary>
        /// Matches Application.LogCallback. Entries are dropped until at most 20 remain before each
        /// call adds its own, so the queue holds at most 22: an exception adds two entries, message
        /// and stack trace.
        /// </summary>
        public void HandleLog(string logString, string stackTrace, LogType type)
        {
            while (_logQueue.Count > 20)
            {
                _logQueue.Dequeue();
            }

            _logInfo = logString;
            string newString = "\n [" + type + "] : " + _logInfo;
            _logQueue.Enqueue(newString);
            if (type == LogType.Exception)
            {
                newString = "\n" + stackTrace;
                _logQueue.Enqueue(newString);
            }

            // Rebuilds the whole text from the queue, oldest entry first.
            _logInfo = string.Empty;
            foreach (string log in _logQueue)
            {
                _logInfo += log;
            }
        }

        public void OnGUI()
        {
            // The overlay appears only after HandleLog has produced text.
            if (string.IsNullOrEmpty(_logInfo) == false)
            {
                Rect labelRect = new Rect(0, 0, Screen.width, Screen.height);
                GUIStyle labelStyle = new GUIStyle();
                // Font size is 3% of screen height, truncated: a 1080-pixel screen gives 32.
                labelStyle.fontSize = (int) (Screen.height * 0.03);
                labelStyle.normal.textColor = new Color(0, 0, 0.5f, 1);
                labelStyle.wordWrap = true;
                GUI.Label(labelRect, _statusLog + "\n" + _logInfo, labelStyle);
            }
        }
    }
}
