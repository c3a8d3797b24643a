/*
 * Drives the lobby through its buttons and checks several things: the record carousel with its
 * lock, price and start buttons, song and bird purchases against the coin balance, the coin shop,
 * the settings and free-guide popups, and how popups stack over the dim layer. State is read from
 * the text and active flags of named objects and from GameInfo. Played notes, opened URLs and
 * leaderboard output are read back from the captured log.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
	/// <summary>
	/// Path prefix for objects whose names repeat, such as Label and Percent.
	/// </summary>
	const string Lobby = "Canvas/SafeArea/LobbyUI/";

	/// <summary>The record in the front slot, the one the lobby shows as selected.</summary>
	static GameObject FrontRecord()
	{
		// The record whose LPInfo.Id is 0 is taken as the front slot; First throws when no record
		// has it.
		return EngineHost.Objects.Select(g => g.GetComponent<LPInfo>()).First(lp => lp != null && lp.Id == 0).gameObject;
	}

	/// <summary>The front record shows its lock.</summary>
	static bool FrontLockShown() { return FrontRecord().transform.Cast<Transform>().First(t => t.name == "Lock").gameObject.activeSelf; }

	/// <summary>The notes (not the sound effects) the sound device played after the log reached start.</summary>
	List<string> NotesPlayedSince(int start)
	{
		const string head = "AudioController.Play :: ";
		// Lines naming mw_stack are dropped as a sound effect; Trim removes the carriage return a
		// Windows line end leaves after Split.
		return Log.Substring(start).Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(head) && !l.Contains("mw_stack"))
			.Select(l => l.Substring(head.Length)).ToList();
	}

	/// <summary>A popup that is open and slid in, not only active and slid away.</summary>
	static bool Shown(string popup) { return Active(popup) && Find(popup).transform.localPosition.y > -1f; }

	/// <summary>
	/// Counts same-named copies, as in the bird list, where each row has its own button of that
	/// name.
	/// </summary>
	static int ActiveCount(string name) { return EngineHost.Objects.Count(g => g.name == name && g.activeInHierarchy); }

	static float PinAngle() { return Find("Pin").transform.localRotation.eulerAngles.z; }

	[Fact]
	public void RecordCarouselShowsEachSongAndPreviewsAnUnlockedOne()
	{
		StartToLobby();
		Run(1f);
		Assert.Equal("The Maiden's Prayer", TextOf("TextSongName"));
		Assert.True(Active("NoteEffect"));
		Assert.Equal(0f, PinAngle(), 2);
		Assert.False(FrontLockShown());

		Click("BtnRight");
		Click("BtnRight");
		Assert.Equal("Fantaisie-Impromptu", TextOf("TextSongName"));
		Assert.True(FrontLockShown());
		Assert.True(Active("LevelStar0") && !Active("LevelStar1") && !Active("LevelStar2"));
		Assert.True(Active("BtnBuyStage") && !Active("BtnBuyStageMono") && !Active("BtnStart"));
		Assert.Equal("300", TextOf("TextActivePrice"));
		Assert.False(Active("AchievementGauge"));
		// The pin stands at 26 degrees over a locked record and at 0 over an unlocked one, and
		// NoteEffect shows only for unlocked ones.
		Assert.Equal(26f, PinAngle(), 2);
		Assert.False(Active("NoteEffect"));

		int start = Log.Length;
		Click("BtnLeft");
		Run(4f);
		Assert.Equal("Gavotte", TextOf("TextSongName"));
		Assert.Equal(1, GameInfo.lobbyLpSelectIndex);
		Assert.False(FrontLockShown());
		Assert.True(Active("BtnStart") && !Active("BtnBuyStage") && !Active("BtnBuyStageMono"));
		Assert.True(Active("AchievementGauge") && Active("Achievement3"));
		Assert.Equal("0%", TextOf(Lobby + "AchievementGauge/Achievement3/Percent"));
		Assert.Equal(0f, PinAngle(), 2);
		Assert.True(Active("NoteEffect"));
		// These are the six notes that DataTests reads as preview 1, Gavotte's, played once the
		// record is selected.
		Assert.Equal(new[] { "A4", "F#5", "G5", "A5", "F#5", "D5" }, NotesPlayedSince(start).Take(6));
	}

	[Fact]
	public void BuyingALockedSongUnlocksAndSavesItAndTooFewCoinsLeadToTheShop()
	{
		// 400 coins cover the 300 of Fantaisie-Impromptu and leave 100, less than the 500 of the
		// next record.
		PlayerPrefs.SetInt("UserCoin", 400);
		StartToLobby();
		Click("BtnRight");
		Click("BtnRight");
		Click("BtnBuyStage");
		Assert.Equal("100", TextOf("TextCoin"));
		Assert.False(FrontLockShown());
		Assert.True(Active("BtnStart") && !Active("BtnBuyStage") && !Active("BtnBuyStageMono"));
		Assert.False(GameInfo.listStageData[2].StageLock);

		Restart();
		StartToLobby();
		Assert.Equal(100, GameInfo.userCoin);
		Assert.False(GameInfo.listStageData[2].StageLock);
		Click("BtnRight");
		Click("BtnRight");
		Assert.Equal("Fantaisie-Impromptu", TextOf("TextSongName"));
		Assert.True(Active("BtnStart") && !Active("BtnBuyStage"));

		Click("BtnRight");
		// With 100 coins against a price of 500, the grey BtnBuyStageMono shows; pressing it opens
		// the too-few-coins popup instead of buying.
		Assert.True(Active("BtnBuyStageMono") && !Active("BtnBuyStage") && !Active("BtnStart"));
		Assert.Equal("500", TextOf("TextMonoPrice"));
		Click("BtnBuyStageMono");
		Assert.True(Shown("PopupLessCoin"));
		Assert.Equal("You need 500 coins.", TextOf("TextLessCoin"));
		Assert.True(GameInfo.listStageData[3].StageLock);
		Click("BtnGotoShop");
		Assert.True(Shown("PopupShop"));
		Assert.False(Shown("PopupLessCoin"));
	}

	[Fact]
	public void MoreBirdsBuysSwitchesAndGivesATimeBonus()
	{
		PlayerPrefs.SetInt("UserCoin", 1600);
		StartToLobby();
		Click("BtnRight");
		Click("BtnRight");
		Click("BtnRight");
		Assert.True(Active("BtnBuyStage"));
		Click("BtnMoreBirds");
		Assert.True(Shown("PopupMoreBirds"));
		Assert.Equal(new[] { "Green Bird", "Pink Bird", "Purple Bird", "Black Bird" },
			EngineHost.Objects.Where(g => g.name == "TextBirdName" && g.activeInHierarchy).Select(g => g.GetComponent<Text>().text));
		Assert.Equal("0/4", TextOf("TextUseBird"));

		Click("BtnBirdBuy");
		Assert.Equal("1100", TextOf("TextCoin"));
		Assert.Equal(BirdShopState.Use, GameInfo.listUsrShopBirdData[0].shopState);
		// The bought bird goes into use, adding it to the in-game birds: 3 + 1 = 4.
		Assert.Equal(4, GameInfo.listUserInGameBirdData.Count);
		Assert.Equal("1/4", TextOf("TextUseBird"));

		// BtnBirdSing takes the bird out of use without selling it, and BtnBirdTogether appears
		// for the one owned bird not in use.
		Click("BtnBirdSing");
		Assert.Equal(BirdShopState.NonUse, GameInfo.listUsrShopBirdData[0].shopState);
		Assert.Equal(3, GameInfo.listUserInGameBirdData.Count);
		Assert.Equal(1, ActiveCount("BtnBirdTogether"));
		// Index 0 is the first active BtnBirdBuy, now the second bird's at 1000: 1100 - 1000 =
		// 100.
		Click("BtnBirdBuy");
		Assert.Equal("100", TextOf("TextCoin"));
		// Two birds are owned and one is in use; the 500-coin record now offers only the grey button.
		Assert.Equal("1/4", TextOf("TextUseBird"));
		Assert.True(Active("BtnBuyStageMono") && !Active("BtnBuyStage"));
		// Every owned bird goes into use, 3 + 2 = 5 in-game birds, and no BtnBirdTogether is left.
		Click("BtnAllTogether");
		Assert.Equal(new[] { BirdShopState.Use, BirdShopState.Use, BirdShopState.Purchase, BirdShopState.Purchase },
			GameInfo.listUsrShopBirdData.Select(b => b.shopState));
		Assert.Equal(5, GameInfo.listUserInGameBirdData.Count);
		Assert.Equal(0, ActiveCount("BtnBirdTogether"));

		Click("BtnTimeBonus");
		// The time bonus pays 100 coins (100 to 200) and starts a 30-minute timer, so its text
		// this soon reads 29:5x or 30:00.
		Assert.Equal("200", TextOf("TextCoin"));
		Assert.True(LocalTimeCheckManager.CheckTime(TimeCheckType.MoreBirdTimeBonus));
		Assert.True(Active("TimeCount") && !Active("BtnTimeBonus"));
		Assert.Matches(@"^(29:5\d|30:00)$", TextOf("TextTimeCount"));

		Click("BtnBirdBuy");
		Assert.Equal(200, GameInfo.userCoin);
		Assert.True(Shown("PopupLessCoin"));
		Assert.Equal("You need 2000 coins.", TextOf("TextLessCoin"));
	}

	[Fact]
	public void CoinShopPurchasesStayUnpaidTheAdHasACooldownAndAPaidPackAddsCoinsAndEndsAds()
	{
		StartToLobby();
		Click("BtnShop");
		Assert.True(Shown("PopupShop"));
		Assert.Equal("1.99 USD", TextOf("TextSmallCoin"));
		Click("BtnBuySmallCoin");
		Click("BtnBuyMediumCoin");
		// Both buys fail because purchasing was never initialised, so the coins stay at the fresh
		// start's 88888888.
		Assert.Equal(88888888, GameInfo.userCoin);
		Assert.False(GameInfo.isAdsFree);
		Assert.Contains("OnInitializeFailed", Log);
		Assert.Equal(2, Log.Split("BuyProductID FAIL. Not initialized.").Length - 1);

		Assert.False(Active("AdsTimer"));
		// The reward ad pays 150 (88888888 + 150 = 88889038) and starts a 30-minute cooldown, so
		// the second press below pays nothing.
		Click("BtnShopReward");
		Assert.Equal("88889038", TextOf("TextCoin"));
		Assert.True(Active("AdsTimer"));
		Assert.Matches(@"^(29:5\d|30:00)$", TextOf("TextAdsTimer"));
		Click("BtnShopReward");
		Assert.Equal(88889038, GameInfo.userCoin);
		// Waits for four posts: the two failed purchases (index 1 and 2), the reward ad (index 3)
		// and the check_member sent on reaching the lobby.
		Posts(4);
		Post("user_purchase_ingame", "index", 1);
		Post("user_purchase_ingame", "index", 2);
		Post("user_ads_reward", "index", 3);
		Assert.Equal(4, Posts().Count);

		// Calls the purchase callback directly, as the store would after a paid purchase: the
		// small pack adds 2000 (88889038 to 88891038), turns on ads-free, saves it and hides the
		// banner.
		Get<InAppPurchaseManager>().ProcessPurchase(new PurchaseEventArgs(new Product(InAppPurchaseManager.INAPP_PURCHASE_SMALL_COIN, ProductType.Consumable)));
		Run(0.1f);
		Assert.Equal("88891038", TextOf("TextCoin"));
		Assert.True(GameInfo.isAdsFree);
		Assert.True(ObscuredPrefs.GetBool("AdsFree", false));
		Assert.Contains("IronSource.hideBanner", Log);
	}

	[Fact]
	public void SettingsFreeGuideAndThePopupStack()
	{
		StartToLobby();
		// Dimmed is the shade behind open popups; it goes only once the last popup closes.
		Assert.False(Active("Dimmed"));
		Click("BtnSettings");
		Assert.True(Shown("PopupSettings") && Active("Dimmed"));
		Assert.Equal("UID: " + SystemInfo.deviceUniqueIdentifier, TextOf("TextUid"));
		Assert.Equal("Version: " + Application.version, TextOf("TextVersion"));
		Click("ToggleSound");
		Assert.False(GameInfo.isGameSoundOn);
		int start = Log.Length;
		Click("BtnHelp");
		Click("BtnClose");
		Assert.Contains("Application.OpenURL :: https://help-desk.example/hc/en-us", Log.Substring(start));
		Assert.DoesNotContain("AudioController", Log.Substring(start));
		Assert.False(Active("PopupSettings") || Active("Dimmed"));

		Assert.True(Active("BtnGuide"));
		Click("BtnGuide");
		// The guide ad grants three guide-line uses, saved under ActiveGuideLineCount, and hides
		// the offer.
		Click("BtnGuideAds");
		Assert.Equal(3, GameInfo.guideLineActiveCount);
		Assert.Equal(3, ObscuredPrefs.GetInt("ActiveGuideLineCount", 0));
		Assert.False(Active("PopupFreeGuide") || Active("BtnGuide") || Active("Dimmed"));

		GameInfo.userCoin = 100;
		Click("BtnMoreBirds");
		Click("BtnBirdBuy");
		// From the too-few-coins popup, going to the shop slides away both that popup and
		// MoreBirds.
		Click("BtnGotoShop");
		Assert.True(Shown("PopupShop") && !Shown("PopupMoreBirds") && !Shown("PopupLessCoin") && Active("Dimmed"));
		Click("BtnClose");
		// Closing the shop brings back MoreBirds but not the too-few-coins popup; tapping Dimmed
		// then closes what is left.
		Assert.False(Active("PopupShop"));
		Assert.True(Shown("PopupMoreBirds") && Active("Dimmed"));
		Click("Dimmed");
		Assert.False(Active("PopupMoreBirds") || Shown("PopupLessCoin") || Active("Dimmed"));
	}

	[Fact]
	public void LeaderboardButtonShowsTheBoards()
	{
		StartToLobby();
		MWPlatformService.ReportLeaderBoard("LobbyTests_board", 42, null);
		int start = Log.Length;
		Click("BtnLeaderboard");
		Assert.Contains("Leaderboards (", Log.Substring(start));
		Assert.Contains("LobbyTests_board :: 42", Log.Substring(start));
	}

	[Fact]
	public void LabelsSuperDebugNoteTestAndNoteAudio()
	{
		StartToLobby();
		Assert.Equal("Start", TextOf(Lobby + "BtnStart/Label"));
		Assert.Equal("Coin Shop", TextOf(Lobby + "BtnShop/Label"));
		Assert.Equal("Free Guide", TextOf(Lobby + "BtnGuide/Label"));

		Image debug = Find("BtnSuperDebug").GetComponent<Image>();
		// The debug button's colour follows the flag: gray off, red on.
		Assert.Equal(Color.gray, debug.color);
		Click("BtnSuperDebug");
		Assert.True(GameInfo.isSuperDebug);
		Assert.Equal(Color.red, debug.color);
		Click("BtnSuperDebug");
		Assert.False(GameInfo.isSuperDebug);
		Assert.Equal(Color.gray, debug.color);

		int start = Log.Length;
		NoteAudioController.Play(NoteType.C_4);
		Assert.Contains("AudioSource.Play :: C4", Log.Substring(start));

		SceneManager.LoadScene("NoteTest");
		Run(0.1f);
		start = Log.Length;
		for (int i = 0; i < 2; i++)
		{
			// Taps the screen centre one 1/60 s frame apart; each tap plays the next note, A4 and
			// then F#5.
			EngineHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
			Run(1 / 60f);
		}
		Assert.Equal(new[] { "A4", "F#5" }, NotesPlayedSince(start));
	}
}
