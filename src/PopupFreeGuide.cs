/*
 * Popup offering a rewarded ad: the button hooks the reward callback and plays the ad, and
 * completion turns the guide line on for a fixed count, saves it and closes.
 */
using UnityEngine;

public class PopupFreeGuide : PopupBase
{
    protected override void OnShow()
    {
    }

    protected override void OnShowTweenComplete()
    {
    }

    protected override void OnCloseStart()
    {
    }

    protected override void OnCloseTweenComplete()
    {
    }

    void OnRewardAdsComplete()
    {
        GameInfo.isGuideLine = true;
        GameInfo.guideLineActiveCount = CommonDefine.ADS_GUIDE_LINE_REWARD_COUNT;
        GameDataManager.SaveGuideLineCount();
        Close();
    }

    public void OnShowGuideLineAds()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        // The callback is set before the ad plays so that it is in place when the ad completes.
        AdsControlManager.OnRewardShowComplete = OnRewardAdsComplete;
        AdsControlManager.PlayReward();
        GameDataManager.SendLogUserAdsReward(1);
    }
}
