/*
 * Keeps the in-game coin, score and song-name display in step with a running tally, and hands the
 * final totals to the result screen. Init must run first: it seeds the coin count from the saved
 * user total, zeroes score, achievement and this play's coins, and wires the result screen's
 * callbacks back into this class. AddCoin raises both the shown total and playCoin, which
 * ShowGameResult passes on as the coins earned. When the player leaves the result screen,
 * OnGameResultComplete writes coins, achievement and best score back and saves them.
 */
using UnityEngine;
using UnityEngine.UI;


public class InGameUIManager : MonoBehaviour {

	const float PART_COMPLETE_UI_DURATION = 1.2f;
	//======================================
	// Member Variables
	//======================================

	int ingameCoin;
	int ingameScore;
	/// <summary>
	/// Coins earned in the current play only; with a saved total of 100 and two AddCoin(5) calls,
	/// ingameCoin is 110 while playCoin is 10.
	/// </summary>
	int playCoin;

	/// <summary>
	/// Latest rate from SetAchievementGauge, compared against the stored achievement when results
	/// are saved.
	/// </summary>
	float currentAchievement;

	//======================================
	// Components
	//======================================

    [SerializeField]
    Transform trPanel;

	[SerializeField]
	Text textCoin;

	[SerializeField]
	Text textScore;

	[SerializeField]
	Text textSongName;

	[SerializeField]
	Text textAddCoin;

    [SerializeField]
	GameObject goInGameBottomUI;

	[SerializeField]
	Animator animatorSongName;

	[SerializeField]
	Animator animatorAddCoin;


	[SerializeField]
	AchievementGauge achievementGauge;

	[SerializeField]
	UIInGameResult resultUI;	

	//======================================
	// Public Methods
	//======================================
	public void Init()
	{
        PopupManager.SetCanvasCamera();

		ingameCoin = GameInfo.userCoin;
		ingameScore = 0;
        currentAchievement = 0;

		playCoin = 0;

		textCoin.text = string.Format("{0}", ingameCoin);
		textScore.text = string.Format("{0}", ingameScore);

		textSongName.text = MWLocalize.GetData(GameInfo.inGameStageData.LocalizeId);

		// The bottom UI shows only while the ads-free flag is off.
		goInGameBottomUI.SetActive(!GameInfo.isAdsFree);

		resultUI.Init();
		// Without these, leaving the result screen would save nothing and bonus coins granted
		// there would not reach this display.
		resultUI.OnGameComplete = OnGameResultComplete;
        resultUI.OnAddCoin = OnAddCoin;

		achievementGauge.Init();
	}

	public void AddCoin(int add)
	{
		textAddCoin.gameObject.SetActive(true);
		textAddCoin.text = string.Format("+{0}", add);
        animatorAddCoin.SetTrigger("StateTrigger");

		ingameCoin += add;
		playCoin += add;
		textCoin.text = string.Format("{0}", ingameCoin);
	}

	public void AddScore(int add)
    {
		ingameScore += add;
		textScore.text = string.Format("{0}", ingameScore);
    }

	public void SetAchievementGauge(float rate)
    {
		currentAchievement = rate;
		
		// The gauge gets the score as it stands now; later AddScore calls are not reflected until
		// the next call.
		achievementGauge.SetGaugeForInGame(currentAchievement, ingameScore);
    }

	public void ShowGameResult(InGameResultType type)
	{
		// playCoin, not ingameCoin, goes to the result screen, so it reports only what this play
		// earned.
		resultUI.Show(type, ingameScore, playCoin, GameInfo.inGameStageData.FirstClear);
	}

	public void StartInfinityMode()
    {
		// The song's coins were paid at the clear; endless mode counts its own from zero.
		playCoin = 0;
		textSongName.text = MWLocalize.GetData("SB_title_infinite");
        // IntroState is set to 0 before the trigger fires, so the song-name animation replays from
        // that state with the endless title.
        animatorSongName.SetInteger("IntroState", 0);
        animatorSongName.SetTrigger("StateTrigger");
    }

    // show part complete
    public void ShowPartComplete(int partCount, Vector3 position)
    {
        // Lives for PART_COMPLETE_UI_DURATION (1.2 seconds) under the panel; position is set in
        // world space and scale reset so the result does not depend on how the pooled object was
        // left.
        Transform trPart = MWPoolManager.Spawn("Text_Complete", trPanel, PART_COMPLETE_UI_DURATION);
        trPart.transform.position = position;
        trPart.transform.localScale = Vector3.one;

        PartComplete part = trPart.GetComponent<PartComplete>();

        part.ShowText(partCount);
    }



	//======================================
	// Private Methods
	//======================================

	// Called when UIInGameResult comnplete
    void OnGameResultComplete(int resultCoin, int resultScore)
    {
        // Save Game Data
        GameInfo.userCoin += resultCoin;
        GameDataManager.SaveUserCoin();

        // Achievement and best score only rise: equal or lower values leave the stored ones as
        // they are, and the leaderboard is reported only on a new best.
        if (GameInfo.inGameStageData.AchievementValue < currentAchievement)
        {
            GameInfo.inGameStageData.SetAchievement(currentAchievement);
        }

        if (GameInfo.inGameStageData.BestScore < resultScore)
        {
			GameInfo.inGameStageData.SetBestScore(resultScore);
			GameDataManager.ReportLeaderboard(resultScore);
        }

		GameDataManager.SaveStageData();

    }

	void OnAddCoin(int coin)
    {
		// Bonus coins from the result screen go through AddCoin, so they also raise playCoin and
		// show the +N label.
		AddCoin(coin);
    }

	public void OnForceGameover()
    {

    }

}
