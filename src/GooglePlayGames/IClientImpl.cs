#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS) || UNITY_PS4 || UNITY_WSA || UNITY_IOS) && !UNITY_EDITOR

using GooglePlayGames.BasicApi;
using System;
using Stats = Com.Google.Android.Gms.Games.Stats.Stats;

using UnityEngine;

namespace GooglePlayGames
{
#if UNITY_ANDROID
    using Google.Developers;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
#endif

    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
#endif
