// Stand-in for Unity Ads' classic API, written for running the project's code on .NET:
// every ad is "watched" at once and reported as Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad: " + placementId + " watched");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
