/*
 * Persistent singleton that wraps a UnityAdProvider and re-raises its reward-video and
 * interstitial completion events. Callers use a fresh AdRequestBuilder: they set a callback, and
 * the show call subscribes the builder to the matching controller event, which the builder leaves
 * after its first result. Without a controller instance the callback receives Fail at once.
 */
using UnityEngine;

public class AdController : MonoBehaviour
{
    public static AdController Instance;
    private AdProviderAbstract _ad;

    /// <summary>
    /// The first instance is kept across scene loads, and any later copy destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            _ad = new UnityAdProvider(this);

            _ad.OnFinishRewardVideo += delegate(RequestResultEnum result)
            {
                if (OnFinishRewardVideo != null)
                    OnFinishRewardVideo(result);
            };

            _ad.OnFinishIntentitionAd += delegate(RequestResultEnum result)
            {
                if (OnFinishIntentitionAd != null)
                    OnFinishIntentitionAd(result);
            };

            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public event System.Action<RequestResultEnum> OnFinishRewardVideo;

    /// <summary>
    /// Each access returns a new builder, so every request keeps its own callback.
    /// </summary>
    public static AdRequestBuilder Builder
    {
        get { return new AdRequestBuilder(); }
    }

    public event System.Action<RequestResultEnum> OnFinishIntentitionAd;

    public class AdRequestBuilder
    {
        private System.Action<RequestResultEnum> _onFinish;

        public AdRequestBuilder SetOnFinish(System.Action<RequestResultEnum> onFinish)
        {
            _onFinish = onFinish;
            return this;
        }

        void OnFinishHandle(RequestResultEnum success)
        {
            if (_onFinish != null)
                _onFinish(success);
        }

        /// <summary>
        /// Detaches after one result; any builder subscribed at the same moment also receives this
        /// result.
        /// </summary>
        void OnFinishRewardVideoInner(RequestResultEnum result)
        {
            OnFinishHandle(result);
            Instance.OnFinishRewardVideo -= OnFinishRewardVideoInner;
        }

        void OnFinishIntentitionAdInner(RequestResultEnum result)
        {
            OnFinishHandle(result);
            Instance.OnFinishIntentitionAd -= OnFinishIntentitionAdInner;
        }

        public bool ShowRewardVideo()
        {
            if (!Instance)
            {
                OnFinishHandle(RequestResultEnum.Fail);
                return false;
            }

            FirebaseControllerDD.Log("ad_controller", "type", "reward");
            // Subscribed before showing, so a result the provider raises during the show call
            // still reaches the callback.
            Instance.OnFinishRewardVideo += OnFinishRewardVideoInner;
            // Returns the provider's answer; the callback can still fire when it is false.
            return Instance._ad.ShowResurectionAd();
        }

        public bool ShowIntentitionAd()
        {
            if (!Instance)
            {
                OnFinishHandle(RequestResultEnum.Fail);
                return false;
            }

            FirebaseControllerDD.Log("ad_controller", "type", "start_level");
            Instance.OnFinishIntentitionAd += OnFinishIntentitionAdInner;
            return Instance._ad.ShowIntentitionAd();
        }
    }
}
