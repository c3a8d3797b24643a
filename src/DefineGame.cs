/*
 * Game-wide enums, a constants class and a registration interface used across ads, coin timers,
 * bird animation, leaderboards, music and shop code. The music section maps notes, stages, play
 * modes and results to integers, and several enums rely on implicit numbering from 0. The
 * leaderboard constants line up by name with the StageType members plus one extra hall-of-fame
 * board.
 */
using System;

using UnityEngine;

#region IRegisteredComponent Interface
public interface IRegisteredComponent
{
	Type GetRegisteredComponentBaseClassType();
}
#endregion

#region Ads (IronSource)
/// <summary>
/// Starts at 1, so the default value 0 matches no member.
/// </summary>
public enum IronSourceBannerPosition
{
	TOP = 1,
	BOTTOM = 2
};

public enum IronSourceBannerSize
{
	BANNER = 1,
	LARGE_BANNER = 2,
	RECTANGLE_BANNER = 3,
	/// <summary>
	/// Keeps value 4 but is marked Obsolete, so any use raises a compiler warning pointing to
	/// SMART_BANNER.
	/// </summary>
	[Obsolete("use SMART_BANNER to solve this issue")] TABLET_BANNER = 4,
	SMART_BANNER = 5
};

public enum RewardAdsType
{
	ResultBonusCoin,
	ResultGuideLine,
}
#endregion

#region Coins
public enum TimeCheckType
{
	MoreBirdTimeBonus,
	CoinShopRewardAds,
}
#endregion

#region Bird Animation
public enum BirdAnimState
{
	Idle,
	Drop,
	Landing,
	Song,
	Freeze
};

public enum LandingType
{
	Ground,
	GroundOut,
	DropBase,
}
#endregion

#region GPGS
/// <summary>
/// Compile-time constants, so their text is copied into every assembly that reads them.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_fantaisie_impromptu = "YOUR_LEADERBOARD_ID_FANTAISIE_IMPROMPTU";
	public const string leaderboard_gavotte = "YOUR_LEADERBOARD_ID_GAVOTTE";
	public const string leaderboard_canon = "YOUR_LEADERBOARD_ID_CANON";
	public const string leaderboard_black_key = "YOUR_LEADERBOARD_ID_BLACK_KEY";
	public const string leaderboard_the_maidens_prayer = "YOUR_LEADERBOARD_ID_THE_MAIDENS_PRAYER";
	public const string leaderboard_hall_of_fame = "YOUR_LEADERBOARD_ID_HALL_OF_FAME";
}
#endregion

#region Music
/// <summary>
/// Values group by letter, sharps first, not by pitch: A_Sharp_0 is 0 while A_0 is 8, so adding 1
/// to a value does not step a semitone. A and B groups run octaves 0 to 7, C runs 1 to 8, the rest
/// 1 to 7.
/// </summary>
public enum NoteType
{
	A_Sharp_0 = 0,
	A_Sharp_1 = 1,
	A_Sharp_2 = 2,
	A_Sharp_3 = 3,
	A_Sharp_4 = 4,
	A_Sharp_5 = 5,
	A_Sharp_6 = 6,
	A_Sharp_7 = 7,
	
	A_0 = 8,
	A_1 = 9,
	A_2 = 10,
	A_3 = 11,
	A_4 = 12,
	A_5 = 13,
	A_6 = 14,
	A_7 = 15,
	
	B_0 = 16,
	B_1 = 17,
	B_2 = 18,
	B_3 = 19,
	B_4 = 20,
	B_5 = 21,
	B_6 = 22,
	B_7 = 23,
	
	C_Sharp_1 = 24,
	C_Sharp_2 = 25,
	C_Sharp_3 = 26,
	C_Sharp_4 = 27,
	C_Sharp_5 = 28,
	C_Sharp_6 = 29,
	C_Sharp_7 = 30,
	
	C_1 = 31,
	C_2 = 32,
	C_3 = 33,
	C_4 = 34,
	C_5 = 35,
	C_6 = 36,
	C_7 = 37,
	C_8 = 38,
	
	D_Sharp_1 = 39,
	D_Sharp_2 = 40,
	D_Sharp_3 = 41,
	D_Sharp_4 = 42,
	D_Sharp_5 = 43,
	D_Sharp_6 = 44,
	D_Sharp_7 = 45,
	
	D_1 = 46,
	D_2 = 47,
	D_3 = 48,
	D_4 = 49,
	D_5 = 50,
	D_6 = 51,
	D_7 = 52,
	
	E_1 = 53,
	E_2 = 54,
	E_3 = 55,
	E_4 = 56,
	E_5 = 57,
	E_6 = 58,
	E_7 = 59,
	
	F_Sharp_1 = 60,
	F_Sharp_2 = 61,
	F_Sharp_3 = 62,
	F_Sharp_4 = 63,
	F_Sharp_5 = 64,
	F_Sharp_6 = 65,
	F_Sharp_7 = 66,
	
	F_1 = 67,
	F_2 = 68,
	F_3 = 69,
	F_4 = 70,
	F_5 = 71,
	F_6 = 72,
	F_7 = 73,
	
	G_Sharp_1 = 74,
	G_Sharp_2 = 75,
	G_Sharp_3 = 76,
	G_Sharp_4 = 77,
	G_Sharp_5 = 78,
	G_Sharp_6 = 79,
	G_Sharp_7 = 80,
	
	G_1 = 81,
	G_2 = 82,
	G_3 = 83,
	G_4 = 84,
	G_5 = 85,
	G_6 = 86,
	G_7 = 87,
}
/// <summary>
/// Explicit values keep each stage's number fixed when members are reordered.
/// </summary>
[Serializable]
public enum StageType
{
    The_Maidens_Prayer = 0,
	Gavotte = 1,
	Fantaisie_Impromptu = 2,
	Canon = 3,
	Black_Key = 4,
}	

public enum InGamePlayMode
{
	Song = 0,
	/// <summary>
	/// Implicitly 1, following Song = 0.
	/// </summary>
	Infinity,
}

public enum InGameResultType
{
	Clear = 0,
	Fail,
}
#endregion

#region Shop
public enum BirdShopState
{
	Purchase = 0,
	Use,
	NonUse,
}

public enum PopupType
{
	MoreBird,
	Shop,
	Lesscoin,
	Settings,
	FreeGuide,
}
#endregion
