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
        private static string _gameId;

        public static void Initialize(string gameId)
        {
            _gameId = gameId;
        }

        // The result is Finished unless env var UNITY_ADS_RESULT names another ShowResult.
        public static void Show(string placementId, ShowOptions options)
        {
            var result = ShowResult.Finished;
            var setting = Environment.GetEnvironmentVariable("UNITY_ADS_RESULT");
            if (!string.IsNullOrEmpty(setting) && Enum.TryParse(setting, true, out ShowResult parsed))
            {
                result = parsed;
            }

            Debug.Log(string.Format("Advertisement: '{0}' (game {1}) shown as nothing, result {2}", placementId, _gameId, result));
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        internal static void Reset()
        {
            _gameId = null;
        }
    }
}
