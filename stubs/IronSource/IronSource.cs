// Stand-in for the IronSource ad service: no ads are fetched or shown. After init a rewarded video
// is available and each loadInterstitial makes an interstitial ready; showing one raises the
// service's events in its order, at once. The load results (interstitial ready, video available,
// banner loaded) change the state at once but reach the listeners on the next game frame, from
// the Update of one hidden "~IronSource" object, as the service's messages arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    private static readonly IronSource agent = new IronSource();

    private bool initialized;
    private bool interstitialReady;
    private bool bannerShown;

    private IronSource()
    {
    }

    public static IronSource Agent
    {
        get { return agent; }
    }

    public void reportAppStarted()
    {
    }

    /// <summary>
    /// The id is dropped in this stub; the real SDK sets it as the app's user id.
    /// </summary>
    public void setUserId(string userId)
    {
    }

    /// <summary>
    /// Does nothing in this stub; the real SDK writes an integration report to the device log.
    /// </summary>
    public void validateIntegration()
    {
    }

    public void init(string appKey)
    {
        Debug.Log("IronSource.init :: " + appKey);
        initialized = true;
        IronSourceMessages.Post(() => IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(true));
    }

    public void loadInterstitial()
    {
        if (!initialized)
        {
            IronSourceMessages.Post(() => IronSourceEvents.RaiseInterstitialAdLoadFailed(new IronSourceError(508, "init has not been called")));
            return;
        }
        interstitialReady = true;
        IronSourceMessages.Post(IronSourceEvents.RaiseInterstitialAdReady);
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            Debug.Log("IronSource.showInterstitial :: no interstitial ready");
            return;
        }
        interstitialReady = false;
        Debug.Log("IronSource.showInterstitial");
        // Only the closed event is raised; the real SDK also raises opened and show-succeeded
        // events first, which this stub does not declare.
        IronSourceEvents.RaiseInterstitialAdClosed();
    }

    public bool isRewardedVideoAvailable()
    {
        // True from init on and never used up by a show, whereas the real SDK reports whether a
        // video is actually loaded.
        return initialized;
    }

    public void showRewardedVideo()
    {
        if (!initialized)
        {
            Debug.Log("IronSource.showRewardedVideo :: no rewarded video available");
            IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(509, "no rewarded video available"));
            return;
        }
        Debug.Log("IronSource.showRewardedVideo");
        IronSourceEvents.RaiseRewardedVideoAdOpened();
        IronSourceEvents.RaiseRewardedVideoAdStarted();
        IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement());
        IronSourceEvents.RaiseRewardedVideoAdClosed();
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (!initialized)
        {
            IronSourceMessages.Post(() => IronSourceEvents.RaiseBannerAdLoadFailed(new IronSourceError(508, "init has not been called")));
            return;
        }
        bannerShown = true;
        Debug.Log("IronSource.loadBanner :: " + size + " at " + position);
        IronSourceMessages.Post(IronSourceEvents.RaiseBannerAdLoaded);
    }

    public void hideBanner()
    {
        if (bannerShown)
        {
            bannerShown = false;
            Debug.Log("IronSource.hideBanner");
        }
    }
}

public class IronSourceConfig
{
    private static readonly IronSourceConfig instance = new IronSourceConfig();

    public static IronSourceConfig Instance
    {
        get { return instance; }
    }

    public void setClientSideCallbacks(bool status)
    {
    }
}

public class IronSourceEvents
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    internal static void RaiseRewardedVideoAvailabilityChanged(bool available) { onRewardedVideoAvailabilityChangedEvent?.Invoke(available); }
    internal static void RaiseRewardedVideoAdOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
    internal static void RaiseRewardedVideoAdStarted() { onRewardedVideoAdStartedEvent?.Invoke(); }
    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) { onRewardedVideoAdRewardedEvent?.Invoke(placement); }
    internal static void RaiseRewardedVideoAdClosed() { onRewardedVideoAdClosedEvent?.Invoke(); }
    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error) { onRewardedVideoAdShowFailedEvent?.Invoke(error); }
    internal static void RaiseInterstitialAdReady() { onInterstitialAdReadyEvent?.Invoke(); }
    internal static void RaiseInterstitialAdLoadFailed(IronSourceError error) { onInterstitialAdLoadFailedEvent?.Invoke(error); }
    internal static void RaiseInterstitialAdClosed() { onInterstitialAdClosedEvent?.Invoke(); }
    internal static void RaiseBannerAdLoaded() { onBannerAdLoadedEvent?.Invoke(); }
    internal static void RaiseBannerAdLoadFailed(IronSourceError error) { onBannerAdLoadFailedEvent?.Invoke(error); }
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class IronSourcePlacement
{
}

/// <summary>Delivers the service's posted messages on the next game frame.</summary>
internal class IronSourceMessages : MonoBehaviour
{
    private static readonly List<Action> pending = new List<Action>();
    private static GameObject holder;

    internal static void Post(Action message)
    {
        if (holder == null)
        {
            holder = new GameObject("~IronSource");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            holder.AddComponent<IronSourceMessages>();
        }
        pending.Add(message);
    }

    private void Update()
    {
        if (pending.Count == 0)
        {
            return;
        }
        Action[] messages = pending.ToArray();
        pending.Clear();
        foreach (Action message in messages)
        {
            message();
        }
    }
}
