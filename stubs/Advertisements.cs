// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements). The ad service is not rebuilt: it
// initialises, never has an ad ready, and a Show reports Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string appId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return false;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Unity Ads: no ad to show in zone " + zoneId);
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
        }
    }
}
