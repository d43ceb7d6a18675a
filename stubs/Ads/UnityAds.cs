// Stand-in for Unity's ad SDK (UnityEngine.Advertisements): there is no ad network here. The ads
// are ready once initialised; a shown ad prints one line and reports its result at once, Finished
// unless a test sets Advertisement.TestResult, or makes the network not ready with
// Advertisement.TestReady; nothing else sets them.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool TestReady = true;
        public static ShowResult TestResult = ShowResult.Finished;
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady() { return initialized && TestReady; }
        public static bool IsReady(string placementId) { return IsReady(); }

        public static void Show() { Show(null, null); }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Unity Ads] " + (placementId ?? "video") + " shown");
            options?.resultCallback?.Invoke(TestResult);
        }
    }
}
