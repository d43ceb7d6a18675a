/*
 * Shows banner, interstitial and rewarded video ads through AdMob, Unity Ads and Heyzap, using
 * static methods. Creating the instance through GetInstance runs a one-time setup: it starts Unity
 * Ads and Heyzap, creates and loads the AdMob banner and interstitial, and fetches a Heyzap video.
 * The static show methods assume this setup has run. ShowAd enforces a 120-second gap, then picks
 * a starting network, and each show method falls back through the other networks in its own fixed
 * order. Rewarded requests store the caller's three callbacks in static fields, which AdMob events
 * or the Unity show result later invoke.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine.Advertisements;

public class AdsManager
{
    /// <summary>
    /// Created on the first GetInstance call; all other state is static and shared whether or not
    /// an instance exists.
    /// </summary>
    private static AdsManager instance = null;

    /// <summary>
    /// Selects the network that ShowAd tries first; the chosen method then falls back to the other
    /// networks.
    /// </summary>
    public enum AdTypeToShow
    {
        ADMOB_INST = 0,
        UNITY_VIDEO = 1,
        HEYZAP_INST = 2
    }

    static string ADMOB_ID_BANNER = "YOUR_ADMOB_BANNER_ID";
    static string ADMOB_ID_NATIVE = "YOUR_ADMOB_NATIVE_ID";
    static string ADMOB_ID_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_ID";
    static string ADMOB_ID_REWARDED = " ";

    static AdPosition BannerPosition = AdPosition.Top;


    public static bool showLogMsgs = false;                     // Show console logs - debug
    static string HeyzapPublisherID = "YOUR_HEYZAP_PUBLISHER_ID";           //Publisher ID key for heyzap ADS
    static string appleAPPID = string.Empty;            //Your iOS app id
    static string iosPUBID = string.Empty;         //Your iOS Developer Account developer ID
    static string androidAPPID = "com.elrolin.tractor.games.toto.race.desert";
    static string androidPUBID = " ";
    public static bool isEnabled = true;               //Enables ads of any kind           
    /// <summary>
    /// Set only at the end of a setup that ran with isEnabled true. If ads were disabled at
    /// construction, nothing is set up, and a later constructor call tries again.
    /// </summary>
    static bool isInit = false;                         //Prevent double initialisation
    static bool testMode = false;                        //Shows test ADS 
    /// <summary>
    /// Time.time in seconds of setup or of the last ShowAd call that passed the gap check. For
    /// example, with setup at 5 s, a ShowAd call at 100 s returns (95 &lt; 120), while a call at
    /// 130 s proceeds and stores 130.
    /// </summary>
    static float delayTime = 0;
    public static string UnityRewardedZoneID = "rewardedVideo";

    public AdsManager()
    {
        InitialiseAds();
    }

    public static AdsManager GetInstance()
    {
        if (instance == null)
        {
            instance = new AdsManager();
        }
        return instance;
    }

    /// <summary>
    /// RequestAdmobRewarded runs again on every reload against the same shared
    /// RewardBasedVideoAd.Instance, so this flag stops the handlers from being added more than once
    /// and firing several times per event.
    /// </summary>
    static bool rewardBasedEventHandlersSet = false;
    static float RequestedLastTimeInterstitial = 0;
    /// <summary>
    /// Set by the Rewarded event; the Closed handler reads it to choose between the completed and
    /// skipped callbacks, then clears it.
    /// </summary>
    static bool AdmobRewarded = false;
    /// <summary>
    /// Set when a rewarded request starts an AdMob load with no other video to show; only then does a
    /// failed load report to the caller, and not after a shown ad or a background reload.
    /// </summary>
    static bool AdmobRewardedAwaited = false;

    private static bool isRemoveAdsPurchased()
    {
        return PlayerPrefs.GetInt("REMOVE_ADS_PURCHASED", 0) == 1;
    }

    private void InitialiseAds()
    {
        if (isInit)
        {
            return;
        }
        //Check if we are showing ads 
        if (isEnabled)
        {
            Advertisement.Initialize("YOUR_UNITY_GAME_ID", testMode);
            RequestAdmobBanner();
            RequestAdmobInterstitial();
            // The display listener is registered before the first Fetch, so the fetch outcome
            // reaches it.
            HeyzapAds.Start(HeyzapPublisherID, 0);
            HZVideoAd.SetDisplayListener(listener);
            HZVideoAd.Fetch();
            // Starting the gap at setup means the first ShowAd call succeeds only 120 seconds
            // after the instance is created.
            delayTime = Time.time;
            isInit = true;
        }
    }
    /*
     * Show function
     */
    public static void ShowAd(AdTypeToShow ADType)
    {
        // Returns silently, with no callback, when called within 120 seconds of the stored time.
        if (Time.time - delayTime < 120)
        { return; }
        // The timestamp is refreshed before the enabled check and before any network is queried,
        // so a call that shows nothing still starts a new 120-second wait.
        delayTime = Time.time;
        if (!isEnabled) { return; }
        //Check if we are showing ads 
        if (isEnabled)
        {
            switch (ADType)
            {
                case AdTypeToShow.ADMOB_INST:
                    ShowAdmobInterstitial();
                    break;
                case AdTypeToShow.UNITY_VIDEO:
                    ShowUnityAds();
                    break;
                case AdTypeToShow.HEYZAP_INST:
                    ShowHeyzapInterstitial();
                    break;
            }
        }
    }

    /// <summary>
    /// These hold only the most recent caller's callbacks, since each rewarded request overwrites
    /// all three. Any of them may be null, so every invocation checks first.
    /// </summary>
    static Action _handleReward_Completed;
    static Action _handleReward_Failed;
    static Action _handleReward_Skipped;

    /// <summary>
    /// A loaded AdMob video is shown first. Otherwise a new AdMob load starts and Unity is shown if
    /// it is ready. When neither is ready, nothing plays now; the Loaded handler only logs, so a
    /// successful load is not shown automatically.
    /// </summary>
    public static void ShowAdRewardedVideo(Action OnReward, Action OnFailed, Action OnSkipped)
    {
        if (!isEnabled) { return; }

        _handleReward_Completed = OnReward;
        _handleReward_Failed = OnFailed;
        _handleReward_Skipped = OnSkipped;
        if (AdmobRewardedVideo != null && AdmobRewardedVideo.IsLoaded())
        {
            // Cleared so that a failure of the reload that follows this shown ad does not call
            // OnFailed.
            AdmobRewardedAwaited = false;
            AdmobRewardedVideo.Show();
        }
        else
        {
            // If this load fails while Unity isn't ready, the failed handler stored above runs from
            // the AdMob callback.
            AdmobRewardedAwaited = !IsUnityReady(UnityRewardedZoneID);
            RequestAdmobRewarded();
            if (IsUnityReady(UnityRewardedZoneID))
            {
                ShowUnityRewarded();
            }
        }
    }

    /// <summary>
    /// Uses Unity only. When the zone is not ready, no callback runs at all.
    /// </summary>
    public static void ShowAdUnityRewardedVideo(Action OnReward, Action OnFailed, Action OnSkipped)
    {
        if (!isEnabled) { return; }
        _handleReward_Completed = OnReward;
        _handleReward_Failed = OnFailed;
        _handleReward_Skipped = OnSkipped;
        if (IsUnityReady(UnityRewardedZoneID))
        {
            ShowUnityRewarded();
        }
    }

    /// <summary>
    /// Marks the simulator and one listed device as test devices. Only the banner and interstitial
    /// use this; the rewarded and native loads build plain requests.
    /// </summary>
    private static AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();
    }
    public static BannerView AdmobBannerView;
    public static InterstitialAd AdmobInterstitial;
    public static RewardBasedVideoAd AdmobRewardedVideo;
    public static NativeExpressAdView nativeExpressAd;
    private static void RequestAdmobBanner()
    {
        // The previous view is destroyed before the field points to the new one, since nothing
        // refers to the old view afterwards.
        if (AdmobBannerView != null) { AdmobBannerView.Destroy(); }
        AdmobBannerView = new BannerView(ADMOB_ID_BANNER, AdSize.Banner, BannerPosition);
        AdmobBannerView.OnAdLoaded += HandleAdmobBannerLoaded;
        AdmobBannerView.OnAdFailedToLoad += HandleAdmobBannerLoadFailed;
        AdmobBannerView.OnAdOpening += HandleAdmobBannerOpened;
        AdmobBannerView.OnAdClosed += HandleAdmobBannerClosed;
        AdmobBannerView.OnAdLeavingApplication += HandleAdmobBannerLeftApplication;
        // All five handlers are attached before LoadAd, so the load result reaches them.
        AdmobBannerView.LoadAd(CreateAdRequest());
    }
    private static void RequestAdmobInterstitial()
    {
        // Same replace-then-load pattern as the banner; HandleAdmobInterstitialClosed calls this
        // after every close.
        if (AdmobInterstitial != null) { AdmobInterstitial.Destroy(); }
        AdmobInterstitial = new InterstitialAd(ADMOB_ID_INTERSTITIAL);
        AdmobInterstitial.OnAdLoaded += HandleAdmobInterstitialLoaded;
        AdmobInterstitial.OnAdFailedToLoad += HandleAdmobInterstitialFailedToLoad;
        AdmobInterstitial.OnAdOpening += HandleAdmobInterstitialOpened;
        AdmobInterstitial.OnAdClosed += HandleAdmobInterstitialClosed;
        AdmobInterstitial.OnAdLeavingApplication += HandleAdmobInterstitialLeftApplication;
        AdmobInterstitial.LoadAd(CreateAdRequest());
    }

    private static void RequestAdmobRewarded()
    {
        // The SDK keeps one shared rewarded object, so repeated calls reload that same object
        // rather than creating new ones.
        AdmobRewardedVideo = RewardBasedVideoAd.Instance;
        var request = new AdRequest.Builder().Build();
        AdmobRewardedVideo.LoadAd(request, ADMOB_ID_REWARDED);

        if (!rewardBasedEventHandlersSet)
        {
            AdmobRewardedVideo.OnAdLoaded += Handle_AdmobRewardedVideo_Loaded;
            AdmobRewardedVideo.OnAdFailedToLoad += Handle_AdmobRewardedVideo_FailedToLoad;
            AdmobRewardedVideo.OnAdOpening += Handle_AdmobRewardedVideo_Opened;
            AdmobRewardedVideo.OnAdStarted += Handle_AdmobRewardedVideo_Started;
            AdmobRewardedVideo.OnAdRewarded += Handle_AdmobRewardedVideo_Rewarded;
            AdmobRewardedVideo.OnAdClosed += Handle_AdmobRewardedVideo_Closed;
            AdmobRewardedVideo.OnAdLeavingApplication += Handle_AdmobRewardedVideo_LeftApplication;
            rewardBasedEventHandlersSet = true;
        }
    }
    public static void ShowAdmobBannerAd()
    {
        if (!isEnabled) { return; }
        // Requires setup to have run; the banner view exists only after InitialiseAds.
        AdmobBannerView.Show();
    }

    public static void HideAdmobBanner()
    {
        if (!isEnabled) { return; }
        AdmobBannerView.Hide();
    }

    private static void ShowAdmobInterstitial()
    {
        // Fallback order: AdMob interstitial, then Unity's default placement, then a Heyzap video.
        if (AdmobInterstitial.IsLoaded())
        {
            AdmobInterstitial.Show();
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
        // Requests a new AdMob interstitial whenever none is loaded after the chain, whichever
        // network showed.
        if (!AdmobInterstitial.IsLoaded())
        {
            RequestAdmobInterstitial();
        }
    }

    public static void ShowNativeAd()
    {
        // The native view is created only by RequestNativeExpressAdView, not by setup, so that
        // method must have run before showing.
        if (!isInit)
        {
            Debug.LogWarning("ShowBannerAd shoudl be called only after Init function. Call ignored");
        }
        else
        {
            if (isEnabled)
            {
                nativeExpressAd.Show();
            }
        }
    }

    // Hides a native publisher ad.
    public static void HideNativeAd()
    {
        if (!isInit)
        {
            Debug.LogWarning("HideBannerAd shoudl be called only after Init function. Call ignored");
        }
        else
        {
            if (isEnabled)
            {
                nativeExpressAd.Hide();
            }
        }
    }

    /// <summary>
    /// Builds a new native view hidden. Its loaded handler only logs, so making it visible is left
    /// to ShowNativeAd.
    /// </summary>
    public static void RequestNativeExpressAdView()
    {
        if (nativeExpressAd != null) { nativeExpressAd.Destroy(); }
        nativeExpressAd = new NativeExpressAdView(ADMOB_ID_NATIVE, AdSize.Banner, AdPosition.Top);
        nativeExpressAd.LoadAd(new AdRequest.Builder().Build());
        nativeExpressAd.OnAdLoaded += NativeHandleOnAdLoaded;
        nativeExpressAd.Hide();
    }

    public static void NativeHandleOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("Native ad content ready");
    }

    #region Admob Banner events 

    private static void HandleAdmobBannerLoaded(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleAdLoaded event received");
        }
    }

    private static void HandleAdmobBannerLoadFailed(object sender, AdFailedToLoadEventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
        }
    }

    private static void HandleAdmobBannerOpened(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleAdOpened event received");
        }
    }

    private static void HandleAdmobBannerClosed(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleAdClosed event received");
        }
        // Each close replaces the banner view with a new one, with its own handlers and a fresh load.
        RequestAdmobBanner();
    }

    private static void HandleAdmobBannerLeftApplication(object sender, EventArgs args)
    {
        // Leaving the application through the banner also rebuilds it, just as closing does.
        RequestAdmobBanner();
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleAdLeftApplication event received");
        }
    }
    #endregion

    #region Admob Interstitial Callbacks

    private static void HandleAdmobInterstitialLoaded(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleInterstitialLoaded event received");
        }
    }

    private static void HandleAdmobInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
        }
    }

    private static void HandleAdmobInterstitialOpened(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleInterstitialOpened event received");
        }
    }

    private static void HandleAdmobInterstitialClosed(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleInterstitialClosed event received");
        }
        // Reloading on close gives the next ShowAd a fresh AdMob interstitial.
        RequestAdmobInterstitial();
    }

    private static void HandleAdmobInterstitialLeftApplication(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("HandleInterstitialLeftApplication event received");
        }
    }
    #endregion

    #region Admob Video Callbacks.

    private static void Handle_AdmobRewardedVideo_Rewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        // Marks the reward for the Closed handler. The reload here is followed by another reload
        // in the Closed handler.
        AdmobRewarded = true;
        if (showLogMsgs)
        {
            MonoBehaviour.print("Handle_AdmobRewardedVideo_Rewarded event received");
        }
        RequestAdmobRewarded();
    }

    private static void Handle_AdmobRewardedVideo_Loaded(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("Handle_AdmobRewardedVideo_Loaded event received");
        }
    }

    private static void Handle_AdmobRewardedVideo_FailedToLoad(object sender, EventArgs args)
    {
        // A failed load that a caller waits on reports failure to the caller that last registered
        // callbacks.
        if (AdmobRewardedAwaited && !object.ReferenceEquals(_handleReward_Failed, null))
        {
            _handleReward_Failed();
        }
        if (showLogMsgs)
        {
            MonoBehaviour.print("Handle_AdmobRewardedVideo_FailedToLoad event received");
        }
    }

    private static void Handle_AdmobRewardedVideo_Opened(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("Handle_AdmobRewardedVideo_Opened event received");
        }
    }

    private static void Handle_AdmobRewardedVideo_Started(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("Handle_AdmobRewardedVideo_Started event received");
        }
    }

    private static void Handle_AdmobRewardedVideo_Closed(object sender, EventArgs args)
    {
        // A close without a prior Rewarded event counts as skipped, not failed.
        if (AdmobRewarded)
        {
            if (!object.ReferenceEquals(_handleReward_Completed, null))
            {
                _handleReward_Completed();
            }
        }
        else
        {
            if (!object.ReferenceEquals(_handleReward_Skipped, null))
            {
                _handleReward_Skipped();
            }
        }

        if (showLogMsgs)
        {
            MonoBehaviour.print("Handle_AdmobRewardedVideo_Closed event received AdmobRewarded = "+ AdmobRewarded);
        }
        // Cleared before reloading, so the next ad starts out unrewarded.
        AdmobRewarded = false;
        RequestAdmobRewarded();
    }

    private static void Handle_AdmobRewardedVideo_LeftApplication(object sender, EventArgs args)
    {
        if (showLogMsgs)
        {
            MonoBehaviour.print("Handle_AdmobRewardedVideo_LeftApplication event received");
        }
    }
    #endregion

    private static void ShowUnityAds()
    {
        // Fallback order: Unity's default placement, then AdMob interstitial, then a Heyzap
        // interstitial (not a Heyzap video). No reload follows here.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (AdmobInterstitial.IsLoaded())
        {
            AdmobInterstitial.Show();
        }
        else if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
    }

    public static bool IsUnityReady(string zoneID)
    {
        return Advertisement.IsReady(zoneID);
    }

    public static bool IsRewardedReady()
    {
        // Checks the same two sources, in the same order, that ShowAdRewardedVideo tries.
        bool check = false;
        if (AdmobRewardedVideo != null && AdmobRewardedVideo.IsLoaded())
        {
            check = true;
        }
        else if(Advertisement.IsReady(UnityRewardedZoneID))
        {
            check = true;
        }
        return check;
    }

    private static void ShowUnityRewarded()
    {
        // An empty zone id is replaced by null in the field itself, so every later call passes
        // null to Advertisement.
        if (string.IsNullOrEmpty(UnityRewardedZoneID))
        {
            UnityRewardedZoneID = null;
        }
        ShowOptions showOptions = new ShowOptions();
        if (Advertisement.IsReady(UnityRewardedZoneID))
        {
            showOptions.resultCallback = ShowUnityRewardedResult;
            Advertisement.Show(UnityRewardedZoneID, showOptions);
        }
        else
        {
            // A zone that isn't ready goes through the same result path as Failed, so OnFailed
            // runs at once within the caller's call.
            ShowUnityRewardedResult(ShowResult.Failed);
        }
    }

    private static void ShowUnityRewardedResult(ShowResult result)
    {
        // Maps each Unity show result onto the matching stored callback.
        switch (result)
        {
            case ShowResult.Finished:
                if (showLogMsgs)
                {
                    UnityEngine.Debug.Log("The ad was successfully shown.");
                }
                if (!object.ReferenceEquals(_handleReward_Completed, null))
                {
                    _handleReward_Completed();
                }
                break;
            case ShowResult.Skipped:
                if (showLogMsgs)
                {
                    UnityEngine.Debug.LogWarning("The ad was skipped before reaching the end.");
                }
                if (!object.ReferenceEquals(_handleReward_Skipped, null))
                {
                    _handleReward_Skipped();
                }
                break;
            case ShowResult.Failed:
                if (showLogMsgs)
                {
                    UnityEngine.Debug.Log("The ad failed to be shown.");
                }
                if (!object.ReferenceEquals(_handleReward_Failed, null))
                {
                    _handleReward_Failed();
                }
                break;
        }
    }

    private static void ShowHeyzapInterstitial()
    {
        // Fallback order: Heyzap video, then Heyzap interstitial, then AdMob interstitial, then
        // Unity's default placement.
        if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
        else if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
        else if (AdmobInterstitial.IsLoaded())
        {
            AdmobInterstitial.Show();
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    /// <summary>
    /// Fetches a new Heyzap video after it hides, fails to show or fails to fetch, so one is ready
    /// for the next show. The other states only log or do nothing.
    /// </summary>
    static HZVideoAd.AdDisplayListener listener = (string adState, string adTag) =>
    {
        if (adState.Equals("show"))
        {
            Debug.Log("HZVideoAd.AdDisplayListener(show) " + adState);
        }
        if (adState.Equals("hide"))
        {
            Debug.Log("HZVideoAd.AdDisplayListener(hide) " + adState);
            HZVideoAd.Fetch();
        }
        if (adState.Equals("failed"))
        {
            Debug.Log("HZVideoAd.AdDisplayListener(failed) " + adState);
            HZVideoAd.Fetch();
        }
        if (adState.Equals("available"))
        {
            Debug.Log("HZVideoAd.AdDisplayListener(available) " + adState);
        }
        if (adState.Equals("fetch_failed"))
        {
            Debug.Log("HZVideoAd.AdDisplayListener(fetch_failed) " + adState + adTag);
            HZVideoAd.Fetch();
        }
        if (adState.Equals("audio_starting"))
        {
        }
        if (adState.Equals("audio_finished"))
        {
        }
    };

    /*
     * Destroy all ads 
     */
    public static void RemoveAd()
    {
        // Turning isEnabled off makes every later show call that checks it return early. Only the
        // banner is destroyed; the other loaded ads are left as they are.
        isEnabled = false;
        AdmobBannerView.Hide();
        AdmobBannerView.Destroy();
    }

    public static void ShowRate()
    {
        // Opens the platform store's details page for the stored Android app id.
        Application.OpenURL("market://details?id=" + androidAPPID);
    }
    public static void ShowMore()
    {
        // Opens a store search for the stored publisher id.
        Application.OpenURL("market://search?q=pub:" + androidPUBID);
    }
}
