using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartLoadsSavedStateDataAndAdsThenOpensTheLobby()
	{
		StartToLobby();

		Assert.Equal(5, GameInfo.listStageData.Count);
		Assert.Equal(20, GameInfo.listStageData[1].NoteLineCount);
		Assert.Equal(5, GameInfo.listPreviewData.Count);
		Assert.Equal(3, GameInfo.listBirdSpeedLevel.Count);
		Assert.Equal(88888888, GameInfo.userCoin);
		Assert.Contains("IronSource.showInterstitial", Log);
		Assert.Contains("BannerAdLoadedEvent", Log);
		Assert.Contains(Posts(1), p => p.Contains("\"cmd\":\"check_member\""));
		Assert.Equal("The Maiden's Prayer", TextOf("TextSongName"));
	}
}
