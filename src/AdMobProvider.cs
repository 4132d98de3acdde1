/*
 * Google Mobile Ads provider with a rewarded video for resurrection and an interstitial at level
 * start. The constructor starts the SDK and loads both ads. Show calls return at once and start a
 * coroutine on the parent MonoBehaviour; if the ad is not ready, it requests a reload and polls
 * every 0.33 s of real time until a timeout, then shows the ad or reports Fail. Other results come
 * from SDK callbacks through the base events: a reward reports Success and a closed rewarded video
 * reports Skipped.
 */
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobProvider : AdProviderAbstract
{
    private const string AppId = "YOUR_ADMOB_APP_ID";
    private const string ResurectionUnitId = "YOUR_ADMOB_REWARDED_UNIT_ID";
    private const string LoadLevelUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    private RewardBasedVideoAd _resurectionRewardVideo;
    private InterstitialAd _loadLevelAd;

    /// <summary>
    /// Every request built here registers these device IDs as test devices.
    /// </summary>
    private readonly string[] TestDevices =
    {
        "YOUR_TEST_DEVICE_ID",
        "SIMULATOR"
    };

    public AdMobProvider(MonoBehaviour parent) : base(parent)
    {
        MobileAds.Initialize(AppId);
        InitialResurectionVideo();
        ReloadStartLevelAd();
    }

    void InitialResurectionVideo()
    {
        Debug.Log("admob / resurection: init");

        // Uses the SDK's shared rewarded-video object, and the handlers are attached once here.
        _resurectionRewardVideo = RewardBasedVideoAd.Instance;
        _resurectionRewardVideo.OnAdRewarded += OnResurectionAdRewarded;
        _resurectionRewardVideo.OnAdClosed += OnResurectionAdClosed;
        _resurectionRewardVideo.OnAdFailedToLoad += OnResurectionAdFailed;
        _resurectionRewardVideo.OnAdCompleted += OnResurectionAdCompleted;
        _resurectionRewardVideo.OnAdLoaded += OnResurectionAdLoaded;
        _resurectionRewardVideo.OnAdOpening += OnResurectionAdOpening;
        _resurectionRewardVideo.OnAdStarted += OnResurectionAdStarted;

        ReloadResurectionVideo();
    }

    void ReloadResurectionVideo()
    {
        Debug.Log("admob / resurection: reload");
        var builder = new AdRequest.Builder();
        foreach (var td in TestDevices)
            builder.AddTestDevice(td);

        var adUnitId = ResurectionUnitId;

        _resurectionRewardVideo.LoadAd(builder.Build(), adUnitId);
    }

    void OnResurectionAdStarted(object sender, System.EventArgs e)
    {
        Debug.Log("admob / resurection: started");
    }

    void OnResurectionAdOpening(object sender, System.EventArgs e)
    {
        Debug.Log("admob / resurection: opening");
    }

    void OnResurectionAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("admob / resurection: loaded");
    }

    void OnResurectionAdCompleted(object sender, System.EventArgs e)
    {
        Debug.Log("admob / resurection: completed");
    }

    /// <summary>
    /// A failed load is only logged; a pending show learns of it through its own timeout.
    /// </summary>
    void OnResurectionAdFailed(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("admob / resurection: failed: " + e.Message);
    }

    /// <summary>
    /// Reported on every close, whether or not a reward fired, and then a new video is requested
    /// for the next show.
    /// </summary>
    void OnResurectionAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("admob / resurection: closed");
        OnFinishResurectHandle(RequestResultEnum.Skipped);
        ReloadResurectionVideo();
    }

    void OnResurectionAdRewarded(object sender, Reward e)
    {
        Debug.Log("admob / resurection: success");
        OnFinishResurectHandle(RequestResultEnum.Success);
    }

    /// <summary>
    /// Always returns true; the outcome arrives later through the events.
    /// </summary>
    public override bool ShowResurectionAd()
    {
        Debug.Log("admob / resurection: ShowResurectionAd");
        _parent.StartCoroutine(WaitForCompleteAdRessurect(5f));
        return true;
    }

    /// <summary>
    /// Example: with a 5 s timeout, the loop waits at most 16 times, 16 × 0.33 = 5.28 s. Real-time
    /// waits keep polling while timeScale is 0.
    /// </summary>
    IEnumerator WaitForCompleteAdRessurect(float timeoutSeconds)
    {
        if (!_resurectionRewardVideo.IsLoaded())
        {
            float timeExecuted = 0;
            float checkInterval = 0.33f;
            ReloadResurectionVideo();
            while (!_resurectionRewardVideo.IsLoaded() && timeExecuted < timeoutSeconds)
            {
                timeExecuted += checkInterval;
                yield return new WaitForSecondsRealtime(checkInterval);
            }
        }

        if (_resurectionRewardVideo.IsLoaded())
        {
            Debug.Log("admob / resurection: is loaded");
            _resurectionRewardVideo.Show();
        }
        else
        {
            Debug.Log("admob / resurection: not loaded");
            // Requests another load for the next attempt before reporting Fail.
            ReloadResurectionVideo();
            OnFinishResurectHandle(RequestResultEnum.Fail);
        }
    }
    
    
    /// <summary>
    /// Destroys the previous interstitial, ignoring any error, and builds a new one, so each close
    /// or failed show leaves a fresh ad loading.
    /// </summary>
    void ReloadStartLevelAd()
    {
        Debug.Log("admob / load level: reload");
        try
        {
            if (_loadLevelAd != null)
            {
                Debug.Log("admob / load level: destroy previous");
                _loadLevelAd.Destroy();
            }
        }
        catch
        {
            
        }
        

        var adUnitId = LoadLevelUnitId;
        _loadLevelAd = new InterstitialAd(adUnitId);
        _loadLevelAd.OnAdLoaded += OnLevelLoadAdLoaded;
        _loadLevelAd.OnAdFailedToLoad += OnLevelLoadAdFailed;
        _loadLevelAd.OnAdOpening += OnLevelLoadAdOpening;
        _loadLevelAd.OnAdClosed += OnLevelLoadAdClosed;

        var builder = new AdRequest.Builder();
        foreach (var td in TestDevices)
            builder.AddTestDevice(td);

        var request = builder.Build();
        _loadLevelAd.LoadAd(request);
    }

    void OnLevelLoadAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("admob / load level: closed");
        // Reloads before reporting, so the next level start already has an ad loading.
        ReloadStartLevelAd();
        OnFinishStartLevelHandle(RequestResultEnum.Success);
    }

    void OnLevelLoadAdOpening(object sender, System.EventArgs e)
    {
        Debug.Log("admob / load level: opening");
    }

    void OnLevelLoadAdFailed(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("admob / load level: failed");
        // Unlike the rewarded video, a load failure here is reported as Fail at once.
        OnFinishStartLevelHandle(RequestResultEnum.Fail);
    }

    void OnLevelLoadAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("admob / load level: loaded");
    }

    public override bool ShowIntentitionAd()
    {
        if (_loadLevelAd == null)
        {
            Debug.Log("admob / load level: is empty");
            OnFinishStartLevelHandle(RequestResultEnum.Fail);
            return false;
        }
        else
            _parent.StartCoroutine(WaitForCompleteAdLoadLevel(2f));

        return true;
    }

    /// <summary>
    /// Example: with a 2 s timeout, the loop waits at most 7 times, 7 × 0.33 = 2.31 s of real time.
    /// </summary>
    IEnumerator WaitForCompleteAdLoadLevel(float timeoutSeconds)
    {
        if (!_loadLevelAd.IsLoaded())
        {
            float timeExecuted = 0;
            ReloadStartLevelAd();
            float checkInterval = 0.33f;
            while (!_loadLevelAd.IsLoaded() && timeExecuted < timeoutSeconds)
            {
                timeExecuted += checkInterval;
                yield return new WaitForSecondsRealtime(checkInterval);
            }
        }
        
        if (_loadLevelAd.IsLoaded())
        {
            Debug.Log("admob / load level: " + " is loaded");
            _loadLevelAd.Show();
        }
        else
        {
            Debug.Log("admob / load level: " + " not loaded");
            ReloadStartLevelAd();
            OnFinishStartLevelHandle(RequestResultEnum.Fail);
        }
    }
}
