using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class DataTests : GameTest
{
	static void Start()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("DontDestroy");
		Run(0.2f);
	}

	[Fact]
	public void FirstStartReadsTheJsonAndLevelDbAndTheNextReadsTheSavedCopy()
	{
		Start();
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
		Assert.Equal(new[] { 10, 14, 8, 12, 6 }, GameInfo.listStageData.Select(s => s.NoteLineCount));
		Assert.Equal(5, GameInfo.listPreviewData.Count);
		Assert.Equal(3, GameInfo.listBirdSpeedLevel.Count);
		Assert.Equal(new[] { false, false, true, true, true }, GameInfo.listStageData.Select(s => s.StageLock));
	}
}
