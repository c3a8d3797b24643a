/// <summary>
/// Enums for audio channel, sub-item pick mode and sub-item kind, plus an interface exposing a
/// singleton flag; explicit values pin each member's number.
/// </summary>
public enum AudioChannelType
{
	Default = 0,
	Music = 1,
	Ambience = 2,
}

public enum AudioPickSubItemMode
{
	Disabled = 0,
	Random = 1,
	RandomNotSameTwice = 2,
	Sequence = 3,
	SequenceWithRandomStart = 4,
	AllSimultaneously = 5,
	TwoSimultaneously = 6,
	StartLoopSequenceWithFirst = 7,
	RandomNotSameTwiceOddsEvens = 8,
}

public enum AudioSubItemType
{
	Clip = 0,
	Item = 1,
}

interface ISingletonMonoBehaviour
{
	bool isSingletonObject { get; }
}
