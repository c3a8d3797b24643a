/*
 * Popup listing the player's shop birds two per row from pooled objects, counting the birds in
 * use, and offering a time-limited rewarded ad for coins. Rows are built once and kept while the
 * popup is only in standby. The end of the close tween despawns them and clears both lists, so the
 * next show rebuilds them. While open, the popup listens to LocalTimeCheckManager ticks to run a
 * minutes:seconds countdown, and it swaps between the countdown and the ad button as the timer
 * starts and ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupMoreBirds : PopupBase
{
    /// <summary>
    /// Cells sit at x -140 for even indices and at x 140 for odd ones, both at y 30 inside their
    /// row.
    /// </summary>
    const float BIRD_LIST_CELL_FIRST_POS_X = -140;
    const float BIRD_LIST_CELL_SECOND_POS_X = 140;
    const float BIRD_LIST_CELL_POS_Y = 30;

    [SerializeField]
    Text textUseBird;

    [SerializeField]
    RectTransform trScrollView;

    [SerializeField]
    GameObject goTimeBonusAds;

    [SerializeField]
    GameObject goTimeCount;

    [SerializeField]
    GameObject goTogetherDisable;

    [SerializeField]
    Button btnTogether;

    [SerializeField]
    Text textTimeCount;

    /// <summary>
    /// Spawned rows; a non-empty list is also what marks the list as built.
    /// </summary>
    List<Transform> listSpawnTransform = new List<Transform>();
    /// <summary>
    /// Every spawned cell, each one subscribed to OnChangeBirdData until close.
    /// </summary>
    List<BirdListCell> listBirdCell = new List<BirdListCell>();

    protected override void OnShow()
    {
        ShowShopBirdData();
        // Shown again from under another popup, it is already subscribed; it subscribes once.
        LocalTimeCheckManager.OnTimeTick -= OnTimeBonusTick;
        LocalTimeCheckManager.OnTimeTick += OnTimeBonusTick;
        LocalTimeCheckManager.OnLocalTimeComplete -= OnTimeBonusComplete;
        LocalTimeCheckManager.OnLocalTimeComplete += OnTimeBonusComplete;
        // True shows the countdown; false shows the ad button.
        bool isCount = LocalTimeCheckManager.CheckTime(TimeCheckType.MoreBirdTimeBonus);
        goTimeCount.SetActive(isCount);
        goTimeBonusAds.SetActive(!isCount);        
    }

    protected override void OnShowTweenComplete()
    {
    }

    protected override void OnCloseStart()
    {
        // Unsubscribing at close start stops ticks from updating a popup that is leaving.
        LocalTimeCheckManager.OnTimeTick -= OnTimeBonusTick;
        LocalTimeCheckManager.OnLocalTimeComplete -= OnTimeBonusComplete;
    }

    protected override void OnCloseTweenComplete()
    {
        // Rows are cleared if they carry a BirdListCell and are then despawned; after that, cells
        // are unsubscribed and despawned if the pool still counts them as spawned.
        foreach (Transform tr in listSpawnTransform)
        {
            BirdListCell bird = tr.GetComponent<BirdListCell>();
            if (bird != null)
            {
                bird.Clear();
            }
            if (MWPoolManager.CheckSpawned(tr))
            {
                MWPoolManager.DeSpawn(tr);
            }
        }

        foreach (BirdListCell b in listBirdCell)
        {
            b.OnChangeBirdData -= OnChangeBirdData;
            b.Clear();

            if (MWPoolManager.CheckSpawned(b.transform))
            {
                MWPoolManager.DeSpawn(b.transform);
            }
        }

        listSpawnTransform.Clear();
        listBirdCell.Clear();
    }

    public void OnTimeBonusAds()
    {
        // While the countdown is visible, the ad cannot be replayed.
        if (goTimeCount.activeSelf)
        {
            return;
        }

        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        AdsControlManager.OnRewardShowComplete = OnTimeBonusRewardComplete;
        AdsControlManager.PlayReward();
        GameDataManager.SendLogUserAdsReward(2);
    }

    public void OnAllBirdSelect()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        foreach (BirdListCell bird in listBirdCell)
        {
            // Birds still in Purchase state are skipped; every other one is set to Use.
            if (bird.ShopState != BirdShopState.Purchase)
            {
                bird.SetState(BirdShopState.Use);
            } 
        }        
    }

    void ShowShopBirdData()
    {
        // When the list is already built, as when the popup is shown again from standby, the
        // existing cells and counters stay.
        if (listSpawnTransform.Count > 0)
        {            
            return;
        }

        trScrollView.anchoredPosition = Vector2.zero;

        int selectCount = 0;
        int lineCount = 0;
        
        RectTransform tr = null;
        for (int i = 0; i < GameInfo.listUsrShopBirdData.Count; i++)
        {            
            // An even index opens a new row and the following odd index joins it, so five birds
            // make three rows, the last with one cell.
            if (i % 2 == 0)
            {
                tr = MWPoolManager.Spawn("BirdListLine", trScrollView) as RectTransform;
                tr.localScale = Vector3.one;
                listSpawnTransform.Add(tr);
            }
            
            RectTransform r = MWPoolManager.Spawn("BirdListCell", tr) as RectTransform;
            BirdListCell bird = r.GetComponent<BirdListCell>();
            bird.Init(GameInfo.listUsrShopBirdData[i]);
            bird.OnChangeBirdData += OnChangeBirdData;
            float posX = BIRD_LIST_CELL_FIRST_POS_X;
            if (i % 2 != 0)
            {
                posX = BIRD_LIST_CELL_SECOND_POS_X;                
            }
            r.anchoredPosition = new Vector2(posX, BIRD_LIST_CELL_POS_Y);
            r.localScale = Vector3.one;            
            listBirdCell.Add(bird);
            // selectCount counts birds in Use and is shown as used/total, such as 2/5.
            if (GameInfo.listUsrShopBirdData[i].shopState == BirdShopState.Use)
            {
                selectCount += 1;
            }
            // lineCount counts every bird not in Purchase state; at zero, the together button is
            // disabled.
            if (GameInfo.listUsrShopBirdData[i].shopState != BirdShopState.Purchase)
            {
                lineCount += 1;
            }
        }

        goTogetherDisable.SetActive(lineCount == 0);
        btnTogether.enabled = lineCount != 0;
        textUseBird.text = string.Format("{0}/{1}", selectCount, GameInfo.listUsrShopBirdData.Count);        
    }

    void OnTimeBonusRewardComplete()
    {
        MWLog.Log("OnTimeBonusRewardComplete");
        // The callback is cleared so that this handler does not run again on a later reward.
        AdsControlManager.OnRewardShowComplete = null;
        LobbyUIManager.AddCoin(CommonDefine.ADS_REWARD_TIME_BONUS_IN_MORE_BIRD);
        // Starts the replay timer, whose later ticks drive the popup back to the ad button.
        LocalTimeCheckManager.SetTimer (TimeCheckType.MoreBirdTimeBonus, CommonDefine.INGAME_REWARD_TIME_BONUS_REPLAY_SECOND); 
        goTimeBonusAds.SetActive(false);
        goTimeCount.SetActive(true);
    }

    void OnTimeBonusTick(TimeCheckType type, float time)
    {
        if (type == TimeCheckType.MoreBirdTimeBonus)
        {
            // Example: 125.7 seconds floors to 125 and reads 2:05.
            time = Mathf.Floor(time);
            string timeText = string.Format("{0}:{1:00}", Mathf.Floor(time / 60), (time % 60));
            textTimeCount.text = timeText;
            // At 0 the ad button returns, as it also does in OnTimeBonusComplete.
            if (time == 0)
            {
                goTimeBonusAds.SetActive(true);
                goTimeCount.SetActive(false);
            }
        }
    }

    void OnTimeBonusComplete(TimeCheckType type)
    {        
        if (type == TimeCheckType.MoreBirdTimeBonus)
        {
            goTimeBonusAds.SetActive(true);
            goTimeCount.SetActive(false);
        }
    }

    void OnChangeBirdData(BirdGameData data)
    {
        // Any change re-enables the together button, and the used count is recounted from the
        // cells rather than from stored data.
        goTogetherDisable.SetActive(false);
        btnTogether.enabled = true;        
        textUseBird.text = string.Format("{0}/{1}", GetUserBirdCount(), GameInfo.listUsrShopBirdData.Count);
    }

    int GetUserBirdCount()
    {
        int count = 0;
        foreach (BirdListCell b in listBirdCell)
        {
            if (b.ShopState == BirdShopState.Use)
            {
                count += 1;
            }
        }

        return count;
    }
}
