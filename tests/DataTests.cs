/*
 * Checks how stage, preview and bird data load and persist between launches. A first start reads
 * the JSON under a decimal-comma locale. Later starts read the BinaryFormatter copies saved in
 * dataPath, and a start after an update merges saved stage progress and shop birds into the
 * current lists. Each test writes files and then calls Restart and Start again, so the second
 * start meets them as a relaunch would.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class DataTests : GameTest
{
	/// <summary>
	/// Counts as one launch: the DontDestroy scene is loaded and 0.2 s is run, after which the
	/// tests read GameInfo as loaded.
	/// </summary>
	static void Start()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("DontDestroy");
		Run(0.2f);
	}

	[Fact]
	public void FirstStartReadsTheJsonAndLevelDbAndTheNextReadsTheSavedCopy()
	{
		// A locale with a decimal comma reads the note times as the JSON writes them.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// Restored in finally so that a start that throws does not leave de-DE set for the rest of
		// the process.
		try { Start(); } finally { CultureInfo.CurrentCulture = culture; }
		// Gavotte's 20 lines are its two parts of 14 and 6, checked below.
		Assert.Equal(new[] { 10, 20, 8, 12, 6 }, GameInfo.listStageData.Select(s => s.NoteLineCount));
		StageData gavotte = GameInfo.listStageData[1];
		Assert.Equal(new[] { 14, 6 }, gavotte.ListNotePartData.Select(p => p.Count));
		Assert.Equal(new[] { 13.75f, 19.5f }, gavotte.listPartEndTime);
		Assert.Equal(5, GameInfo.listPreviewData.Count);
		Assert.Equal(new[] { "A4", "F#5", "G5", "A5", "F#5", "D5" }, GameInfo.listPreviewData[1].Select(n => n.name));
		Assert.Equal(new[] { 0f, 2, 4, 6, 8 }, GameInfo.listBirdSpeedLevel[0]);
		Assert.Equal(new[] { 2f, 4, 6, 8, 10 }, GameInfo.listBirdSpeedLevel[1]);
		Assert.Equal(new[] { 4f, 6, 8, 10, 12 }, GameInfo.listBirdSpeedLevel[2]);
		Assert.Equal(new[] { false, false, true, true, true }, GameInfo.listStageData.Select(s => s.StageLock));
		Assert.Equal(new[] { 300, 500, 1000 }, GameInfo.listStageData.Skip(2).Select(s => s.Price));

		// A saved copy that differs from the JSON (Gavotte without its second part) shows which is read.
		gavotte.ListNotePartData.RemoveAt(1);
#pragma warning disable SYSLIB0011
		using (FileStream file = File.Create(dataPath + "/sjd.dat")) new BinaryFormatter().Serialize(file, GameInfo.listStageData);
#pragma warning restore SYSLIB0011
		Restart();
		Start();
		// Gavotte now has 14 lines, 20 minus the removed part of 6, so the saved copy was read and
		// the JSON was not.
		Assert.Equal(new[] { 10, 14, 8, 12, 6 }, GameInfo.listStageData.Select(s => s.NoteLineCount));
		Assert.Equal(5, GameInfo.listPreviewData.Count);
		Assert.Equal(3, GameInfo.listBirdSpeedLevel.Count);
		Assert.Equal(new[] { false, false, true, true, true }, GameInfo.listStageData.Select(s => s.StageLock));
	}

	[Fact]
	public void AnUpdateKeepsTheSavedProgressOfTheStagesAndBirdsItStillHas()
	{
		Start();
		GameInfo.listStageData[0].SetBestScore(7);
		GameDataManager.SaveStageData();
		// Saved by an older version: without Black_Key, with the JSON of an older version, and with
		// two shop birds that this version no longer sells in place of one that it added.
#pragma warning disable SYSLIB0011
		Dictionary<StageType, StageSaveData> stages;
		// The saved progress is a dictionary keyed by StageType; removing Black_Key makes it look
		// as if it was saved before that stage existed.
		using (FileStream file = File.OpenRead(dataPath + "/usd.dat")) stages = (Dictionary<StageType, StageSaveData>)new BinaryFormatter().Deserialize(file);
		stages.Remove(StageType.Black_Key);
		using (FileStream file = File.Create(dataPath + "/usd.dat")) new BinaryFormatter().Serialize(file, stages);
		// New BirdGameData copies, so the edits below change only what is written and not the live
		// GameInfo list.
		List<BirdGameData> birds = GameInfo.listUsrShopBirdData.Select(b => new BirdGameData { name = b.name, price = b.price, shopState = b.shopState }).ToList();
		birds[0].shopState = BirdShopState.Use;
		birds[3] = new BirdGameData { name = "bird_gone", price = 100, shopState = BirdShopState.Use };
		birds.Add(new BirdGameData { name = "bird_gone_too", price = 100, shopState = BirdShopState.Use });
		using (FileStream file = File.Create(dataPath + "/ubd.dat")) new BinaryFormatter().Serialize(file, birds);
#pragma warning restore SYSLIB0011
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("StageJsonVersion", 0);
		Restart();
		Start();

		Assert.Equal(5, GameInfo.listStageData.Count);
		Assert.Equal(7, GameInfo.listStageData[0].BestScore);
		StageData blackKey = GameInfo.listStageData[4];
		// Black_Key had no saved entry, so it comes back locked at its stage-data price rather
		// than going missing.
		Assert.True(blackKey.StageLock);
		Assert.Equal(1000, blackKey.Price);
		// Both unknown birds are dropped and the fourth bird is back, while bird_green keeps its
		// saved Use state and so joins the in-game birds.
		Assert.Equal(new[] { "bird_green", "bird_pink", "bird_purple", "bird_black" }, GameInfo.listUsrShopBirdData.Select(b => b.name));
		Assert.Equal(BirdShopState.Use, GameInfo.listUsrShopBirdData[0].shopState);
		Assert.Contains(GameInfo.listUserInGameBirdData, b => b.name == "bird_green");
		Assert.DoesNotContain(GameInfo.listUserInGameBirdData, b => b.name.StartsWith("bird_gone"));
	}
}
