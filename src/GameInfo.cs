/*
 * Static state shared across the game: flags, coin and guide-line counts, and the current stage.
 * It also holds the stage, preview, bird and speed lists that GameDataManager fills at start-up.
 */
using System.Collections.Generic;

public class GameInfo {

	// -------------------------------------------------------------------------------------------
	#region - Const -
	public static bool isSuperDebug = false;

	public static bool isNoteEditorMode = true;

	public static bool isGuideLine = false;

	public static bool isAdsFree = false;

	public static bool isGameSoundOn = true;
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - Save Data -
	public static StageData inGameStageData;

	public static int lobbyLpSelectIndex = 0;

	public static int guideLineActiveCount = 0;

	/// <summary>
	/// Replaced by the saved value when GameDataManager.LoadUserCoin runs.
	/// </summary>
	public static int userCoin = 100;

	public static int inGameShowInterstitialCount = 0;
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - local industance data -
	public static List<StageData> listStageData = new List<StageData>();

	public static List<NoteData[]> listPreviewData = new List<NoteData[]>();

	/// <summary>
	/// The default birds followed by the shop birds in the Use state.
	/// </summary>
	public static List<BirdGameData> listUserInGameBirdData = new List<BirdGameData>();

	public static List<BirdGameData> listUsrShopBirdData = new List<BirdGameData>();

	/// <summary>
	/// One inner list per database column, Level1 to Level3, each with one value per table row.
	/// </summary>
	public static List<List<float>> listBirdSpeedLevel = new List<List<float>>();
	#endregion
}
