/*
 * Checks that StageData splits added note lines into parts of fourteen lines, reports the end time
 * of each line's part, and derives a stage level from the line count.
 */
using System.Collections.Generic;
using Xunit;

public class StageDataTests
{
	static NoteData[] Line(float time)
	{
		// Times are stored as strings in the invariant culture, so 0.5 is written with a dot on
		// any machine locale.
		return new[] { new NoteData { name = "C4", time = time.ToString(System.Globalization.CultureInfo.InvariantCulture) } };
	}

	[Fact]
	public void PartsOfFourteenLinesEachEndAtTheirOwnLastNote()
	{
		StageData data = new StageData(StageType.Gavotte);
		for (int i = 0; i < 30; i++) data.Add(Line(i * 0.5f + (i >= 28 ? 100 : 0)));
		data.EndData();

		Assert.Equal(30, data.NoteLineCount);
		Assert.Equal(new[] { 14, 14, 2 }, data.ListNotePartData.ConvertAll(p => p.Count).ToArray());
		Assert.Equal(6.5f, data.GetPartEndTime(0));
		Assert.Equal(6.5f, data.GetPartEndTime(13));
		Assert.Equal(13.5f, data.GetPartEndTime(14));
		Assert.Equal(114.5f, data.GetPartEndTime(28));
		Assert.Equal(0f, data.GetPartEndTime(42));
	}

	/// <summary>
	/// 49 lines stay at level 0, 50 reach level 1 and 90 reach level 2.
	/// </summary>
	[Theory]
	[InlineData(49, 0)]
	[InlineData(50, 1)]
	[InlineData(90, 2)]
	public void StageLevelFollowsTheLineCount(int lines, int level)
	{
		StageData data = new StageData(StageType.Canon);
		for (int i = 0; i < lines; i++) data.Add(Line(i));
		Assert.Equal(level, GameUtil.GetStageLevel(data));
	}
}
