// Stand-in for Unity Ads' classic API, written for running the project's code on .NET:
// every ad is "watched" at once and reported as Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // How many ads were shown since the process started.
        public static int ShowCount;

        public static bool IsReady(string placementId = null) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowCount++;
            Console.WriteLine("Ad: " + placementId + " watched");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
