// Stand-in for the Heyzap SDK: there is no ad network here. After Start, a fetched video reports
// "available" to the display listener; a shown ad prints one line, and a video reports "show" then
// "hide". A test may make the network not ready with HeyzapAds.TestAvailable; nothing else sets it.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static bool TestAvailable = true;
        internal static bool started;

        public static void Start(string publisherId, int options) { started = true; }
    }

    public class HZVideoAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        static bool fetched;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch()
        {
            fetched = HeyzapAds.started && HeyzapAds.TestAvailable;
            if (fetched) listener?.Invoke("available", "");
        }

        public static bool IsAvailable() { return fetched && HeyzapAds.TestAvailable; }

        public static void Show()
        {
            if (!IsAvailable()) return;
            fetched = false;
            Console.WriteLine("[Heyzap] video shown");
            listener?.Invoke("show", "");
            listener?.Invoke("hide", "");
        }
    }

    public class HZInterstitialAd
    {
        public static bool IsAvailable() { return HeyzapAds.started && HeyzapAds.TestAvailable; }

        public static void Show() { if (IsAvailable()) Console.WriteLine("[Heyzap] interstitial shown"); }
    }
}
