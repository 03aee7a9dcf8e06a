// A plain stand-in for the Unity Ads service (namespace UnityEngine.Advertisements): not the service. Every
// placement is ready; showing one prints its name and reports Finished.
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
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId) => Show(placementId, new ShowOptions());

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: " + placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }

        public static class Banner
        {
            public static void Show(string placementId) => Console.WriteLine("banner: " + placementId);
        }
    }
}
