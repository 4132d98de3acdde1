// Stand-in for the Unity Ads service: shows nothing and reports a result.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // No ad network here, so there is nothing to set up.
        public static void Initialize(string gameId)
        {
        }

        // The result is Finished unless env var UNITY_ADS_RESULT names another ShowResult.
        public static void Show(string placementId, ShowOptions options)
        {
            if (!Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_ADS_RESULT"), true, out ShowResult result))
            {
                result = ShowResult.Finished;
            }

            Debug.Log(string.Format("Advertisement: '{0}' shown as nothing, result {1}", placementId, result));
            options?.resultCallback?.Invoke(result);
        }
    }
}
