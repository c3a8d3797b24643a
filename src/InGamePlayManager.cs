/*
 * Runs a round of bird stacking. Awake stores the single static instance, resets state and starts
 * the intro; ReadyBird then spawns a swinging bird, a tap in Update drops it, and the bird's
 * landing callback counts the stack, spawns the next bird and checks for clear or failure. In Song
 * mode the stage clears after one more landing than the stage's note line count. Clearing starts a
 * bouncing camera and free play that lasts until a tap, while Infinity mode continues until a bird
 * falls or leaves the camera. The static methods all reach through the instance, so they need
 * Awake to have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGamePlayManager : MonoBehaviour
{
    private static InGamePlayManager instance;

    [SerializeField]
    private StackSpawner stackSpawner;

    [SerializeField]
    private InGameUIManager uIManager;

    [SerializeField]
    private InGameGuide guideLine;

    [SerializeField]
    private Transform trInGameCamera;

    [SerializeField]
    private Transform trCheckCameraMove;

    [SerializeField]
    private GameObject goclearParticle;

    [SerializeField]
    private GameObject goTouchTab;

    [SerializeField]
    private Collider2D colliderCheckCameraMove;

    [SerializeField]
    private Collider2D colliderCheckGameOver;

    [SerializeField]
    private SpriteRenderer srDefaultBg;

    [SerializeField]
    private List<Sprite> listStageBg = new List<Sprite>();

    [SerializeField]
    private FinaleHand finaleHand;

    /// <summary>
    /// Number of first landings this round; it is also the stack index given to the next ready
    /// bird.
    /// </summary>
    private int birdStackCount;
    /// <summary>
    /// Landings since the last reset; in Song mode every fifteenth one brings a solid bird.
    /// </summary>
    private int birdSolidCount;
    /// <summary>
    /// Song mode needs this many landings plus one to clear.
    /// </summary>
    private int maxStageStackCount;
    /// <summary>
    /// World y of the last landed bird, used as the base of the guide line's end.
    /// </summary>
    private float guideLineEndPosY;
    private float gameClearCameraPosY;

    private bool isGameOver;
    private bool isPause;
    private bool isClear;
    /// <summary>
    /// True while a spawned bird waits to be tapped; it limits each ready bird to one drop.
    /// </summary>
    private bool isReadyDrop;

    private Coroutine coroutineClear;
    private Coroutine coroutineTouchTab;

    private const int SHOW_SOLID_BIRD_COUNT          = 15;
    private const float CHECK_CAMERA_UP_SPEED        = 0.8f;
    private const float GUIDE_LINE_DEFAULT_HEIGHT    = -3.2f;
    private const float GAME_CLEAR_MOVE_CAMERA_SPEED = 0.05f;
    private const float GAME_TOUCH_TAB_UI_SHOW_DURATION = 5.0f;
    private const string BIRD_SOLID_NAME             = "bird_solidify";

    private DropBase readyDropBase;
    private InGamePlayMode playMode;

    /// <summary>
    /// Taps count only while the round is neither over nor paused.
    /// </summary>
    public static bool TouchState
    {
        get { return !instance.isGameOver && !instance.isPause; }
    }

    /// <summary>
    /// Tweens the camera up to the y of the move-check marker over 0.8 seconds.
    /// </summary>
    public  static  void    MoveUpCamera()
    {
        // Camera
        LeanTween.moveY(instance.trInGameCamera.gameObject, instance.trCheckCameraMove.position.y, CHECK_CAMERA_UP_SPEED).setEaseOutCubic();
    }

    /// <summary>
    /// Resets without the intro delay: the camera returns to zero, pooled objects are despawned and
    /// a bird is readied at once.
    /// </summary>
    public  static  void    Restart()
    {
        LeanTween.moveY(instance.trInGameCamera.gameObject, 0.0f, CHECK_CAMERA_UP_SPEED).setEaseOutCubic();

        MWPoolManager.DespawnAll();
        NotePlayManager.SetFirstTime();
        instance.goclearParticle.SetActive(false);

        instance.Init();
        instance.StartGame(false);
    }

    /// <summary>
    /// Continues play after a stage clear. The camera returns to the height saved in GameClear and
    /// all stacked birds are frozen; after the intro delay, birds spawn again with endless notes.
    /// Resetting birdSolidCount restarts the landing count from zero.
    /// </summary>
    public  static  void    PlayInfinityMode()
    {
        LeanTween.moveY(instance.trInGameCamera.gameObject, instance.gameClearCameraPosY, CHECK_CAMERA_UP_SPEED).setEaseOutCubic();

        MWSoundManager.PlayLobbyBgm();

        instance.birdSolidCount         = 0;

        instance.isClear                = false;
        instance.isGameOver             = false;

        instance.colliderCheckGameOver.enabled = true;

        instance.playMode = InGamePlayMode.Infinity;

        instance.uIManager.StartInfinityMode();
        instance.stackSpawner.FreezeAll();
        instance.goclearParticle.SetActive(false);

        instance.StartCoroutine(instance.StartCheckIntroGameForInfinite());
    }

    public  static  void    End()
    {
        MWPoolManager.DespawnAll();
        NotePlayManager.SetFirstTime();
        GameDataManager.RefreshAllBestScore();
        
        SceneManager.LoadScene("Lobby");
    }

    public  static  void    Clear()
    {
        instance.GameOver();
    }

    /// <summary>
    /// The ready bird's StackId equals birdStackCount and the top landed bird's is one less, so
    /// only these two can end the round from this zone. Example: with 5 landed, ids 4 and 5
    /// qualify.
    /// </summary>
    public  static  void    CheckCameraGameOver(DropBase target)
    {
        if (target.StackId >= instance.birdStackCount - 1)
        {
            instance.GameOver();
        }
    }

    /// <summary>
    /// RemoveReadyBird runs before stackSpawner.Init, so the waiting bird is unhooked from the
    /// landing callback before the spawner despawns its list. The background sprite is picked by
    /// the stage type's integer value.
    /// </summary>
    private void    Init()
    {
        guideLine.Hide();

        birdStackCount          = 0;
        birdSolidCount          = 0;

        isGameOver              = false;
        isClear                 = false;
        isPause                 = false;

        guideLineEndPosY        = GUIDE_LINE_DEFAULT_HEIGHT;

        maxStageStackCount      = GameInfo.inGameStageData.NoteLineCount;

        srDefaultBg.sprite      = listStageBg[(int)GameInfo.inGameStageData.type];

        playMode                = InGamePlayMode.Song;
        colliderCheckGameOver.enabled = true;

        goclearParticle.SetActive(false);
        goTouchTab.SetActive(false);

        RemoveReadyBird();
        stackSpawner.Init();

        CheckTouchTab();

        finaleHand.Hide();

        uIManager.Init();
        uIManager.SetAchievementGauge(0.0f);

        MWSoundManager.PlayLobbyBgm();
    }

    /// <summary>
    /// Awake uses the intro delay; Restart skips it.
    /// </summary>
    private void    StartGame(bool isIntroDelay = true)
    {
        if (isIntroDelay == true)
        {
            StartCoroutine(StartCheckIntroTime());
        }
        else
        {
            ReadyBird();
            NotePlayManager.Play(GameInfo.inGameStageData);
        }
    }

    private IEnumerator StartCheckIntroGameForInfinite()
    {
        yield return new WaitForSeconds(CommonDefine.INGAME_START_INTRO_TIME);

        ReadyBird();
        NotePlayManager.PlayForInfinity();
    }

    private IEnumerator StartCheckIntroTime()
    {
        yield return new WaitForSeconds(CommonDefine.INGAME_START_INTRO_TIME);

        ReadyBird();
        NotePlayManager.Play(GameInfo.inGameStageData);
    }

    /// <summary>
    /// Restarts the hint timer: the tap hint is hidden, and shows again only after five seconds
    /// pass without another restart.
    /// </summary>
    private void    CheckTouchTab()
    {
        HideTouchTab();
        coroutineTouchTab = StartCoroutine(StartCheckTouchTabUI());
    }

    private void    HideTouchTab()
    {
        goTouchTab.SetActive(false);

        if (coroutineTouchTab != null)
        {
            StopCoroutine(coroutineTouchTab);
            coroutineTouchTab = null;
        }
    }

    private IEnumerator StartCheckTouchTabUI()
    {
        yield return new WaitForSeconds(GAME_TOUCH_TAB_UI_SHOW_DURATION);

        goTouchTab.SetActive(true);
    }

    /// <summary>
    /// Guarded so it runs once per round. It disables the game-over zone, removes the waiting bird
    /// and stops the notes before showing a result.
    /// </summary>
    private void    GameOver()
    {
        if (isGameOver == true)
        {
            return;
        }

        isClear     = false;
        isGameOver  = true;

        colliderCheckGameOver.enabled = false;

        RemoveReadyBird();
        HideTouchTab();

        NotePlayManager.Stop();

        finaleHand.Hide();

        MWSoundManager.StopLobbyBgm();

        switch (playMode)
        {
            case InGamePlayMode.Song:
            {
                // Reaching here with enough landings means the round came from the clear state, so
                // the result is Clear.
                if (birdStackCount >= maxStageStackCount + 1)
                {
                    // StageClear
                    goclearParticle.SetActive(false);

                    uIManager.ShowGameResult(InGameResultType.Clear);
                }
                else
                {
                    // StageFail
                    CheckGuideLineCount();

                    uIManager.ShowGameResult(InGameResultType.Fail);
                }

                // Only Song mode rounds count toward an interstitial.
                CheckShowInterstitial();
                break;
            }

            case InGamePlayMode.Infinity:
            {
                CheckGuideLineCount();

                uIManager.ShowGameResult(InGameResultType.Fail);

                break;
            }
        }
    }

    /// <summary>
    /// Each failure takes one charge from the guide line. At zero or below, the count is clamped to
    /// zero and the guide is turned off, and the count is saved either way.
    /// </summary>
    private void    CheckGuideLineCount()
    {
        if (GameInfo.isGuideLine == true)
        {
            GameInfo.guideLineActiveCount--;

            if (GameInfo.guideLineActiveCount <= 0)
            {
                GameInfo.guideLineActiveCount = 0;
                GameInfo.isGuideLine         = false;
            }

            GameDataManager.SaveGuideLineCount();
        }
    }

    /// <summary>
    /// Birds sing, the finale hand shows and notes switch to endless playback. The camera height is
    /// stored for the bounce and for PlayInfinityMode.
    /// </summary>
    private void    GameClear()
    {
        isClear = true;

        gameClearCameraPosY = trInGameCamera.position.y;

        stackSpawner.SongAll();

        RemoveReadyBird();
        HideTouchTab();
        CheckTouchTab();

        finaleHand.Show();

        goclearParticle.SetActive(true);

        MWSoundManager.StopLobbyBgm();

        NotePlayManager.Stop();
        NotePlayManager.PlayForInfinity();

        coroutineClear = StartCoroutine(StartClearMoveCamera());
    }

    /// <summary>
    /// The camera bounces only if it starts above zero. It steps 0.05 per frame down to zero, then
    /// up to the stored clear height and back, until isClear turns false. The camera-move trigger
    /// is disabled so landed birds cannot tween the camera meanwhile.
    /// </summary>
    private IEnumerator StartClearMoveCamera()
    {
        var direction = -1;

        if (isClear == true)
        {
            var currentCameraPosY = trInGameCamera.position;

            if (currentCameraPosY.y > 0.0f)
            {
                colliderCheckCameraMove.enabled = false;

                while (isClear == true)
                {
                    if (trInGameCamera.position.y < 0.0f)
                    {
                        direction = 1;
                    }
                    else if (trInGameCamera.position.y > gameClearCameraPosY)
                    {
                        direction = -1;
                    }

                    trInGameCamera.Translate(Vector3.up * GAME_CLEAR_MOVE_CAMERA_SPEED * direction);
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// The counter rises once per finished Song round. When it reaches the configured show count,
    /// it resets to zero and an interstitial plays, unless ads are turned off.
    /// </summary>
    private void    CheckShowInterstitial()
    {
        GameInfo.inGameShowInterstitialCount++;

        if (GameInfo.inGameShowInterstitialCount >= CommonDefine.ADS_INTERSTITIAL_SHOW_COUNT && GameInfo.isAdsFree == false)
        {
            GameInfo.inGameShowInterstitialCount = 0;

            AdsControlManager.PlayInterstitial();
        }
    }

    /// <summary>
    /// Bird choice example: in Song mode a birdSolidCount of 15 or 30 gives the solid bird, while 0
    /// never does. When birdStackCount equals the note line count, the spawner swaps in the finale
    /// bird.
    /// </summary>
    private void    ReadyBird()
    {
        isReadyDrop = true;

        var birdName = "";

        if (playMode == InGamePlayMode.Song && (birdSolidCount != 0 && birdSolidCount % SHOW_SOLID_BIRD_COUNT == 0))
        {
            birdName = BIRD_SOLID_NAME;
        }
        else
        {
            birdName = GameInfo.listUserInGameBirdData[Random.Range(0, GameInfo.listUserInGameBirdData.Count)].name;
        }

        readyDropBase = stackSpawner.Spawn(birdName, birdStackCount == maxStageStackCount);
        
        readyDropBase.SetMoveSpeed(GameUtil.GetLevelSpeed(birdStackCount, 15.0f));
        readyDropBase.SetDepth(birdStackCount);

        if (birdStackCount == GameInfo.inGameStageData.BestScore)
        {
            readyDropBase.SetBest();
        }

        // Random.Range(0, 100) on ints yields 0 to 99, so a rate of 30 passes for 30 of the 100
        // values.
        if (playMode == InGamePlayMode.Infinity && GameInfo.inGameStageData.CoinBonusRate > Random.Range(0, 100))
        {
            readyDropBase.SetCoinBonus();
        }

        readyDropBase.OnLandingComplete += OnCurrentDropBaseLandingComplete;

        if (GameInfo.isGuideLine == true)
        {
            // The guide ends half a collider height above the last landed bird, or above the
            // default height before any landing.
            guideLine.Show(readyDropBase, guideLineEndPosY + readyDropBase.ColliderSizeY);
        }
    }

    /// <summary>
    /// Unhooks the landing callback before despawning so a pooled bird cannot call back into this
    /// round.
    /// </summary>
    private void    RemoveReadyBird()
    {
        if (readyDropBase != null)
        {
            isReadyDrop = false;

            readyDropBase.OnLandingComplete -= OnCurrentDropBaseLandingComplete;
            stackSpawner.DeSpawn(readyDropBase);
            readyDropBase = null;
        }
    }

    /// <summary>
    /// Works in the landing bird's local space, where Atan2(x, y) measures from its up axis: 0
    /// degrees when straight above, 90 when level to its right.
    /// </summary>
    private float   GetLandingAngle(DropBase drop, DropBase landing)
    {
        var parentLocalPoint = landing.transform.InverseTransformPoint(drop.transform.position);
        var angle = Mathf.Atan2(parentLocalPoint.x, parentLocalPoint.y) * Mathf.Rad2Deg;

        return angle;
    }

    /// <summary>
    /// A null target means a ground landing, which skips the angle check. Counts rise before
    /// ReadyBird so the new bird gets the next stack index. In Song mode, if this landing clears
    /// the stage, GameClear then removes that new bird.
    /// </summary>
    private void    ProcessFirstLanding(DropBase dropBase, Transform target)
    {
        if (target != null && dropBase.SolidState == false)
        {
            var rot = GetLandingAngle(dropBase, target.GetComponent<DropBase>());

            if (rot > -CommonDefine.INGAME_EXCELLENT_DROP_ANGLE && rot < CommonDefine.INGAME_EXCELLENT_DROP_ANGLE)
            {
                var effect = MWPoolManager.Spawn("excellent", null, 1.2f);
                var pos = dropBase.transform.position;
                // ColliderSizeY is already half the height, so this places the effect a quarter of
                // the height plus one unit above the bird.
                pos.y = pos.y + (dropBase.ColliderSizeY / 2.0f + 1.0f);
                effect.transform.position = pos;
            }
        }

        birdStackCount++;
        birdSolidCount++;

        if (colliderCheckCameraMove != null)
        {
            colliderCheckCameraMove.enabled = true;
        }

        guideLineEndPosY = dropBase.transform.position.y;

        ReadyBird();

        if (playMode == InGamePlayMode.Song)
        {
            NotePlayManager.NoteOn();

            // Fires at landings 16, 31, 46 and so on, the first landing of each new group of
            // fifteen.
            if (birdStackCount != 1 && birdStackCount % SHOW_SOLID_BIRD_COUNT == 1)
            {
                NotePlayManager.NextPartStep();

                var partCompletePos = dropBase.transform.position;
                partCompletePos.y = partCompletePos.y + (dropBase.ColliderSizeY / 2.0f + 1.0f);

                uIManager.ShowPartComplete(NotePlayManager.PartCount, partCompletePos);
            }
        }

        if (dropBase.SolidState == true)
        {
            MWSoundManager.Play(MWSoundManager.mw_stack_ingame_bird_stack_hold);

            // A solid bird's landing pins every dropped bird in the stack.
            stackSpawner.SolidBirds();
        }
        else
        {
            MWSoundManager.Play(MWSoundManager.mw_stack_ingame_bird_stack);
        }

        uIManager.AddScore(1);

        if (playMode == InGamePlayMode.Song)
        {
            uIManager.AddCoin(CommonDefine.DROP_BIRD_COIN_FOR_SONG_MODE);
        }
        else
        {
            if (dropBase.CoinBonus == true)
            {
                uIManager.AddCoin(CommonDefine.DROP_BIRD_COIN_FOR_INFINITY_MODE_FOR_BONUS);
            }
            else
            {
                uIManager.AddCoin(CommonDefine.DROP_BIRD_COIN_FOR_INFINITY_MODE);
            }
        }

        // Example: with 30 note lines the goal is 31 landings, so after 15 landings the gauge
        // reads 15 / 31, about 0.48.
        uIManager.SetAchievementGauge((float)birdStackCount / (maxStageStackCount + 1));

        if (playMode == InGamePlayMode.Song)
        {
            CheckClearStage();
        }
    }

    private void    OnCurrentDropBaseLandingComplete(DropBase dropBase, Transform other, LandingType type)
    {
        switch (type)
        {
            case LandingType.DropBase:
            {
                if (dropBase.FirstLanding == true)
                {
                    ProcessFirstLanding(dropBase, other);
                }

                break;
            }

            // The first bird may land on the ground; any later one landing there ends the round.
            case LandingType.Ground:
            {
                if (dropBase.FirstLanding == true)
                {
                    ProcessFirstLanding(dropBase, null);
                }

                if (dropBase.StackId > 0)
                {
                    GameOver();
                }

                break;
            }

            // Leaving the ground area always ends the round.
            case LandingType.GroundOut:
            {
                GameOver();

                break;
            }
        }
    }

    private void    CheckClearStage()
    {
        if (birdStackCount >= maxStageStackCount + 1)
        {
            GameClear();
        }
    }

    /// <summary>
    /// Sets the static instance first, since the static methods and callbacks rely on it.
    /// </summary>
    private void    Awake()
    {
        instance = this;

        Init();
        StartGame();
    }

    private void    Update()
    {
        // A tap drops the ready bird only while touches are allowed and that bird has not yet
        // dropped.
        if (TouchState == true && Input.GetMouseButtonDown(0) && readyDropBase != null && isReadyDrop)
        {
            MWLog.Log("touch!!");

            // The camera-move check stays off until the next first landing turns it back on.
            colliderCheckCameraMove.enabled = false;

            isReadyDrop = false;

            if (GameInfo.isSuperDebug == true)
            {
                var posNew = readyDropBase.transform.position;
                posNew.x = 0.0f;
                readyDropBase.transform.position = posNew;
            }

            readyDropBase.Drop();

            if (GameInfo.isGuideLine == true)
            {
                guideLine.Hide();
            }

            if (readyDropBase.SolidState == true)
            {
                MWSoundManager.Play(MWSoundManager.mw_stack_ingame_bird_touch_down_hold);
            }
            else
            {
                // Random.Range(1, 9) on ints picks one of eight variants, suffixes 1 to 8.
                MWSoundManager.Play(string.Format("{0}{1}", MWSoundManager.mw_stack_ingame_bird_touch_down, Random.Range(1, 9)));
            }

            CheckTouchTab();

            // The touch effect is placed at the tap's world position, with z set to zero.
            var effectPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            effectPos.z = 0.0f;
            var touchEffect = MWPoolManager.Spawn("touch", null, 1.2f);
            touchEffect.position = effectPos;
        }
        else if (isClear == true && Input.GetMouseButtonDown(0))
        {
            // After a clear, a tap ends free play; in Song mode GameOver then shows the Clear
            // result.
            GameOver();
        }
    }
}
