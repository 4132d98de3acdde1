// Stand-in for Google Mobile Ads: ads that show nothing; loading and showing only raise the ad events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string AppId { get; private set; }

        public static void Initialize(string appId)
        {
            AppId = appId;
            Debug.Log("MobileAds / initialized: " + appId);
        }
    }

    public sealed class AdRequest
    {
        private AdRequest(List<string> testDevices)
        {
            TestDevices = testDevices.AsReadOnly();
        }

        public IReadOnlyList<string> TestDevices { get; }

        public sealed class Builder
        {
            private readonly List<string> _testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                _testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(_testDevices));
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
        private bool _destroyed;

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
            if (_destroyed)
            {
                return;
            }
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
            return _loaded && !_destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            _loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            _destroyed = true;
            _loaded = false;
        }
    }
}
