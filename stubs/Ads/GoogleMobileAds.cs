// Stand-in for the AdMob SDK (GoogleMobileAds.Api): there is no ad network here. A load succeeds at
// once and raises the loaded event to the handlers subscribed by then; a shown ad prints one line
// and raises its opening and closed events, a rewarded video its reward before it closes. A test
// may make loads fail (AdRequest.TestLoadFails) or a rewarded video close unrewarded
// (RewardBasedVideoAd.TestRewarded), or tap a banner (BannerView.TestTap), which leaves the
// application and closes the banner; nothing else sets or calls them.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        public static bool TestLoadFails;

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }

        /// <summary>The network's answer to a load: the loaded or the failed event of the ad. True when loaded.</summary>
        internal static bool Answer(object ad, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            if (TestLoadFails) failed?.Invoke(ad, new AdFailedToLoadEventArgs { Message = "No fill" });
            else loaded?.Invoke(ad, EventArgs.Empty);
            return !TestLoadFails;
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public readonly int Width, Height;

        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { loaded = AdRequest.Answer(this, OnAdLoaded, OnAdFailedToLoad); }
        public void Show() { if (loaded) Console.WriteLine("[AdMob] banner shown"); }
        public void Hide() { if (loaded) Console.WriteLine("[AdMob] banner hidden"); }
        public void Destroy() { loaded = false; }
        public void TestTap() { OnAdLeavingApplication?.Invoke(this, EventArgs.Empty); OnAdClosed?.Invoke(this, EventArgs.Empty); }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = AdRequest.Answer(this, OnAdLoaded, OnAdFailedToLoad); }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public static bool TestRewarded = true;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        bool loaded;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = AdRequest.Answer(this, OnAdLoaded, OnAdFailedToLoad); }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            if (TestRewarded) OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NativeExpressAdView
    {
        public event EventHandler<EventArgs> OnAdLoaded;

        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { AdRequest.Answer(this, OnAdLoaded, null); }
        public void Show() { Console.WriteLine("[AdMob] native ad shown"); }
        public void Hide() { Console.WriteLine("[AdMob] native ad hidden"); }
        public void Destroy() { }
    }
}
