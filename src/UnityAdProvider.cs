/*
 * Unity Ads provider. The constructor starts the SDK, and each show passes a callback that maps
 * Finished, Skipped and Failed to Success, Skipped and Fail on the matching base event.
 * Interstitials are rate-limited: once one is shown, requests within 300 seconds are refused at
 * once with Fail.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdProvider : AdProviderAbstract
{
    private const string AppId = "YOUR_UNITY_ADS_GAME_ID";
    private const int IntentitionIntervalSeconds = 300;

    /// <summary>
    /// MinValue lets the first interstitial through.
    /// </summary>
    private DateTime _skipIntentetionTo = DateTime.MinValue;

    public UnityAdProvider(MonoBehaviour parent) : base(parent)
    {
        Advertisement.Initialize(AppId);
    }

    /// <summary>
    /// If showing throws, this returns false and raises no event.
    /// </summary>
    public override bool ShowResurectionAd()
    {
        try
        {
            var options = new ShowOptions();
            options.resultCallback = ShowResurectionAdCallback;
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
            return false;
        }
    }

    private void ShowResurectionAdCallback(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                OnFinishResurectHandle(RequestResultEnum.Success);
                break;

            case ShowResult.Skipped:
                OnFinishResurectHandle(RequestResultEnum.Skipped);
                break;

            case ShowResult.Failed:
                OnFinishResurectHandle(RequestResultEnum.Fail);
                break;
        }
    }

    public override bool ShowIntentitionAd()
    {
        if (_skipIntentetionTo > DateTime.Now)
        {
            Debug.Log("UnityAd / Show intentition / Skip to " + _skipIntentetionTo.ToString());
            OnFinishStartLevelHandle(RequestResultEnum.Fail);
            return false;
        }

        var options = new ShowOptions();
        options.resultCallback = ShowIntentitionAdCallback;
        Advertisement.Show("interstitial", options);
        // Example: a show at time T refuses requests until T + 300 s. The window starts at the
        // show call, not when the ad ends, and applies even if the ad fails.
        _skipIntentetionTo = DateTime.Now.AddSeconds(IntentitionIntervalSeconds);

        return true;
    }

    private void ShowIntentitionAdCallback(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                OnFinishStartLevelHandle(RequestResultEnum.Success);
                break;

            case ShowResult.Skipped:
                OnFinishStartLevelHandle(RequestResultEnum.Skipped);
                break;

            case ShowResult.Failed:
                OnFinishStartLevelHandle(RequestResultEnum.Fail);
                break;
        }
    }
}
