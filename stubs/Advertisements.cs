// Stand-in for the ad network: it plays no video and reports every rewarded video as watched.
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
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine($"ad: {placementId} (stand-in, watched)");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
