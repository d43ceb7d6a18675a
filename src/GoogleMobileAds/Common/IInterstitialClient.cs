/*
 * Platform interstitial contract: CreateInterstitialAd sets up one ad unit, LoadAd fills it,
 * IsLoaded reports readiness, ShowInterstitial and DestroyInterstitial act on it, and five events
 * report its lifecycle.
 */
using System;
using GoogleMobileAds.Common;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IInterstitialClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);
        bool IsLoaded();
        void ShowInterstitial();
        void DestroyInterstitial();
    }
}
