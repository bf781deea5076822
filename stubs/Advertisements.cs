// Stand-in for the Unity Ads service: no ad network, it prints that an ad was shown, is always
// ready, and reports every ad as watched to the end.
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
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show()
        {
            Console.WriteLine("[ad] Unity ad shown");
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("[ad] Unity ad shown: " + placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
