/*
 * Drives the end-of-song screen for a clear or a fail, keeping the coins and score it reports and
 * granting reward-ad bonuses. Show picks the panel; the clear path pays the first-clear coins and
 * clears the stage's first-clear flag, while the fail path marks a new best score and the
 * guide-line state. The reward-ad handler either adds bonus coins or turns the guide line on. The
 * home, try-again and endless buttons each pass resultCoin and resultScore to OnGameComplete
 * before ending, restarting or switching mode.
 */
using UnityEngine;
using UnityEngine.UI;

// Completea and Game over
public class UIInGameResult : MonoBehaviour {

    /// <summary>
    /// Receives (coins, score) when the player leaves; InGameUIManager saves from it.
    /// </summary>
    public System.Action<int, int> OnGameComplete;
    /// <summary>
    /// Receives coins as they are granted here, so the in-game total rises while the screen is
    /// open.
    /// </summary>
    public System.Action<int> OnAddCoin;

    const string RESULT_ANIMATION_MOVESTATE_KEY = "MoveState";
    const string RESULT_ANIMATION_STATE_TRIGGER_KEY = "StateTrigger";

    const int RESULT_MOVE_STATE_BEST_SCORE = 0;
    const int RESULT_MOVE_STATE_FAIL = 1;

    [SerializeField] GameObject goClearUI;
    [SerializeField] GameObject goFailUI;

    [SerializeField] GameObject goBtnBonusScore; // Success and failed
    [SerializeField] GameObject goBtnBonusClear; // Success and failed

    [SerializeField] GameObject goClearBonus;

    [SerializeField] GameObject goActiveGuideLine;
    [SerializeField] GameObject goGuidelineAdsBadge;
    [SerializeField] GameObject goBestScore;
    [SerializeField] GameObject goFirstClear;

    [SerializeField] Button btnGuideLineAds;

    [SerializeField] Text textResultClearScore;
    [SerializeField] Text textResultClearCoin;
    [SerializeField] Text textResultFailScore;
    [SerializeField] Text textResultFailCoin;

    [SerializeField] Text textFirstClear;


    [SerializeField] Animator animatorClearUI;
    [SerializeField] Animator animatorFailUI;

    /// <summary>
    /// Coins shown on screen: the play's coins plus any first-clear and ad bonus added while open.
    /// </summary>
    int resultCoin;
    int resultScore;

    RewardAdsType rewardAdsType;
    InGameResultType inGameResultType;

    //===================================
    // Public Methods
    //===================================

    public void Init()
    {
        resultCoin = 0;
        resultScore = 0;

        // Starts hidden, with both panels and the best-score mark off until Show runs.
        this.gameObject.SetActive(false);

        goClearUI.SetActive(false);
        goFailUI.SetActive(false);
        goBestScore.SetActive(false);
    }

    public void Show(InGameResultType type, int resultScore, int resultCoin, bool isFirstClear)
    {

        this.gameObject.SetActive(true);
        inGameResultType = type;

        // Other result types activate the screen without filling either panel.
        switch (type)
        {
            case InGameResultType.Clear:
                ShowClearUI(resultScore, resultCoin, isFirstClear);
                break;

            case InGameResultType.Fail:
                ShowFailUI(resultScore, resultCoin);
                break;
        }
    }

    public void Hide()
    {

        this.gameObject.SetActive(false);
    }

    void ShowClearUI(int score, int coin, bool isFirstClear)
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_ingame_clear);

        resultCoin = coin;
        resultScore = score;

        animatorClearUI.SetTrigger(RESULT_ANIMATION_STATE_TRIGGER_KEY);

        goClearUI.SetActive(true);
        goFailUI.SetActive(false);

        goBtnBonusClear.SetActive(true);

        textResultClearScore.text = string.Format("{0}", score);
        textResultClearCoin.text = string.Format("{0}", coin);

		goFirstClear.SetActive(isFirstClear);
        textFirstClear.gameObject.SetActive(isFirstClear);

        // First-clear coins go both to resultCoin and through OnAddCoin; a play with 20 coins and
        // a 50-coin first-clear bonus shows 70.
        if (isFirstClear)
        {
            if (OnAddCoin != null)
            {
                OnAddCoin(GameUtil.GetLevelFirstClearCoin(GameInfo.inGameStageData));
            }

            resultCoin += GameUtil.GetLevelFirstClearCoin(GameInfo.inGameStageData);
            textResultClearCoin.text = string.Format("{0}", resultCoin);
            textFirstClear.text = string.Format("{0}", GameUtil.GetLevelFirstClearCoin(GameInfo.inGameStageData));
            // Clearing the flag on the shared stage data keeps a later Show for this stage from
            // paying the bonus again.
            GameInfo.inGameStageData.SetFirstClear(false);
        }

    }

    void ShowFailUI(int score, int coin)
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_ingame_fail);

        resultCoin = coin;
        resultScore = score;

        goClearUI.SetActive(false);
        goFailUI.SetActive(true);

        goBtnBonusScore.SetActive(true);

        goActiveGuideLine.SetActive(false);
        goGuidelineAdsBadge.SetActive(true);

        // Only a strictly higher score counts as a new best; the move state picks the best-score
        // or fail animation.
        if (resultScore > GameInfo.inGameStageData.BestScore)
        {
            goBestScore.SetActive(true);
            animatorFailUI.SetInteger(RESULT_ANIMATION_MOVESTATE_KEY, RESULT_MOVE_STATE_BEST_SCORE);

        }
        else
        {
            goBestScore.SetActive(false);
            animatorFailUI.SetInteger(RESULT_ANIMATION_MOVESTATE_KEY, RESULT_MOVE_STATE_FAIL);
        }

        // With the guide line already on, the ad button is disabled and its badge hidden;
        // otherwise the ad offer stays available.
        if (GameInfo.isGuideLine)
        {
            btnGuideLineAds.enabled = false;
            goActiveGuideLine.SetActive(true);
            goGuidelineAdsBadge.SetActive(false);
        }
        else
        {
            btnGuideLineAds.enabled = true;
            goActiveGuideLine.SetActive(false);
            goGuidelineAdsBadge.SetActive(true);
        }

        animatorFailUI.SetTrigger(RESULT_ANIMATION_STATE_TRIGGER_KEY);

        textResultFailScore.text = string.Format("{0}", score);
        textResultFailCoin.text = string.Format("{0}", coin);

    }

    void ShowResultRewardAds(RewardAdsType type)
    {
        rewardAdsType = type;

        // The callback is set just before the ad and cleared in the handler, and rewardAdsType
        // decides which reward is granted.
        AdsControlManager.OnRewardShowComplete = OnRewardAdsShowComplete;
        AdsControlManager.PlayReward();
    }

    void OnRewardAdsShowComplete()
    {
        AdsControlManager.OnRewardShowComplete = null;

        switch (rewardAdsType)
        {
            case RewardAdsType.ResultBonusCoin:

                // The bonus button for the panel in view is hidden after one reward, so the coin
                // bonus is claimed once per showing.
                resultCoin += CommonDefine.RESULT_COIN_ADS_BONUS;

                if (OnAddCoin != null)
                {
                    OnAddCoin(CommonDefine.RESULT_COIN_ADS_BONUS);
                }

                switch (inGameResultType)
                {
                    case InGameResultType.Clear:
                        textResultClearCoin.text = string.Format("{0}", resultCoin);
                        goBtnBonusClear.SetActive(false);
                        break;

                    case InGameResultType.Fail:
                        textResultFailCoin.text = string.Format("{0}", resultCoin);
                        goBtnBonusScore.SetActive(false);
                        break;

                }

                break;

            case RewardAdsType.ResultGuideLine:

                switch (inGameResultType)
                {
                    // A guide-line reward on the clear screen grants nothing.
                    case InGameResultType.Clear:

                        break;

                    case InGameResultType.Fail:
                        btnGuideLineAds.enabled = false;
                        goActiveGuideLine.SetActive(true);
                        goGuidelineAdsBadge.SetActive(false);
  
                        // Turns the guide line on, sets its active count to the reward count and
                        // saves that count.
                        GameInfo.isGuideLine = true;
                        GameInfo.guideLineActiveCount = CommonDefine.ADS_GUIDE_LINE_REWARD_COUNT;
                        GameDataManager.SaveGuideLineCount();
                        break;
                }


                break;


        }
    }

    //===================================
    // Listeners
    //===================================

    public void OnGotoHomeForClear()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        if (OnGameComplete != null)
        {
            // The callback runs before play ends, so coins and best score are saved first.
            OnGameComplete(resultCoin, resultScore);
        }

        InGamePlayManager.End();


        // Send log
        GameDataManager.SendLogUserInfiniteCount((GameInfo.lobbyLpSelectIndex + 1), false);
    }

    public void OnGotoHomeForFail()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        if (OnGameComplete != null)
        {
            OnGameComplete(resultCoin, resultScore);
        }

        InGamePlayManager.End();

        // Send log
        GameDataManager.SendLogUserTryAgainCount((GameInfo.lobbyLpSelectIndex + 1), false);
    }

    public void OnGotoTryAgain()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        if (OnGameComplete != null)
        {
            OnGameComplete(resultCoin, resultScore);
        }

        InGamePlayManager.Restart();

        // Send log
        GameDataManager.SendLogUserTryAgainCount((GameInfo.lobbyLpSelectIndex + 1), true);

    }

    public void OnGuideLineAds()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        ShowResultRewardAds(RewardAdsType.ResultGuideLine);

        // Send Log
        GameDataManager.SendLogUserAdsReward(4);
    }

    public void OnBonusCoinAds()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        ShowResultRewardAds(RewardAdsType.ResultBonusCoin);

        // Send Log
        GameDataManager.SendLogUserAdsReward(5);
    }

    public void OnInfinityMode()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        if (OnGameComplete != null)
        {
            OnGameComplete(resultCoin, resultScore);
        }

        // Zeroed after payout so a later OnGameComplete does not pay these coins again.
        resultCoin = 0;

        Hide();

        InGamePlayManager.PlayInfinityMode();

        // Send log
        GameDataManager.SendLogUserInfiniteCount((GameInfo.lobbyLpSelectIndex + 1), true);

    }

    public void OnGotoReview()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        // Unlike the other buttons, this one neither calls OnGameComplete nor ends the play.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.stackbird");

    }
}
