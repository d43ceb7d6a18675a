/*
 * Platform ad-loader contract: LoadAd starts a request whose outcome arrives as a failure event or
 * a custom native template event.
 */
using System;
using GoogleMobileAds.Common;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(AdRequest request);
    }
}
