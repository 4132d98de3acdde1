/*
 * Base for ad providers: it keeps the MonoBehaviour that runs their coroutines and exposes two
 * completion events, which subclasses raise through the internal handle methods; these do nothing
 * when nobody is subscribed.
 */
using UnityEngine;

public abstract class AdProviderAbstract
{
    internal MonoBehaviour _parent;

    public abstract bool ShowResurectionAd();
    public abstract bool ShowIntentitionAd();


    public AdProviderAbstract(MonoBehaviour parent)
    {
        _parent = parent;
    }

    public event System.Action<RequestResultEnum> OnFinishRewardVideo;

    internal void OnFinishResurectHandle(RequestResultEnum result)
    {
        if (OnFinishRewardVideo != null)
            OnFinishRewardVideo(result);
    }

    internal void OnFinishStartLevelHandle(RequestResultEnum result)
    {
        if (OnFinishIntentitionAd != null)
            OnFinishIntentitionAd(result);
    }

    public event System.Action<RequestResultEnum> OnFinishIntentitionAd;
}
