/// <summary>
/// Holds game-wide tuning constants: coin drop amounts and rewards, ad counts, replay intervals,
/// in-game angles and timings, and the name of the final bird. Each replay interval is 30 * 60,
/// which is 1800 seconds. The INAPP_PURCHASE coin values here are integer amounts, separate from
/// the string product ids with the same names in InAppPurchaseManager.
/// </summary>
public class CommonDefine {

	public const int DROP_BIRD_COIN_FOR_SONG_MODE = 1;

	public const int DROP_BIRD_COIN_FOR_INFINITY_MODE = 2;

	public const int DROP_BIRD_COIN_FOR_INFINITY_MODE_FOR_BONUS = 10;

	public const int DROP_MAXIMUM_DEPTH = 1000;

	public const int RESULT_COIN_ADS_BONUS = 50;

	public const int INGAME_FIRST_CLEAR_COIN_FOR_LEVEL1 = 100;

	public const int INGAME_FIRST_CLEAR_COIN_FOR_LEVEL2 = 300;

	public const int INGAME_FIRST_CLEAR_COIN_FOR_LEVEL3 = 500;

	public const int INAPP_PURCHASE_SMALL_COIN = 2000;

	public const int INAPP_PURCHASE_MEDIUM_COIN = 10000;

	public const int ADS_REWARD_TIME_BONUS_IN_MORE_BIRD = 100;

	public const int ADS_REWARD_IN_COIN_SHOP = 150;

	public const int ADS_INTERSTITIAL_SHOW_COUNT = 2;

	public const int ADS_GUIDE_LINE_REWARD_COUNT = 3;

	public const float INGAME_EXCELLENT_DROP_ANGLE = 6f;

	public const float INGAME_GUIDE_HEIGHT = 7.5f;

	public const float INGAME_START_INTRO_TIME = 2.5f;

	public const float INGAME_REWARD_COIN_SHOP_REPLAY_SECOND = 30 * 60;

	public const float INGAME_REWARD_TIME_BONUS_REPLAY_SECOND = 30 * 60;

	public const string INGAME_FINAL_BIRD_NAME = "bird_solidfy_finale";
}
