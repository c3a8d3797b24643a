/*
 * Wraps the IronSource ad SDK behind static calls so any script can show rewarded videos,
 * interstitials and a bottom banner. Awake stores the scene's component in a static field, and
 * Init goes through that field, so Init must run after Awake. Init reports app start, sets the
 * user id, initialises the SDK, requests the first interstitial and subscribes the event handlers.
 * Rewarded handlers mute global audio while a video is open, restore it, and forward to the static
 * OnRewardShowComplete and OnRewardClose actions. Closing an interstitial queues a reload one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class AdsControlManager : MonoBehaviour {
    /// <summary>
    /// Invoked from the rewarded handler when the SDK grants the reward. It is null-checked, so
    /// having no subscriber is allowed.
    /// </summary>
    public static System.Action OnRewardShowComplete;
    /// <summary>
    /// Invoked on every rewarded close, separately from the reward action. One video can raise
    /// both, in the order the SDK reports them.
    /// </summary>
    public static System.Action OnRewardClose;

    /// <summary>
    /// Set in Awake. Init reads it, so calling Init before any Awake has run throws
    /// NullReferenceException.
    /// </summary>
    private static AdsControlManager instance;

    private const string ADS_IOS_APP_ID = "YOUR_IOS_APP_KEY";
    private const string ADS_ANDROID_APP_ID = "YOUR_ANDROID_APP_KEY";

    public static void Init()
    {
        instance.InitIronsource();
    }

    /// <summary>
    /// When no video is available this does nothing and raises no callback, so a caller waiting on
    /// OnRewardClose gets no answer.
    /// </summary>
    public static void PlayReward()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
    }

    /// <summary>
    /// Skips silently when nothing is ready. New interstitials are requested only by Init and by
    /// the delayed reload after a close.
    /// </summary>
    public static void PlayInterstitial()
    {
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
    }

    public static void LoadBanner()
    {
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public static void HideBanner()
    {
        IronSource.Agent.hideBanner();
    }

    /// <summary>
    /// The user id and client-side callback setting are applied before init is called. Handlers are
    /// attached after it.
    /// </summary>
    void InitIronsource()
    {
        IronSource.Agent.reportAppStarted();
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
        IronSource.Agent.validateIntegration();
        IronSource.Agent.init(ADS_ANDROID_APP_ID);
        // Requests the first interstitial right away, so PlayInterstitial can find one ready
        // later.
        IronSource.Agent.loadInterstitial();

        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;


        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
    }

    /// <summary>
    /// Waits one second before requesting the next interstitial.
    /// </summary>
    IEnumerator StartReadyInterstitial()
    {
        yield return new WaitForSeconds(1.0f);
        IronSource.Agent.loadInterstitial();
    }

    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        MWLog.Log("RewardedVideoAvailabilityChangedEvent :: " + canShowAd);
    }

    /// <summary>
    /// Mutes all game audio while the video plays. The rewarded and closed handlers set it back to
    /// 1.0.
    /// </summary>
    void RewardedVideoAdOpenedEvent()
    {
        AudioController.SetGlobalVolume(0.0f);
        MWLog.Log("RewardedVideoAdOpenedEvent");
    }
    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        MWLog.Log("RewardedVideoAdRewardedEvent");
        if (OnRewardShowComplete != null)
        {
            OnRewardShowComplete();
        }
        // Volume is restored here and again on close, so either event alone brings the sound back.
        AudioController.SetGlobalVolume(1.0f);
    }
    void RewardedVideoAdClosedEvent()
    {
        MWLog.Log("RewardedVideoAdClosedEvent");
        if (OnRewardClose != null) {
            OnRewardClose();
        }
        AudioController.SetGlobalVolume(1.0f);
    }
    void RewardedVideoAdStartedEvent()
    {
        MWLog.Log("RewardedVideoAdStartedEvent");
    }
    /// <summary>
    /// Only logs. Volume is not restored here and OnRewardClose is not raised.
    /// </summary>
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        MWLog.Log("RewardedVideoAdShowFailedEvent :: " + error);
    }



    void InterstitialAdReadyEvent()
    {
        MWLog.Log("InterstitialAdReadyEvent");
    }
    /// <summary>
    /// Resets global volume to full after logging. No new load is scheduled here, so
    /// PlayInterstitial keeps skipping until a later load succeeds.
    /// </summary>
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        MWLog.Log("InterstitialAdLoadFailedEvent :: " + error);
        AudioController.SetGlobalVolume(1.0f);
    }
    /// <summary>
    /// The reload runs as a coroutine on this component, so it needs this GameObject to stay
    /// active.
    /// </summary>
    void InterstitialAdClosedEvent()
    {
        MWLog.Log("InterstitialAdClosedEvent");
        StartCoroutine(StartReadyInterstitial());
    }



    /// <summary>
    /// The banner handlers only write to the log.
    /// </summary>
    void BannerAdLoadedEvent()
    {
        MWLog.Log("BannerAdLoadedEvent");
    }
    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        MWLog.Log("BannerAdLoadFailedEvent :: " + error);
    }
    void BannerAdClickedEvent()
    {
        MWLog.Log("BannerAdClickedEvent");
    }
    void BannerAdScreenPresentedEvent()
    {
        MWLog.Log("BannerAdScreenPresentedEvent");
    }
    void BannerAdScreenDismissedEvent()
    {
        MWLog.Log("BannerAdScreenDismissedEvent");
    }
    void BannerAdLeftApplicationEvent()
    {
        MWLog.Log("BannerAdLeftApplicationEvent");
    }

    /// <summary>
    /// If several instances wake, the last one to run Awake is the one Init uses.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

}
