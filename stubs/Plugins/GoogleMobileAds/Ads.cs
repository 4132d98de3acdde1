// Stand-in for Google Mobile Ads: ads that show nothing; loading and showing only raise the ad events.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("MobileAds / initialized: " + appId);
        }
    }

    // Holds nothing: no ad is really requested, so test devices do not matter.
    public sealed class AdRequest
    {
        private AdRequest()
        {
        }

        public sealed class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    // Known to the native-ad interfaces in src; nothing here loads one.
    public sealed class CustomNativeTemplateAd
    {
    }

    public sealed class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd _instance = new RewardBasedVideoAd();

        private bool _loaded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance => _instance;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdCompleted;

        /// <summary>
        /// Unlike the real SDK, which loads over the network and raises its events later, this
        /// raises OnAdLoaded or OnAdFailedToLoad before LoadAd returns, so the handlers run inside
        /// the caller's call.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            _loaded = request != null && !string.IsNullOrEmpty(adUnitId);
            if (_loaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid request" });
            }
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// The whole ad plays out inside Show, with no user watching: opening, started, rewarded
        /// with amount 1, completed and closed, in that order.
        /// </summary>
        public void Show()
        {
            if (!_loaded)
            {
                return;
            }
            _loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class InterstitialAd
    {
        private readonly string _adUnitId;
        private bool _loaded;

        public InterstitialAd(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            _loaded = request != null && !string.IsNullOrEmpty(_adUnitId);
            if (_loaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid request" });
            }
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            if (!_loaded)
            {
                return;
            }
            _loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            _loaded = false;
        }
    }
}
