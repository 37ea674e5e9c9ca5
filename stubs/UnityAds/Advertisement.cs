// Stand-in for Unity Ads (UnityEngine.Advertisements). No ad network is reached: after Initialize
// placements are ready, and Show reports the ad watched to the end.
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
        static bool bInitialized;
        public static void Initialize(string gameId) { bInitialized = true; }
        public static bool IsReady(string placementId) { return bInitialized; }
        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
