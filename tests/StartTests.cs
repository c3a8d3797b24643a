/*
 * Seeds saved coin, ads-free and guide-line values, runs startup into the lobby, and checks that
 * stage, preview and bird-speed data load, the saved values reach the UI and game state, a member
 * check is posted, and no ads show.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartLoadsSavedStateDataAndAdsThenOpensTheLobby()
	{
		ObscuredPrefs.SetInt("UserCoin", 1234);
		ObscuredPrefs.SetBool("AdsFree", true);
		ObscuredPrefs.SetInt("ActiveGuideLineCount", 2);
		StartToLobby();

		Assert.Equal(5, GameInfo.listStageData.Count);
		Assert.Equal(20, GameInfo.listStageData[1].NoteLineCount);
		Assert.Equal(5, GameInfo.listPreviewData.Count);
		Assert.Equal(3, GameInfo.listBirdSpeedLevel.Count);
		Assert.Equal("1234", TextOf("TextCoin"));
		Assert.True(GameInfo.isAdsFree);
		Assert.Equal(2, GameInfo.guideLineActiveCount);
		Assert.True(GameInfo.isGuideLine);
		Assert.False(Active("BtnGuide"));
		Assert.DoesNotContain("IronSource.showInterstitial", Log);
		Assert.DoesNotContain("BannerAdLoadedEvent", Log);
		// At least one post must carry the check_member command in its JSON body.
		Assert.Contains(Posts(1), p => p.Contains("\"cmd\":\"check_member\""));
		Assert.Equal("The Maiden's Prayer", TextOf("TextSongName"));

		// Clearing ads-free and restarting shows that the missing interstitial and banner entries
		// came from the saved flag.
		ObscuredPrefs.SetBool("AdsFree", false);
		Restart();
		StartToLobby();
		Assert.Contains("IronSource.showInterstitial", Log);
		Assert.Contains("BannerAdLoadedEvent", Log);
	}
}
