/*
 * Runs the lobby screen. The discs sit on a circle around trListCenter at fixed slot angles; the
 * left and right buttons shift every disc's slot id, tween them along the arc and move
 * lpRotationIndex through GameInfo.listStageData with wraparound. When the disc arriving at slot 0
 * finishes, the song name, level stars, start and purchase buttons and achievement gauge are
 * refreshed. The pin arm then drops, the disc spins and a preview plays. A static instance, set in
 * Start, lets other classes change the coin balance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LobbyUIManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Start; the static coin methods dereference it, so they throw if called before
    /// Start.
    /// </summary>
    private static LobbyUIManager instance;

    private const float PIN_IN_START_DELAY = 0.3f;
    private const float PIN_TWEEN_DURATION = 0.3f;

    private const float PIN_IN_TWEEN_ROTATION_Z = 0f;
    private const float PIN_OUT_TWEEN_ROTATION_Z = 26f;

    [SerializeField] private Button btnLeftLp;
    [SerializeField] private Button btnRightLp;
    [SerializeField] private Button btnGuideLine;

    [SerializeField] private Button btnGameStart;
    [SerializeField] private Button btnPurchaseActive;
    [SerializeField] private Button btnPurchaseMono;
    [SerializeField] private Text textSongActivePrice;
    [SerializeField] private Text textSongMonoPrice;
    [SerializeField] private Text textSongName;
    [SerializeField] private Text textUserCoin;

    [SerializeField] private RectTransform trListCenter;
    [SerializeField] private RectTransform rtTrLpPin;

    #region Level
    [SerializeField] private List<GameObject> listLevelStar = new List<GameObject>();
    #endregion

    [SerializeField] private List<LPInfo> listLpInfo = new List<LPInfo>();
    [SerializeField] private List<Sprite> listLpSprite = new List<Sprite>();

    [SerializeField] private GameObject goNoteEffect;

    [SerializeField] private AchievementGauge achievementGauge;

    [SerializeField] private Image imageSuperDebug;

    private bool isLpRotation = false;

    public int lpRotationIndex = 0;
    /// <summary>
    /// Replaced in Init by the measured distance from the first disc to the centre.
    /// </summary>
    private float lpDistance = 5.34f;

    /// <summary>
    /// Slot angle in degrees per slot id, clockwise from up. Slot 0 at 180 is straight below the
    /// centre, slots 1 and 2 are to the right, and 3 and 4 mirror them on the left. Slot ids index
    /// this array, so there can be at most five discs.
    /// </summary>
    private float[] fArrAngle = { 180f, 131.6f, 83.2f, -83.2f, -131.6f };

    private Coroutine coroutinePinIn;

    private LPInfo currentLp;

    /// <summary>
    /// A negative amount spends coins; no floor is applied here. SetLpData runs afterwards so the
    /// current song's purchase button matches the new balance.
    /// </summary>
    public static void AddCoin(int add)
    {
        GameInfo.userCoin += add;
        LobbyUIManager.RefreshUserCoin();
        instance.SetLpData();
    }

    public static void RefreshUserCoin()
    {
        instance.textUserCoin.text = string.Format("{0}" , GameInfo.userCoin);
        GameDataManager.SaveUserCoin();
    }

    private void Init()
    {
        PopupManager.SetCanvasCamera();
        PopupManager.OnPopupClose = OnPopupCloseEvent;

        MWSoundManager.PlayLobbyBgm();

        textUserCoin.text = string.Format("{0}" , GameInfo.userCoin);

        // Measured before any disc is moved, so the scene placement of the first disc fixes the
        // carousel radius.
        lpDistance = Vector2.Distance(listLpInfo[0].transform.position , trListCenter.position);

        // Restores the song chosen before leaving the lobby.
        lpRotationIndex = GameInfo.lobbyLpSelectIndex;

        btnGuideLine.gameObject.SetActive(!GameInfo.isGuideLine);

        goNoteEffect.SetActive(false);

        for (int i = 0 ; i < listLpInfo.Count ; i++)
        {
            LPInfo lpInfo = listLpInfo[i];

            if (i == 0)
            {
                currentLp = lpInfo;
            }

            lpInfo.SetId(i);
            // Slot 0 at 180° gives sin 0 and cos -1, placing that disc lpDistance directly below
            // the centre.
            lpInfo.transform.position = trListCenter.position + new Vector3(lpDistance * Mathf.Sin(fArrAngle[lpInfo.Id] * Mathf.PI / 180) , lpDistance * Mathf.Cos(fArrAngle[lpInfo.Id] * Mathf.PI / 180) , 0);
        }

        SetLpData();

        SetLpCover();
        RefreshAchievementGauge();

        // Does nothing when the selected stage is locked.
        PinIn();

        if (!MWPlatformService.LoginState)
        {
            MWPlatformService.Init();
        }

        imageSuperDebug.color = GameInfo.isSuperDebug ? Color.red : Color.gray;
    }

    private void RotationLp(LPInfo lp, float toAngle)
    {
        // Converts the disc to the centre's space and measures its clockwise angle from up, in
        // -180..180.
        Vector3 dir = trListCenter.InverseTransformPoint (lp.transform.position);
        float angle = Mathf.Atan2 (dir.x, dir.y) * Mathf.Rad2Deg;

        // Values are moved into 0..360 so the tween takes the short arc. For example, a disc at
        // -131.6 heading to 180 tweens from 228.4 to 180. When the two angles cancel out, as with
        // -83.2 to 83.2, they are kept and the tween crosses 0, passing over the top.
        if ((Mathf.Round(angle) + Mathf.Round(toAngle)) != 0)
        {
            if (angle < 0)
            {
                angle = 360 + angle;
            }

            if (toAngle < 0)
            {
                toAngle = 360 + toAngle;
            }
        }

        LTDescr descr = LeanTween.value(lp.gameObject , angle , toAngle , PIN_TWEEN_DURATION)
            .setEaseOutCubic()
            .setOnUpdate(OnLpTweenUpdate, null)
            .setOnUpdateParam(lp);

        // All tweens share the same duration, so one completion on the disc arriving at slot 0
        // ends the whole rotation.
        if (lp.Id == 0)
        {
            descr.setOnComplete(OnLpTweenComplete)
                .setOnCompleteParam(lp);
        }
    }

    private void OnLpTweenUpdate(float value , object lp)
    {
        Vector3 pos = trListCenter.position + new Vector3(lpDistance * Mathf.Sin(value * Mathf.PI / 180) , lpDistance * Mathf.Cos(value * Mathf.PI / 180) , 0);
        ((LPInfo)lp).transform.position = pos;
    }

    private void OnLpTweenComplete(object obj)
    {
        isLpRotation = false;
        currentLp = obj as LPInfo;

        SetLpData();

        PinIn();

        RefreshAchievementGauge();
    }

    /// <summary>
    /// Does nothing if the index is past the stage list. For a locked stage, the mono button
    /// appears when coins are short and the active one otherwise: price 300 with 300 coins shows
    /// active.
    /// </summary>
    private void SetLpData()
    {
        if (lpRotationIndex < GameInfo.listStageData.Count)
        {
            MWLog.Log("?? :: " + GameInfo.listStageData[lpRotationIndex].LocalizeId);
            textSongName.text = string.Format("{0}" , MWLocalize.GetData(GameInfo.listStageData[lpRotationIndex].LocalizeId));
            SetLevel(GameUtil.GetStageLevel(GameInfo.listStageData[lpRotationIndex]));
            btnGameStart.gameObject.SetActive(!GameInfo.listStageData[lpRotationIndex].StageLock);

            if (GameInfo.listStageData[lpRotationIndex].StageLock)
            {
                if (GameInfo.userCoin < GameInfo.listStageData[lpRotationIndex].Price)
                {
                    btnPurchaseActive.gameObject.SetActive(false);
                    btnPurchaseMono.gameObject.SetActive(true);
                    textSongMonoPrice.text = string.Format("{0}" , GameInfo.listStageData[lpRotationIndex].Price);
                }
                else
                {
                    btnPurchaseActive.gameObject.SetActive(true);
                    btnPurchaseMono.gameObject.SetActive(false);
                    textSongActivePrice.text = string.Format("{0}" , GameInfo.listStageData[lpRotationIndex].Price);
                }
            }
            else
            {
                btnPurchaseActive.gameObject.SetActive(false);
                btnPurchaseMono.gameObject.SetActive(false);
            }
        }
    }

    private void SetLevel(int level)
    {
        for (int i=0 ; i < listLevelStar.Count ; i++)
        {
            // Exactly one star object is shown, the one at index level; a level outside the list
            // shows none.
            listLevelStar[i].SetActive(i == level);
        }
    }

    private void RefreshAchievementGauge()
    {
        StageData stageData = GameInfo.listStageData[lpRotationIndex];

        // Unlocked stages pass AchievementValue as the rate to SetGauge.
        if (stageData.StageLock)
        {
            achievementGauge.Hide();
        }
        else
        {
            achievementGauge.Show();
            achievementGauge.SetGauge(stageData.AchievementValue);
        }
    }

    private void PinOut()
    {
        // Stops a pending drop so the pin cannot land during a rotation that starts inside the 0.3
        // s delay.
        if (coroutinePinIn != null)
        {
            StopCoroutine(coroutinePinIn);
            coroutinePinIn = null;
        }

        // Clears any running pin tween so the lift to 26° is not fought by an unfinished drop.
        LeanTween.cancel(rtTrLpPin.gameObject);
        LeanTween.rotateZ(rtTrLpPin.gameObject, PIN_OUT_TWEEN_ROTATION_Z, PIN_TWEEN_DURATION).setEaseInOutCubic();

        goNoteEffect.SetActive(false);
    }

    private void PinIn()
    {
        if (GameInfo.listStageData[lpRotationIndex].StageLock)
        {
            return;
        }

        coroutinePinIn = StartCoroutine(StartPinIn());
    }

    private IEnumerator StartPinIn()
    {
        yield return new WaitForSeconds(PIN_IN_START_DELAY);

        LeanTween.cancel(rtTrLpPin.gameObject);
        LeanTween.rotateZ(rtTrLpPin.gameObject, PIN_IN_TWEEN_ROTATION_Z, PIN_TWEEN_DURATION)
            .setEaseInOutCubic()
            .setOnComplete(OnLpPinInTweenComplete);

        // Cleared once the tween starts, so a later PinOut relies on LeanTween.cancel rather than
        // StopCoroutine.
        coroutinePinIn = null;
    }

    private void OnLpPinInTweenComplete()
    {
        goNoteEffect.SetActive(true);
        // currentLp is the disc that most recently reached slot 0.
        currentLp.Play();

        NotePlayManager.PlayForPreview(lpRotationIndex);
    }

    /// <summary>
    /// Sets covers only for slot 0 (current song), slot 1 (next) and the last slot (previous),
    /// wrapping at the list ends. With five sprites and index 0, the previous is 4 and the next is
    /// 1. Slots 2 and 3 keep whatever cover they already had.
    /// </summary>
    private void SetLpCover()
    {
        int leftLpIndex = 0;
        if (lpRotationIndex == 0)
        {
            leftLpIndex = listLpSprite.Count - 1;
        }
        else
        {
            leftLpIndex = lpRotationIndex - 1;
        }

        int nextIndex = 0;
        if (lpRotationIndex == listLpSprite.Count - 1)
        {
            nextIndex = 0;
        }
        else
        {
            nextIndex = lpRotationIndex + 1;
        }

        for (int i=0 ; i < listLpInfo.Count ; i++)
        {
            LPInfo lpInfo = listLpInfo[i];

            if (lpInfo.Id == 0)
            {
                lpInfo.SetCover(listLpSprite[lpRotationIndex]);
                lpInfo.SetLock(GameInfo.listStageData[lpRotationIndex].StageLock);
            }

            if (lpInfo.Id == listLpInfo.Count - 1)
            {
                lpInfo.SetCover(listLpSprite[leftLpIndex]);
                lpInfo.SetLock(GameInfo.listStageData[leftLpIndex].StageLock);
            }

            if (lpInfo.Id == 1)
            {
                MWLog.Log("nextIndex :: " + nextIndex);
                lpInfo.SetCover(listLpSprite[nextIndex]);
                lpInfo.SetLock(GameInfo.listStageData[nextIndex].StageLock);
            }
        }
    }

    private void OnPopupCloseEvent(PopupType type)
    {
        // The guide button is re-evaluated only when the FreeGuide popup closes.
        if (type == PopupType.FreeGuide)
        {
            btnGuideLine.gameObject.SetActive(!GameInfo.isGuideLine);
        }
    }

    public void OnRightLpRotation()
    {
        // Presses are ignored until OnLpTweenComplete clears the flag.
        if (isLpRotation)
        {
            return;
        }

        // The preview stops and the pin lifts before the index changes.
        NotePlayManager.Clear();

        PinOut();

        if (lpRotationIndex < GameInfo.listStageData.Count - 1)
        {
            lpRotationIndex++;
        }
        else
        {
            lpRotationIndex = 0;
        }

        // Saved so Init restores this selection the next time the lobby opens.
        GameInfo.lobbyLpSelectIndex = lpRotationIndex;

        isLpRotation = true;

        for (int i=0 ; i < listLpInfo.Count ; i++)
        {
            LPInfo lpInfo = listLpInfo[i];
            lpInfo.Stop();

            // Every slot id drops by one and 0 wraps to the last, so the disc in slot 1 slides
            // into slot 0 and becomes current when its tween ends.
            if (lpInfo.Id <= 0)
            {
                lpInfo.SetId(listLpInfo.Count-1);
            }
            else
            {
                lpInfo.SetId(lpInfo.Id-1);
            }

            RotationLp(lpInfo , fArrAngle[lpInfo.Id]);
        }

        // Covers update immediately, while the text, buttons and gauge wait for the tween to
        // complete.
        SetLpCover();

        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
    }

    /// <summary>
    /// Mirrors OnRightLpRotation: the index decreases with wrap to the last stage, and slot ids
    /// rise with the last wrapping to 0.
    /// </summary>
    public void OnLeftLpRotation()
    {
        if (isLpRotation)
        {
            return;
        }

        NotePlayManager.Clear();

        PinOut();

        if (lpRotationIndex > 0)
        {
            lpRotationIndex--;
        }
        else
        {
            lpRotationIndex = GameInfo.listStageData.Count-1;
        }

        GameInfo.lobbyLpSelectIndex = lpRotationIndex;

        isLpRotation = true;

        for (int i=0 ; i < listLpInfo.Count ; i++)
        {
            LPInfo lpInfo = listLpInfo[i];
            lpInfo.Stop();

            if (lpInfo.Id >= listLpInfo.Count-1)
            {
                lpInfo.SetId(0);
            }
            else
            {
                lpInfo.SetId(lpInfo.Id+1);
            }

            RotationLp(lpInfo , fArrAngle[lpInfo.Id]);
        }

        SetLpCover();

        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
    }

    public void OnClickStageSelect()
    {
        // Pooled objects are released before the scene changes.
        MWPoolManager.DespawnAll();

        GameInfo.inGameStageData = GameInfo.listStageData[lpRotationIndex];
        MWSoundManager.StopLobbyBgm();
        MWSoundManager.Play(MWSoundManager.mw_stack_ingame_start);
        // LoadScene takes effect at the end of the frame, so the play-count call after it still
        // runs.
        SceneManager.LoadScene("InGame");

        GameDataManager.SendLogUserPlayCount(lpRotationIndex);
    }

    public void OnClickMoreBird()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        PopupManager.Show(PopupType.MoreBird);        
    }

    public void OnClickLeaderboard()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        MWPlatformService.ShowLeaderboard();
    }

    public void OnClickCoinShop()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        PopupManager.Show(PopupType.Shop);
    }

    public void OnClickSettings()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        PopupManager.Show(PopupType.Settings);
    }

    public void OnClickGuideAds()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        PopupManager.Show(PopupType.FreeGuide);
    }

    public void OnBuyStage()
    {
        // Changes the balance directly instead of through AddCoin, then saves it with
        // RefreshUserCoin.
        GameInfo.userCoin -= GameInfo.listStageData[lpRotationIndex].Price;

        // The price is set to -1 along with the unlock, and the stage list is saved.
        GameInfo.listStageData[lpRotationIndex].SetPrice(-1);
        GameInfo.listStageData[lpRotationIndex].SetLock(false);

        LobbyUIManager.RefreshUserCoin();

        GameDataManager.SaveStageData();

        currentLp.SetLock(false);

        currentLp.ShowBuyEffect();

        // The buttons are set by hand rather than through SetLpData. PinIn now passes its lock
        // check, so the pin drops on the newly bought song.
        btnGameStart.gameObject.SetActive(true);
        btnPurchaseActive.gameObject.SetActive(false);
        btnPurchaseMono.gameObject.SetActive(false);
        PinIn();
    }

    public void OnCoinLessForStage()
    {
        PopupLessCoin lessCoin = PopupManager.Show(PopupType.Lesscoin) as PopupLessCoin;
        // The popup receives the selected stage's full price.
        lessCoin.SetLessCoinPrice(GameInfo.listStageData[lpRotationIndex].Price);
    }

    public void OnSuperDebug()
    {
        if (GameInfo.isSuperDebug)
        {
            GameInfo.isSuperDebug = false;
            // Gray means off and red means on, the same mapping Init applies at startup.
            imageSuperDebug.color = Color.gray;
        }
        else
        {
            GameInfo.isSuperDebug = true;
            imageSuperDebug.color = Color.red;
        }
    }

	// Use this for initialization
	void Start () 
    {
        // Set before Init so coin updates made during initialisation can reach this object.
        instance = this;

        Init();
	}
}
