/*
 * Checks AdsManager against the ad networks by switching their test flags
 * (AdRequest.TestLoadFails, Advertisement.TestReady, HeyzapAds.TestAvailable,
 * RewardBasedVideoAd.TestRewarded) and comparing the text Play.Output returns for each call with
 * the log lines expected. Each test starts from Play.Menu, then advances game time with Play.Do
 * wait commands, because interstitials are spaced at least 120 s apart. The flags and AdsManager
 * state are static and outlive a test, so a test that changes them sets back the ones later calls
 * depend on.
 */
using System.Collections.Generic;
using System.Reflection;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine.Advertisements;
using Xunit;
using Type = AdsManager.AdTypeToShow;

public class AdsTests
{
    /// <summary>ShowAd once the 120 s since the last ad (and since the menu's own ad call) have passed.</summary>
    static string Ad(Type type)
    {
        return Play.Do("wait 125") + Play.Output(() => AdsManager.ShowAd(type));
    }

    static List<string> Rewarded(bool unity)
    {
        var results = new List<string>();
        if (unity) AdsManager.ShowAdUnityRewardedVideo(() => results.Add("completed"), () => results.Add("failed"), () => results.Add("skipped"));
        else AdsManager.ShowAdRewardedVideo(() => results.Add("completed"), () => results.Add("failed"), () => results.Add("skipped"));
        return results;
    }

    [Fact]
    public void AdsKeepTheirSpacingAndTheBannerNativeAdVideosAndStorePagesWork()
    {
        Play.Menu();
        Assert.Contains("[AdMob] interstitial shown", Ad(Type.ADMOB_INST));
        // Spacing worked through: the ad just shown sets the clock, so after 110 s (110 < 120)
        // nothing is shown, and 10.1 s more makes 120.1 s, which lets the next call through.
        Assert.Equal("", Play.Do("wait 110") + Play.Output(() => AdsManager.ShowAd(Type.ADMOB_INST)));
        Assert.Contains("[AdMob] interstitial shown", Play.Do("wait 10.1") + Play.Output(() => AdsManager.ShowAd(Type.ADMOB_INST)));
        Assert.Contains("[AdMob] banner shown", Play.Output(AdsManager.ShowAdmobBannerAd));
        Assert.Contains("[AdMob] banner hidden", Play.Output(AdsManager.HideAdmobBanner));
        var tapped = AdsManager.AdmobBannerView;
        // After the banner is tapped, showing that same view again is expected to print nothing.
        tapped.TestTap();
        Assert.Equal("", Play.Output(tapped.Show));
        AdsManager.RequestNativeExpressAdView();
        Assert.Contains("[AdMob] native ad shown", Play.Output(AdsManager.ShowNativeAd));
        Assert.Contains("[AdMob] native ad hidden", Play.Output(AdsManager.HideNativeAd));
        Assert.True(AdsManager.IsRewardedReady());
        Assert.Equal(new[] { "completed" }, Rewarded(true));
        Assert.Contains("OpenURL market://details?id=com.elrolin.tractor.games.toto.race.desert", Play.Output(AdsManager.ShowRate));
        Assert.Contains("OpenURL market://search?q=pub:", Play.Output(AdsManager.ShowMore));
    }

    [Fact]
    public void EachInterstitialTypeFallsBackInItsOrder()
    {
        Play.Menu();
        // The AdMob interstitial loaded before loads start failing is still expected once; after
        // it, ADMOB_INST falls through to Unity Ads, then, with Unity not ready, to Heyzap video.
        AdRequest.TestLoadFails = true;
        Assert.Contains("[AdMob] interstitial shown", Ad(Type.ADMOB_INST));
        Assert.Contains("[Unity Ads] video shown", Ad(Type.ADMOB_INST));
        Advertisement.TestReady = false;
        Assert.Contains("[Heyzap] video shown", Ad(Type.ADMOB_INST));
        Assert.Contains("[Heyzap] interstitial shown", Ad(Type.UNITY_VIDEO));
        HeyzapAds.TestAvailable = false;
        Advertisement.TestReady = true;
        Assert.Contains("[Unity Ads] video shown", Ad(Type.HEYZAP_INST));
        AdRequest.TestLoadFails = false;
        // Turning loads back on is not expected to give AdMob an interstitial at once: this call
        // still goes to Unity Ads, and only the next one finds an AdMob interstitial.
        Assert.Contains("[Unity Ads] video shown", Ad(Type.ADMOB_INST));
        Assert.Contains("[AdMob] interstitial shown", Ad(Type.HEYZAP_INST));
        Advertisement.TestReady = false;
        Assert.Contains("[AdMob] interstitial shown", Ad(Type.UNITY_VIDEO));
        Advertisement.TestReady = true;
        HeyzapAds.TestAvailable = true;
        Assert.Contains("[Unity Ads] video shown", Ad(Type.UNITY_VIDEO));
        Assert.Contains("[Heyzap] video shown", Ad(Type.HEYZAP_INST));
    }

    [Fact]
    public void RewardedVideosReportCompletedSkippedOrFailed()
    {
        Play.Menu();
        Advertisement.TestReady = false;
        // Null callbacks must be accepted without throwing while Unity Ads is not ready.
        AdsManager.ShowAdRewardedVideo(null, null, null);
        Assert.True(AdsManager.IsRewardedReady());
        Assert.Equal(new[] { "completed" }, Rewarded(false));
        RewardBasedVideoAd.TestRewarded = false;
        Assert.Equal(new[] { "skipped" }, Rewarded(false));
        AdRequest.TestLoadFails = true;
        // With loads failing, the video already loaded still plays once (unrewarded, so skipped);
        // the next call has none and reports failed, and IsRewardedReady turns false.
        Assert.Equal(new[] { "skipped" }, Rewarded(false));
        Assert.Equal(new[] { "failed" }, Rewarded(false));
        Assert.False(AdsManager.IsRewardedReady());
        Assert.Empty(Rewarded(true));

        Advertisement.TestReady = true;
        Advertisement.TestResult = ShowResult.Skipped;
        Assert.Equal(new[] { "skipped" }, Rewarded(true));
        Assert.Equal(new[] { "skipped" }, Rewarded(false));
        Advertisement.TestResult = ShowResult.Failed;
        Assert.Equal(new[] { "failed" }, Rewarded(true));
        AdRequest.TestLoadFails = false;
    }

    [Fact]
    public void RemoveAdStopsEveryAd()
    {
        Play.Menu();
        try
        {
            Assert.Contains("[AdMob] banner hidden", Play.Output(AdsManager.RemoveAd));
            Assert.Equal("", Ad(Type.ADMOB_INST) + Play.Output(AdsManager.ShowAdmobBannerAd));
            Assert.Empty(Rewarded(true));
        }
        finally
        {
            // isEnabled is restored and the banner requested again through reflection, because
            // RemoveAd leaves static state that the other tests would otherwise see.
            AdsManager.isEnabled = true;
            typeof(AdsManager).GetMethod("RequestAdmobBanner", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }
    }
}
