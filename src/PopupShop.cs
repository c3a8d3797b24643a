/*
 * Coin shop popup offering two in-app coin packs and a rewarded ad on a cooldown. Showing it
 * subscribes to timer ticks and takes over the purchase-complete callback, and close start
 * releases both. A completed purchase adds the pack's coins and switches ads off. A finished ad
 * adds coins and starts the cooldown, whose countdown hides itself at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupShop : PopupBase
{
    [SerializeField]
    GameObject goAdsTimer;

    [SerializeField]
    Text textAdsTimer;

    [SerializeField]
    Text textSmallCoin;

    [SerializeField]
    Text textMediumCoin;

    protected override void OnShow()
    {
        LocalTimeCheckManager.OnTimeTick += OnTimeBonusTick;
        LocalTimeCheckManager.OnLocalTimeComplete += OnTimeBonusComplete;
        // This is a plain assignment, so this popup replaces any other purchase handler while open
        // and clears it at close start.
        InAppPurchaseManager.OnInAppPurchaseProcessComplete = OnInAppPurchaseComplete;
        bool checkTime = LocalTimeCheckManager.CheckTime(TimeCheckType.CoinShopRewardAds);
        // The timer overlay shows while CheckTime reports true, and while visible it blocks the ad
        // button.
        goAdsTimer.SetActive(checkTime);

        MWLog.Log("######### What :: " + LocalTimeCheckManager.CurrentSecond(TimeCheckType.CoinShopRewardAds));
        // These product ids must match the ones passed to BuyProductID and tested in
        // OnInAppPurchaseComplete.
        textSmallCoin.text = InAppPurchaseManager.GetPrice("stackbird_smallcoin", "1.99 USD");
        textMediumCoin.text = InAppPurchaseManager.GetPrice("stackbird_mediumcoin", "3.99 USD");
    }

    protected override void OnShowTweenComplete()
    {
    }

    protected override void OnCloseStart()
    {
        LocalTimeCheckManager.OnTimeTick -= OnTimeBonusTick;
        LocalTimeCheckManager.OnLocalTimeComplete -= OnTimeBonusComplete;
        InAppPurchaseManager.OnInAppPurchaseProcessComplete = null;

    }

    protected override void OnCloseTweenComplete()
    {
    }

    void OnCoinShopRewardComplete()
    {
        AdsControlManager.OnRewardShowComplete = null;
        LobbyUIManager.AddCoin(CommonDefine.ADS_REWARD_IN_COIN_SHOP);
        LocalTimeCheckManager.SetTimer(TimeCheckType.CoinShopRewardAds, CommonDefine.INGAME_REWARD_COIN_SHOP_REPLAY_SECOND);
        goAdsTimer.SetActive(true);
    }

    void OnTimeBonusTick(TimeCheckType type, float time)
    {
        if (type == TimeCheckType.CoinShopRewardAds)
        {
            time = Mathf.Floor(time);
            // Example: 59.9 seconds floors to 59 and reads 0:59.
            string timeText = string.Format("{0}:{1:00}", Mathf.Floor(time / 60), (time % 60));
            textAdsTimer.text = timeText;
            if (time == 0)
            {                
                goAdsTimer.SetActive(false);
            }
        }
    }

    void OnTimeBonusComplete(TimeCheckType type)
    {
        if (type == TimeCheckType.CoinShopRewardAds)
        {
            goAdsTimer.SetActive(false);
        }
    }

    void OnInAppPurchaseComplete(string id)
    {
        MWLog.Log("OnInAppPurchaseComplete Success!!!! :: " + id);
        // The small pack adds 2000 coins and the medium pack 10000; any other id adds none.
        if (id == "stackbird_smallcoin")
        {
            LobbyUIManager.AddCoin(2000);
        }
        else if (id == "stackbird_mediumcoin")
        {
            LobbyUIManager.AddCoin(10000);
        }
        // Every completed purchase, whatever the id, turns ads off, hides the banner and saves
        // that setting.
        GameInfo.isAdsFree = true;
        AdsControlManager.HideBanner();
        GameDataManager.SaveAdsFree();      
    }

    public void OnShowCoinShopReward()
    {        
        if (goAdsTimer.activeSelf)
        {
            return;
        }

        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        AdsControlManager.OnRewardShowComplete = OnCoinShopRewardComplete;
        AdsControlManager.PlayReward();
        // Index 3 marks this ad source; the guide and more-birds popups log 1 and 2.
        GameDataManager.SendLogUserAdsReward(3);
    }

    public void OnBuySmallCoin()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        InAppPurchaseManager.BuyProductID("stackbird_smallcoin");
        // Purchase logs use 1 for the small pack and 2 for the medium one.
        GameDataManager.SendLogUserPurchaseIngame(1);
    }

    public void OnBuyMediumCoin()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        InAppPurchaseManager.BuyProductID("stackbird_mediumcoin");
        GameDataManager.SendLogUserPurchaseIngame(2);
    }
}
