/*
 * Plays rounds of the in-game scene started from the lobby. Birds swing at SpawnPos, and a tap
 * drops one onto the tower under StackSpawner. In song mode each landing pays a coin, raises the
 * score and turns on the next note line, until a miss fails the round or the finale bird and a
 * last tap clear the song. Helpers read the landing count from InGamePlayManager's private
 * birdStackCount and time each drop by polling the ready bird's x frame by frame. The tests then
 * check result screens, saved scores, coins, endless mode, ads and the posted commands.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	static readonly FieldInfo stackCount = typeof(InGamePlayManager).GetField("birdStackCount", BindingFlags.Instance | BindingFlags.NonPublic);

	static int Landings { get { return (int)stackCount.GetValue(Get<InGamePlayManager>()); } }

	/// <summary>
	/// The coins shown on screen, compared with GameInfo.userCoin to see what is paid during play
	/// and what is saved afterwards.
	/// </summary>
	static int Coin { get { return int.Parse(TextOf("TextCoin")); } }

	static StageData Stage { get { return GameInfo.inGameStageData; } }

	/// <summary>The bird swinging at the spawn point, ready to drop.</summary>
	static DropBase Ready() { return Find("SpawnPos").GetComponentInChildren<DropBase>(); }

	/// <summary>The birds dropped this round, lowest first.</summary>
	static List<DropBase> Tower()
	{
		List<DropBase> birds = new List<DropBase>();
		foreach (Transform t in Find("StackSpawner").transform)
			if (t.gameObject.activeSelf) birds.Add(t.GetComponent<DropBase>());
		// Sorting by height puts the first bird first and the top bird last, which Last() and
		// TopAngle rely on.
		return birds.OrderBy(b => b.transform.position.y).ToList();
	}

	/// <summary>A pooled copy is in use (the prefab itself stays inactive).</summary>
	static bool Spawned(string name) { return EngineHost.Objects.Any(g => g.name == name && g.activeSelf); }

	/// <summary>
	/// A fixed tap point; where a bird lands is chosen by waiting for its swing, not by where the
	/// tap falls.
	/// </summary>
	static readonly Vector2 centre = new Vector2(540, 960);

	/// <summary>Taps and runs until the bird has landed (the landing count rises by one) or the round is over.</summary>
	void Land()
	{
		int before = Landings;
		EngineHost.Tap(centre);
		// At most 240 steps, 4 s at 1/60 s a step, for the landing count to move or the result
		// screen to show.
		for (int i = 0; i < 240 && Landings == before && !Active("Result"); i++) EngineHost.Step();
		// Passes on exactly one new landing, or on none when the result is up; anything else fails
		// with the count and the last logged exception.
		Assert.True(Landings == before + 1 || (Landings == before && Active("Result")),
			"a landing counted " + (Landings - before) + " times; " + Log.Split('\n').LastOrDefault(l => l.Contains("Exception")));
	}

	/// <summary>Waits until the ready bird swings where over(x) holds, then drops it.</summary>
	void DropWhen(System.Func<float, bool> over)
	{
		for (int i = 0; !over(Ready().transform.position.x); i++)
		{
			// 600 steps is ten times the 60 steps that DropOffset watches as one swing.
			Assert.True(i < 600, "the bird never swung there");
			EngineHost.Step();
		}
		Land();
	}

	/// <summary>
	/// Watches one swing, then drops when the bird is back at the watched spot whose offset from the
	/// top bird lies in [min, max) and is nearest to 0.0526 (the swing repeats its spots).
	/// </summary>
	void DropOffset(float min, float max)
	{
		float top = Tower().Last().transform.position.x;
		List<float> spots = new List<float>();
		for (int i = 0; i < 60; i++, EngineHost.Step()) spots.Add(Ready().transform.position.x);
		// Offsets are taken from the top bird's x, and the spot nearest 0.0526 within [min, max)
		// is chosen, so a drop lands just to one side of the 6-degree line; First throws if no
		// sampled spot falls in the range.
		float spot = spots.Where(x => Mathf.Abs(x - top) >= min && Mathf.Abs(x - top) < max).OrderBy(x => Mathf.Abs(Mathf.Abs(x - top) - 0.0526f)).First();
		// The swing repeats its spots, so the chosen x comes back within 0.001.
		DropWhen(x => Mathf.Abs(x - spot) < 0.001f);
	}

	/// <summary>The top bird's landing angle from the bird below, in degrees.</summary>
	static float TopAngle()
	{
		List<DropBase> tower = Tower();
		Vector3 d = tower[tower.Count - 1].transform.position - tower[tower.Count - 2].transform.position;
		// Atan2 of the sideways and upward gaps: 0.0526 across and 0.5 up gives atan(0.1052),
		// about 6.0 degrees.
		return Mathf.Atan2(Mathf.Abs(d.x), d.y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Drops over x 0.3, so the tower stands off-centre: the swing reaches about 0.36 either side and
	/// birds are 0.4 wide, so only a bird swung to the far side can miss the whole tower.
	/// </summary>
	void Drop() { DropWhen(x => Mathf.Abs(x - 0.3f) < 0.04f); }

	/// <summary>Drops 0.45 or more beside every bird of the tower (super-debug would centre it): the round fails.</summary>
	void MissDrop()
	{
		GameInfo.isSuperDebug = false;
		// At least 0.45 from every tower bird is more than the 0.4 bird width, so the dropped bird
		// touches none.
		DropWhen(x => Tower().All(b => Mathf.Abs(x - b.transform.position.x) >= 0.45f));
		Assert.True(Active("FailUI"), "a missed bird did not end the round");
	}

	/// <summary>The spawner's group commands reach this round's tower and ready bird alone, each once.</summary>
	static void AssertSpawnerHoldsTheRound()
	{
		List<DropBase> spawned = (List<DropBase>)typeof(StackSpawner).GetField("listSpawnBase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Get<StackSpawner>());
		// Both lists are sorted by hash code, so the order is ignored but a missing, extra or
		// repeated bird still fails.
		Assert.Equal(Tower().Append(Ready()).OrderBy(b => b.GetHashCode()), spawned.OrderBy(b => b.GetHashCode()));
	}

	static void StartSong()
	{
		Click("BtnStart");
		// Two seconds let the scene load and the first bird appear at SpawnPos.
		Run(2f);
		Assert.NotNull(Ready());
	}

	/// <summary>Lands every note line and the finale bird, then taps to end the song.</summary>
	void ClearSong()
	{
		while (Landings < Stage.NoteLineCount + 1) Drop();
		// For the 10 lines of the first song that makes 11 landings before this closing tap.
		EngineHost.Tap(centre);
		Run(0.1f);
		Assert.True(Active("ClearUI"));
	}

	/// <summary>
	/// Counts whole log lines equal to line; TrimEnd drops a Windows carriage return.
	/// </summary>
	int Lines(string line) { return Log.Split('\n').Count(l => l.TrimEnd('\r') == line); }

	static Text GaugeText(string name)
	{
		// Returns the named child of the first active entry under AchievementGauge, or null when
		// none is active.
		foreach (Transform entry in Find("AchievementGauge").transform)
			if (entry.gameObject.activeSelf) return entry.Find(name).GetComponent<Text>();
		return null;
	}

	static bool LineOn(int part, int line)
	{
		// A line counts as played when all its boxes have their colliders on; they start off.
		return Get<NotePlayManager>().listNoteLine[part][line].listNoteBox.All(b => b.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void PlayingASongSwingsDropsScoresAndPlaysEachLine()
	{
		StartToLobby();
		// The guide line is on with three uses so that InGameGuide rides on the ready bird;
		// super-debug centres drops, and BtnRight picks Gavotte.
		GameInfo.isGuideLine = true;
		GameInfo.guideLineActiveCount = 3;
		Click("BtnSuperDebug");
		Click("BtnRight");
		StartSong();
		int coins = GameInfo.userCoin;
		Assert.Equal("Gavotte", TextOf("TextSongName"));
		Assert.Equal(coins, Coin);
		Assert.Equal("0", GaugeText("Score").text);

		float x = Ready().transform.position.x;
		Run(0.1f);
		Assert.NotEqual(x, Ready().transform.position.x);
		Assert.True(Active("InGameGuide"));
		Assert.Same(Ready().transform, Find("InGameGuide").transform.parent);
		Assert.False(Active("TouchTab"));
		Run(2.4f);
		// Together with the 2.6 s run by StartSong, 0.1 and 2.4 more make about 5.1 s without a
		// tap.
		Assert.True(Active("TouchTab"), "no tap hint after 5 s idle");

		float camera = Find("InGameCamera").transform.position.y;
		for (int n = 1; n <= 16; n++)
		{
			DropBase bird = Ready();
			if (n == 16) Assert.Equal("bird_solidify", bird.name);
			else Assert.DoesNotContain("solid", bird.name);
			Assert.False(bird.CoinBonus);
			Drop();
			Assert.Equal(n, Landings);
			Assert.Same(bird, Tower().Last());
			// Song-mode birds carry no coin bonus, so each landing pays exactly one coin.
			Assert.Equal(coins + n, Coin);
			Assert.Equal(n.ToString(), GaugeText("Score").text);
			Assert.Equal(n.ToString(), TextOf("TextScore"));
			// 21 is Gavotte's 20 lines plus the finale bird; at n = 16, 1600 / 21 = 76.19 shows as
			// 76%, and the gauge fill is 0.7619.
			Assert.Equal(Mathf.Round(n * 100f / 21) + "%", GaugeText("Percent").text);
			Assert.Equal(n / 21f, GaugeText("Score").transform.parent.Find("Gauge").GetComponent<Image>().fillAmount, 4);
			if (n <= 14)
			{
				Assert.True(LineOn(0, n - 1), "line " + n + " not played");
				// Only part 0's 14 lines are checked; landings after the 14th are not.
				if (n < 14) Assert.False(LineOn(0, n));
			}
			// The first bird lands on the ground; a centred bird on a bird is excellent, a solid one is not.
			if (n > 1 && n != 16) Assert.True(Spawned("excellent"), "no excellent at landing " + n);
			Assert.False(Active("TouchTab"));
			Assert.Same(Ready().transform, Find("InGameGuide").transform.parent);
		}
		Assert.Equal("Part 1 complete!", EngineHost.Objects.Single(g => g.name == "Text_Complete" && g.activeSelf && g.transform.parent.name == "Panel").GetComponent<Text>().text);
		Assert.Equal(1, NotePlayManager.PartCount);
		// Once the part is complete, part 0's lines are turned off again.
		Assert.False(LineOn(0, 0));
		Run(1f);
		// The camera must have climbed at least 3 units with the 16-bird tower.
		Assert.True(Find("InGameCamera").transform.position.y >= camera + 3, "camera did not follow the tower");
		Assert.False(Active("Result"));
	}

	[Fact]
	public void OutsideTheNoteEditorEachLandingPlaysItsLineFromPooledBoxesWhateverTheLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// With the note editor off, lines are built from pooled boxes, which end up inactive
			// after the round.
			GameInfo.isNoteEditorMode = false;
			StartToLobby();
			StartSong();
			List<NoteLine> lines = Get<NotePlayManager>().listNoteLine.SelectMany(p => p).ToList();
			Assert.Equal(Stage.NoteLineCount, lines.Count);
			NoteBox first = lines[0].listNoteBox[0];
			// Printed in invariant culture, the box's time equals the JSON's time string, so the
			// de-DE decimal comma did not change how it was parsed.
			Assert.Equal(Stage.ListNotePartData[0][0][0].time, first.NoteTime.ToString(CultureInfo.InvariantCulture));
			Assert.False(first.GetComponent<BoxCollider2D>().enabled);
			int start = Log.Length;
			Drop();
			Assert.True(LineOn(0, 0));
			// The trailing newline makes the note name match the whole rest of the log line.
			Assert.Contains("AudioController.Play :: " + first.NoteName + "\n", Log.Substring(start));
			MissDrop();
			Click("BtnHomeFail");
			// Going home leaves every line and box inactive.
			Assert.All(lines, l => Assert.False(l.gameObject.activeSelf));
			Assert.False(first.gameObject.activeSelf);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void ClearPaysFirstClearOnceAndFailSpendsAGuideUseWithTheResultButtons()
	{
		StartToLobby();
		GameInfo.isGuideLine = true;
		// Two guide uses: the first fail spends one and leaves the guide on, and the second fail
		// spends the last.
		GameInfo.guideLineActiveCount = 2;
		StartSong();

		Drop();
		MissDrop();
		int score = Landings;
		Assert.False(Active("ClearUI"));
		Assert.Equal(score.ToString(), TextOf("TextFailScore"));
		// Fail coins equal the score, one coin per landing.
		Assert.Equal(score.ToString(), TextOf("TextFailCoin"));
		Assert.True(Active("BestScore"));
		// One use spent, one left: the guide line stays on and its ad is not offered.
		Assert.Equal(1, GameInfo.guideLineActiveCount);
		Assert.True(Active("ActiveGuideLine"));
		// While uses remain, the guide-line ad button is disabled rather than hidden.
		Assert.False(Find("BtnGuideLineAds").GetComponent<Button>().enabled);

		Click("BtnTryAgain");
		Assert.False(Active("Result"));
		Assert.Equal(0, Landings);
		Assert.Equal("0", GaugeText("Score").text);
		Assert.Same(Ready().transform, Find("InGameGuide").transform.parent);
		// Try again resets the round, but the first round's score is already saved as the best.
		Assert.Equal(score, Stage.BestScore);
		Drop();
		AssertSpawnerHoldsTheRound();
		MissDrop();
		// The second round scores no higher, so no new-best mark is shown.
		Assert.False(Active("BestScore"));
		Assert.Equal(0, GameInfo.guideLineActiveCount);
		Assert.False(GameInfo.isGuideLine);
		Assert.Equal(0, PlayerPrefs.GetInt("ActiveGuideLineCount", -1));
		Assert.True(Active("AdsBadge"));
		Assert.False(Active("ActiveGuideLine"));

		Click("BtnGuideLineAds");
		Assert.True(GameInfo.isGuideLine);
		Assert.Equal(3, GameInfo.guideLineActiveCount);
		Assert.True(Active("ActiveGuideLine"));
		Assert.False(Active("AdsBadge"));
		Assert.False(Find("BtnGuideLineAds").GetComponent<Button>().enabled);
		int coin = Coin;
		Click("BtnBonusCoinFail");
		// The bonus adds 50 both to the result's coins and to the balance.
		Assert.Equal((Landings + 50).ToString(), TextOf("TextFailCoin"));
		Assert.Equal(coin + 50, Coin);
		Assert.False(Active("BtnBonusCoinFail"));
		Click("BtnHomeFail");
		Assert.Equal("Lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(coin + 50, GameInfo.userCoin);

		StartSong();
		while (Landings < 10) Drop();
		// After the first song's 10 lines, the ready bird is the finale bird.
		Assert.Equal("bird_solidfy_finale", Ready().name);
		Drop();
		// Landing the finale bird shows FinaleHand for the last tap, and no result appears yet.
		Assert.True(Active("FinaleHand"));
		Assert.False(Active("Result"));
		coin = Coin;
		ClearSong();
		Assert.True(Active("FirstClear"));
		Assert.Equal("100", TextOf("TextFirstClear"));
		Assert.Equal("11", TextOf("TextClearScore"));
		// Clear coins are 11 landings + 100 for the first clear = 111; the 11 were paid during
		// play, so only 100 is added at the clear.
		Assert.Equal("111", TextOf("TextClearCoin"));
		Assert.Equal(coin + 100, Coin);
		// A clear does not spend a guide use.
		Assert.Equal(3, GameInfo.guideLineActiveCount);
		// The bonus adds 50 to the result's coins, which hold the first-clear 100.
		Click("BtnBonusCoinClear");
		Assert.Equal("161", TextOf("TextClearCoin"));
		Assert.False(Active("BtnBonusCoinClear"));
		Click("BtnReview");
		Assert.Matches(@"Application\.OpenURL :: https://play\.google\.com/store/apps/details\?id=\w+(\.\w+)+\r?\n", Log);
		coin = Coin;
		Click("BtnHomeClear");
		Assert.Equal("Lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(coin, GameInfo.userCoin);

		StartSong();
		ClearSong();
		Assert.False(Active("FirstClear"));
		Assert.Equal("11", TextOf("TextClearCoin"));
		// A second clear pays no first-clear bonus: 11 coins, all of them paid by landings.
		Assert.Equal(coin + 11, Coin);
	}

	[Fact]
	public void EndlessModeGoesOnFromTheClearedTowerUntilAMiss()
	{
		StartToLobby();
		// Every endless bird brings the coin bonus at a rate of 100 (percent); none in song mode.
		GameInfo.listStageData[0].SetCoinBonusRate(100);
		StartSong();
		while (Landings < 11)
		{
			// Song-mode birds never carry the coin bonus, whatever the rate.
			Assert.False(Ready().CoinBonus);
			Drop();
		}
		ClearSong();
		// Taken before endless, to show that an endless result adds neither an interstitial nor a
		// result count.
		int interstitials = Lines("IronSource.showInterstitial");
		int results = GameInfo.inGameShowInterstitialCount;

		Click("BtnInfinity");
		int saved = GameInfo.userCoin;
		Assert.False(Active("Result"));
		Assert.Equal("Endless", TextOf("TextSongName"));
		List<DropBase> tower = Tower();
		Assert.Equal(11, tower.Count);
		// The cleared tower carries into endless with every bird frozen.
		Assert.All(tower, b => Assert.Equal((int)BirdAnimState.Freeze, b.GetComponent<Animator>().GetInteger("MoveState")));
		Run(2f);
		AssertSpawnerHoldsTheRound();
		for (int n = 1; n <= 15; n++)
		{
			// The rate drops to 0 at the third bird, but that bird was readied while the rate was
			// 100, so birds 1 to 3 carry the bonus and pay 10 coins each; later birds pay 2.
			if (n == 3) GameInfo.listStageData[0].SetCoinBonusRate(0);
			DropBase bird = Ready();
			Assert.StartsWith("bird_", bird.name);
			Assert.NotEqual("bird_solidify", bird.name);
			Assert.Equal(n <= 3, bird.CoinBonus);
			int coin = Coin;
			Drop();
			Assert.Equal(11 + n, Landings);
			Assert.Equal(coin + (n <= 3 ? 10 : 2), Coin);
		}
		Assert.NotEqual("bird_solidify", Ready().name);
		Assert.False(Active("Result"));

		MissDrop();
		Assert.False(Active("ClearUI"));
		// The result pays only what endless landings earned; the song's coins were paid at the clear.
		int coins = Coin;
		Assert.Equal((coins - saved).ToString(), TextOf("TextFailCoin"));
		Click("BtnHomeFail");
		Assert.Equal(coins, GameInfo.userCoin);
		Assert.Equal(interstitials, Lines("IronSource.showInterstitial"));
		Assert.Equal(results, GameInfo.inGameShowInterstitialCount);
	}

	[Fact]
	public void ResultsAreSavedAndANewBestIsReported()
	{
		StartToLobby();
		StartSong();
		Drop();
		Drop();
		// The missed bird lands on the ground, which counts before the round fails.
		MissDrop();
		Assert.Equal(3, Landings);
		int coin = Coin;
		Click("BtnHomeFail");
		Assert.Equal(coin, GameInfo.userCoin);
		Assert.Equal(coin, PlayerPrefs.GetInt("UserCoin"));
		Assert.Equal(3, GameInfo.listStageData[0].BestScore);
		Assert.Equal(3 / 11f, GameInfo.listStageData[0].AchievementValue, 4);
		// The new best is reported once to the level board and once to the all-score board.
		Assert.Equal(1, Lines("Social.ReportScore :: YOUR_LEADERBOARD_ID_LV1 = 3"));
		Assert.Equal(1, Lines("Social.ReportScore :: YOUR_LEADERBOARD_ID_ALL_SCORE = 3"));

		StartSong();
		Drop();
		MissDrop();
		coin = Coin;
		Click("BtnHomeFail");
		Assert.Equal(coin, GameInfo.userCoin);
		// The second run lands 2 (one drop plus the miss), below the best of 3, so neither board
		// gets another report.
		Assert.Equal(1, Log.Split('\n').Count(l => l.StartsWith("Social.ReportScore :: YOUR_LEADERBOARD_ID_LV1 ")));
		Assert.Equal(1, Log.Split('\n').Count(l => l.StartsWith("Social.ReportScore :: YOUR_LEADERBOARD_ID_ALL_SCORE ")));

		Restart();
		StartToLobby();
		Assert.Equal(coin, GameInfo.userCoin);
		Assert.Equal(coin.ToString(), TextOf("TextCoin"));
		Assert.Equal(3, GameInfo.listStageData[0].BestScore);
		Assert.Equal(3 / 11f, GameInfo.listStageData[0].AchievementValue, 4);
		// The achievement is the best score over the 10 lines + 1: 3 / 11 = 0.2727, which shows as
		// 27% after the relaunch.
		Assert.Equal("27%", GaugeText("Percent").text);
	}

	[Fact]
	public void PlayRetryEndlessSessionAndAdsAreLoggedToTheServer()
	{
		StartToLobby();
		Posts(1);
		Post("check_member");
		// The game resumes and pauses 2 s of run time later, and the session time sent is about
		// 2000, so the unit is thousandths of a second.
		EngineHost.SendApplicationPause(false);
		Run(2f);
		EngineHost.SendApplicationPause(true);
		Posts(2);
		Assert.InRange((float)Post("user_session_time")["params"]["session_time"], 1990f, 2010f);

		StartSong();
		Drop();
		MissDrop();
		Click("BtnBonusCoinFail");
		Click("BtnGuideLineAds");
		Click("BtnTryAgain");
		Drop();
		MissDrop();
		Click("BtnHomeFail");
		StartSong();
		ClearSong();
		Click("BtnHomeClear");
		StartSong();
		ClearSong();
		Click("BtnInfinity");

		// Eleven posts: check_member, the session time, three play counts, two ad rewards, two
		// try-again counts and two endless counts.
		Posts(11);
		Assert.Equal(0, (int)Post("user_play_count")["params"]["song_index"]);
		Post("user_ads_reward", "index", 5);
		Post("user_ads_reward", "index", 4);
		// Try again posts click_tryagain 1 with click_lobby 0, and going home from the fail result
		// posts the reverse; the endless pair below works the same way with BtnInfinity and
		// BtnHomeClear.
		JObject again = Post("user_tryagain_count", "click_tryagain", 1);
		Assert.Equal(0, (int)again["params"]["click_lobby"]);
		Assert.Equal(1, (int)again["params"]["song_index"]);
		Assert.Equal(0, (int)Post("user_tryagain_count", "click_lobby", 1)["params"]["click_tryagain"]);
		JObject endless = Post("user_infinite_count", "click_infinite", 1);
		Assert.Equal(0, (int)endless["params"]["click_lobby"]);
		Assert.Equal(1, (int)endless["params"]["song_index"]);
		Assert.Equal(0, (int)Post("user_infinite_count", "click_lobby", 1)["params"]["click_infinite"]);
		Assert.Equal(3, Posts().Count(p => JObject.Parse(p)["cmd"].ToString() == "user_play_count"));
		Assert.Equal(11, Posts().Count);
	}

	[Fact]
	public void EverySecondSongResultShowsAnInterstitialUnlessAdsAreOff()
	{
		StartToLobby();
		Assert.Equal(1, Lines("IronSource.showInterstitial"));
		StartSong();
		// The lobby already showed one interstitial. Counting results from 1, results 2 and 4 each
		// show one; ads-free is set before result 5, so result 6 shows none.
		int[] expected = { 1, 2, 2, 3, 3, 3 };
		for (int round = 0; round < expected.Length; round++)
		{
			if (round == 4) GameInfo.isAdsFree = true;
			if (round > 0) Click("BtnTryAgain");
			Drop();
			MissDrop();
			Assert.Equal(expected[round], Lines("IronSource.showInterstitial"));
		}
	}

	[Fact]
	public void ARoundEndingOneLandingShortOfTheFinaleFails()
	{
		StartToLobby();
		StartSong();
		while (Landings < 9) Drop();
		MissDrop();
		// Nine drops and the missed bird on the ground make 10 landings, one for every note line,
		// but without the finale bird the round fails.
		Assert.Equal(Stage.NoteLineCount, Landings);
		Assert.False(Active("ClearUI"));
		Assert.True(Active("FailUI"));
	}

	[Fact]
	public void OnlyADropWithin6DegreesOfTheBirdBelowIsExcellent()
	{
		StartToLobby();
		StartSong();
		Drop();
		// A bird lands 0.5 above the one below, so 0.0526 off is the 6 degrees.
		DropOffset(0.0526f, 0.2f);
		// Just past 6 degrees the landing is not excellent, and just inside 6 degrees it is.
		Assert.InRange(TopAngle(), 6f, 8f);
		Assert.False(Spawned("excellent"));
		DropOffset(0f, 0.0526f);
		Assert.InRange(TopAngle(), 4f, 6f);
		Assert.True(Spawned("excellent"));
		Assert.Equal(3, Landings);
	}
}
