/*
 * Loads the player's game data at start-up, puts it into GameInfo's static lists, and then moves
 * to the Lobby scene. Start runs Init, which reads the coin, ad-free and guide-line values from
 * ObscuredPrefs and builds the bird lists at once. It also schedules stage note parsing and the
 * bird speed database read for the next frame, and waits three seconds before loading Lobby.
 * Static wrappers let other code save data, report leaderboard scores and forward play logs to
 * protocol_Set through the single instance that Awake sets. Stage progress, cached note data and
 * shop birds are kept in BinaryFormatter files under persistentDataPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using JsonFx.Json;
using UnityEngine;

using Mono.Data.Sqlite;

using CodeStage.AntiCheat.ObscuredTypes;

public class GameDataManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake. Every static wrapper below dereferences it, so calling one before Awake has
	/// run throws NullReferenceException.
	/// </summary>
	private static GameDataManager instance;

	[HeaderAttribute("Stage Note Song")]
	[SerializeField]
	private List<StageInfoData> listStageData = new List<StageInfoData>();

	// ---------------------------------------------------------------
	// jason file path
	private const string NOTE_DATA_PATH = "/NoteData/InGame/";

	private const string NOTE_PREVIEW_DATA_PATH = "/NoteData/Preview/";
	// ---------------------------------------------------------------

	// ---------------------------------------------------------------
	// db file path
	private const string LOCAL_DB_DATA_PATH = "Level.db";

	private const string LOCAL_DB_BIRD_LEVEL_NAME = "BirdLevel";
	// ---------------------------------------------------------------

	// ---------------------------------------------------------------
	// local save data key
	private const string LOCAL_USER_STAGE_SAVE_DATA_NAME = "/usd.dat";

	private const string LOCAL_USER_STAGE_JSON_DATA_NAME = "/sjd.dat";

	private const string LOCAL_USER_STAGE_PREVIEW_DATA_NAME = "/spd.dat";

	private const string LOCAL_USER_COIN_KEY = "UserCoin";

	private const string LOCAL_ADS_FREE_KEY = "AdsFree";

	private const string LOCAL_STAGE_JSON_VERSION_KEY = "StageJsonVersion";
	 
	private const string LOCAL_ALL_BEST_SCORE_KEY = "AllBestScore";

	private const string LOCAL_ACTIVE_GUIDE_LINE_COUNT_KEY = "ActiveGuideLineCount";
	// ---------------------------------------------------------------



	[SpaceAttribute(3f)]
	[SerializeField]
	[HeaderAttribute("All Bird Data")]
	private List<BirdGameData> listDefaultBirdGameData = new List<BirdGameData>();

	[SerializeField]
	private List<BirdGameData> listShopBirdGameData = new List<BirdGameData>();

	[SerializeField]
	private GameObject goStartCamera;

	[SerializeField]
	private GameObject goLoading;

	/// <summary>
	/// Compared with the version stored in ObscuredPrefs. Raising it makes ReadStageData parse the
	/// JSON note files again instead of loading the cached binary copy.
	/// </summary>
	[SerializeField]
	private int stageJsonVersion;

	[SerializeField]
	private Protocol_Set protocol_Set;

	/// <summary>
	/// While the app runs, this holds the Time.time of the last resume. Right after a pause it
	/// holds the elapsed seconds instead.
	/// </summary>
	private float sessionTime;

	// -------------------------------------------------------------------------------------------
	#region - Static Func -
	public static void ChangeBirdStateData( BirdGameData data ) {
		for ( int a = 0 ; a < GameInfo.listUsrShopBirdData.Count ; a++ ) {
			BirdGameData b = GameInfo.listUsrShopBirdData[a];
			if ( b.name == data.name ) {
				GameInfo.listUsrShopBirdData[a] = data;
				break;
			}
		}

		instance.SaveUserBirdShopData();

		instance.SetUserAllBird();
	}

	public static void SaveStageData() {
		instance.SaveUserStageData();
	}

	public static void SaveUserCoin () {
		ObscuredPrefs.SetInt( LOCAL_USER_COIN_KEY , GameInfo.userCoin );
	}

	public static void LoadUserCoin () {
		GameInfo.userCoin = ObscuredPrefs.GetInt( LOCAL_USER_COIN_KEY , 88888888 );
	}

	public static void SaveAdsFree () {
		ObscuredPrefs.SetBool( LOCAL_ADS_FREE_KEY , GameInfo.isAdsFree );
	}

	public static void LoadAdsFree () {
		GameInfo.isAdsFree = ObscuredPrefs.GetBool( LOCAL_ADS_FREE_KEY , false );
	}

	public static void SaveGuideLineCount () {
		ObscuredPrefs.SetInt( LOCAL_ACTIVE_GUIDE_LINE_COUNT_KEY , GameInfo.guideLineActiveCount );
	}

	public static void LoadGuideLineCount () {
		GameInfo.guideLineActiveCount = ObscuredPrefs.GetInt( LOCAL_ACTIVE_GUIDE_LINE_COUNT_KEY , 0 );
		// This method can only turn the guide line on. A saved count of 0 leaves isGuideLine as it
		// was.
		if( 0 < GameInfo.guideLineActiveCount ) {
			GameInfo.isGuideLine = true;
		}
	}

	public static void ReportLeaderboard ( int score ) {
		// Only these five stage types have a board, so any other type reports nothing.
		switch( GameInfo.inGameStageData.type ) {
		case StageType.The_Maidens_Prayer :
			MWPlatformService.ReportLeaderBoard( "YOUR_LEADERBOARD_ID_LV1" , score , instance.OnReportLeaderboardComplete );
			break;

		case StageType.Gavotte :
			MWPlatformService.ReportLeaderBoard( "YOUR_LEADERBOARD_ID_LV2" , score , instance.OnReportLeaderboardComplete );
			break;

		case StageType.Fantaisie_Impromptu :
			MWPlatformService.ReportLeaderBoard( "YOUR_LEADERBOARD_ID_LV3" , score , instance.OnReportLeaderboardComplete );
			break;

		case StageType.Canon :
			MWPlatformService.ReportLeaderBoard( "YOUR_LEADERBOARD_ID_LV4" , score , instance.OnReportLeaderboardComplete );
			break;

		case StageType.Black_Key :
			MWPlatformService.ReportLeaderBoard( "YOUR_LEADERBOARD_ID_LV5" , score , instance.OnReportLeaderboardComplete );
			break;
		}
	}

	/// <summary>
	/// Sums every stage's best score and reports the total only when it beats the stored one. For
	/// example, a stored 300 with stages at 100 and 250 gives 350, which is saved and reported.
	/// This method never lowers the stored total.
	/// </summary>
	public static void RefreshAllBestScore () {
		int allScore = 0;
		foreach( StageData data in GameInfo.listStageData ) {
			allScore += data.BestScore;
		}

		int saveScore = ObscuredPrefs.GetInt( LOCAL_ALL_BEST_SCORE_KEY , 0 );
		if( allScore > saveScore ) {
			ObscuredPrefs.SetInt( LOCAL_ALL_BEST_SCORE_KEY , allScore );
			MWPlatformService.ReportLeaderBoard( "YOUR_LEADERBOARD_ID_ALL_SCORE" , allScore , null );
		}
	}

	public static void SendLogUserPlayCount ( int songIndex ) {
		instance.protocol_Set.Protocol_user_play_count_Req( songIndex );
	} 

	public static void SendLogUserTryAgainCount ( int songIndex , bool isTryAgain ) {
		instance.protocol_Set.Protocol_user_tryagain_count_Req( songIndex , isTryAgain );
	} 

	public static void SendLogUserInfiniteCount ( int songIndex , bool isInfinite ) {
		instance.protocol_Set.Protocol_user_infinite_count_Req( songIndex , isInfinite );
	} 

	public static void SendLogUserSessionTime ( float sessionTime ) {
		instance.protocol_Set.Protocol_user_session_time_Req( sessionTime );
	} 

	public static void SendLogUserAdsReward ( int index ) {
		instance.protocol_Set.Protocol_user_ads_reward_Req( index );
	} 

	public static void SendLogUserPurchaseIngame ( int index ) {
		instance.protocol_Set.Protocol_user_purchase_ingame_Req( index );
	} 
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - Main Func -
	private void Init () {
		BetterStreamingAssets.Initialize();

		LoadUserCoin();
		LoadAdsFree();
		LoadGuideLineCount();

		StartCoroutine( ReadStageData() );
		StartCoroutine( ReadLocalDBdata() );
		SetUserAllBird();

		AdsControlManager.Init();

		StartCoroutine( StartMoveLobbyScene() );
	}

	private IEnumerator StartMoveLobbyScene () {

		// A fixed three-second hold before the scene load starts. It does not wait for the data
		// coroutines themselves to finish.
		yield return new WaitForSeconds( 3f );

		// Runs alongside the scene load, so the first interstitial can show as soon as one is
		// ready.
		StartCoroutine( CheckFirstInterstitial() );

		var asyncLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( "Lobby" );

		while( !asyncLoad.isDone ) {
			yield return null;
		}

		// Sent only after Lobby has fully loaded.
		protocol_Set.Protocol_check_member_Req();

		if( !GameInfo.isAdsFree ) {
	 		AdsControlManager.LoadBanner();
		}

		// The loading screen and start camera are hidden only once Lobby is in place.
		goLoading.SetActive( false );
		goStartCamera.SetActive( false );

		yield break;
	}

	private IEnumerator CheckFirstInterstitial () {
		if( GameInfo.isAdsFree ) {
			yield break;
		}

		// Polls once per frame, with no time limit, until IronSource reports an interstitial is
		// ready.
		while( !IronSource.Agent.isInterstitialReady() ) {
			yield return null;
		}

		AdsControlManager.PlayInterstitial();

		yield break;
	}

	// -------------------------------------------------
	// note data read
	private IEnumerator ReadStageData () {
		yield return null;

		int currentJsonVersion = ObscuredPrefs.GetInt( LOCAL_STAGE_JSON_VERSION_KEY , 0 );

		// Example: a stored 0 with stageJsonVersion 1 parses every stage again and then stores 1.
		// Later launches take the cached branch until the version is raised again.
		if( currentJsonVersion < stageJsonVersion ) {
			for ( int a = 0 ; a < listStageData.Count ; a++ ) {
				StageType stageIndex = listStageData[a].type;
				StageData data = new StageData( stageIndex );

				// Each JSON file in the stage's folder becomes one part of the stage, added in the
				// order GetFiles returns the files.
				foreach( string fullPath in BetterStreamingAssets.GetFiles( string.Format("{0}{1}",NOTE_DATA_PATH,stageIndex.ToString()) , "*.json" ) ) {
					string fileName = new FileInfo( fullPath ).Name;
					// Reads the file through a path rebuilt from the folder and the bare file
					// name, not through the full path that was listed.
					string strJSON = BetterStreamingAssets.ReadAllText( string.Format("{0}{1}/{2}",NOTE_DATA_PATH,stageIndex.ToString(),fileName) );
					JSONObject jsonObject = new JSONObject( strJSON );

					// From each file, only the notes of the second track (index 1) are used.
					NoteData[] notes = JsonReader.Deserialize<NoteData[]>( jsonObject["tracks"][1]["notes"].ToString() );
					data.Add( notes );
				}
				data.EndData();
				GameInfo.listStageData.Add( data );

				// preview
				string strPreviewJSON = BetterStreamingAssets.ReadAllText( string.Format("{0}{1}{2}{3}",NOTE_PREVIEW_DATA_PATH , stageIndex.ToString() , "_Preview" , ".json") );
				JSONObject previewJsonObject = new JSONObject( strPreviewJSON );
				NoteData[] previewNotes = JsonReader.Deserialize<NoteData[]>( previewJsonObject["tracks"][1]["notes"].ToString() );
				GameInfo.listPreviewData.Add( previewNotes );
			}

			SaveStageJsonData();
			SavePreviewJsonData();
		} else {
			// This branch expects both cache files from an earlier run. FileMode.Open throws
			// FileNotFoundException if a file is absent.
			LoadStageJsonData();
			LoadPreviewJsonData();
		}

		SetUserStageData();
	}

	private void SaveStageJsonData () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create( Application.persistentDataPath + LOCAL_USER_STAGE_JSON_DATA_NAME );
		bf.Serialize( file , GameInfo.listStageData );
		file.Close();

		// The version is stored only after the stage cache has been written.
		ObscuredPrefs.SetInt( LOCAL_STAGE_JSON_VERSION_KEY , stageJsonVersion );
	}

	private void LoadStageJsonData () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open( Application.persistentDataPath + LOCAL_USER_STAGE_JSON_DATA_NAME , FileMode.Open );
		GameInfo.listStageData = (List<StageData>)bf.Deserialize( file );
		file.Close();
	}

	private void SavePreviewJsonData () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create( Application.persistentDataPath + LOCAL_USER_STAGE_PREVIEW_DATA_NAME );
		bf.Serialize( file , GameInfo.listPreviewData );
		file.Close();
	}

	private void LoadPreviewJsonData () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open( Application.persistentDataPath + LOCAL_USER_STAGE_PREVIEW_DATA_NAME , FileMode.Open );
		GameInfo.listPreviewData = (List<NoteData[]>)bf.Deserialize( file );
		file.Close();
	}

	// DB data read
	private IEnumerator ReadLocalDBdata () {
		yield return null;

		// The bundled database is first copied into persistentDataPath, and the query runs on that
		// copy.
		string dbPath = GetPlatformPath( LOCAL_DB_DATA_PATH );

		IDbConnection dbcon = new SqliteConnection( "URI=file:" + dbPath );
		dbcon.Open();
		IDbCommand dbcmd = dbcon.CreateCommand();
		string sqlQuery = string.Format( "SELECT Level1, Level2, Level3 From {0}" , LOCAL_DB_BIRD_LEVEL_NAME );
		dbcmd.CommandText = sqlQuery;

		IDataReader reader = dbcmd.ExecuteReader();

		while( reader.Read() ) {
			// The three column lists are created on the first row. An empty table therefore leaves
			// listBirdSpeedLevel with no inner lists at all.
			if( GameInfo.listBirdSpeedLevel.Count == 0 ) {
				GameInfo.listBirdSpeedLevel.Add( new List<float>() );
				GameInfo.listBirdSpeedLevel.Add( new List<float>() );
				GameInfo.listBirdSpeedLevel.Add( new List<float>() );
			}

			// Row n of the table lands at index n in each of the three lists, one list per column:
			// Level1, Level2 and Level3.
			GameInfo.listBirdSpeedLevel[0].Add( reader.GetFloat(0) );
			GameInfo.listBirdSpeedLevel[1].Add( reader.GetFloat(1) );
			GameInfo.listBirdSpeedLevel[2].Add( reader.GetFloat(2) );
		}

		reader.Close();
		reader = null;
		dbcmd.Dispose();
		dbcmd = null;
		dbcon.Close();
		dbcon = null;
	}

	// DB file copy
	private string GetPlatformPath ( string DatabaseName ) {
		// Any earlier copy is deleted, so each call copies the database fresh from the app
		// package.
		string filepath = string.Format( "{0}/{1}",Application.persistentDataPath, DatabaseName );

		if( File.Exists(filepath) ) {
			File.Delete( filepath );
		}

		// The jar:file URL with !/assets/ reads the file from inside the Android package.
		WWW loadDb = new WWW( "jar:file://" + Application.dataPath + "!/assets/" + DatabaseName );

		do {} while( !loadDb.isDone );

		File.WriteAllBytes( filepath , loadDb.bytes );

		return filepath;
	}

	/// <summary>
	/// Logs each stage's type, its part count, and the number of note arrays in each part.
	/// </summary>
	private void ConfirmData () {
		for( int a = 0 ; a < GameInfo.listStageData.Count ; a++ ) {
			StageData data = GameInfo.listStageData[a];

			MWLog.Log( "####################### start ::: " + a + " ############################" );
			MWLog.Log( "type :: " + data.type );
			MWLog.Log( "part Count :: " + data.ListNotePartData.Count );
			for( int b = 0 ; b < data.ListNotePartData.Count ; b++ ) {
				List<NoteData[]> noteData = data.ListNotePartData[b];
				MWLog.Log( "part detail Count :: " + noteData.Count );
			}
			MWLog.Log( "####################### end ::: " + a + " ############################" );
		}
	}

	private void ConfirmBirdLevelData () {
		for( int i = 0 ; i < GameInfo.listBirdSpeedLevel.Count ; i++ ) {
			List<float> listFloat = GameInfo.listBirdSpeedLevel[i];
			for( int j = 0 ; j < listFloat.Count ; j++ ) {
				MWLog.Log( "i :: " + i + ", j :: " + listFloat[j] );
			}
		}
	}

	/// <summary>
	/// Writes the shop list to ubd.dat under persistentDataPath, replacing any earlier file.
	/// </summary>
	private void SaveUserBirdShopData () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create( Application.persistentDataPath + "/ubd.dat" );
		bf.Serialize( file , GameInfo.listUsrShopBirdData );
		file.Close();
	}

	/// <summary>
	/// Returns null when no file exists yet, and SetUserAllBird treats that as a first run.
	/// </summary>
	private List<BirdGameData> LoadUserBirdShopData () {
		if ( File.Exists( Application.persistentDataPath + "/ubd.dat" ) ) {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open( Application.persistentDataPath + "/ubd.dat" , FileMode.Open );
			List<BirdGameData> data = (List<BirdGameData>)bf.Deserialize( file );
			file.Close();
			return data;
		}
		return null;
	}

	private void SaveUserStageData () {
		// Builds one record per stage, keyed by type. Two stages with the same type would make Add
		// throw ArgumentException.
		Dictionary<StageType,StageSaveData> saveData = new Dictionary<StageType, StageSaveData>();
		foreach( StageData data in GameInfo.listStageData ) {
			StageSaveData sData = new StageSaveData();
			sData.SetData( data.AchievementValue , data.BestScore , data.FirstClear , data.StageLock , data.Price , data.CoinBonusRate , data.LocalizeId );
			saveData.Add( data.type , sData );
		}

		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create( Application.persistentDataPath + LOCAL_USER_STAGE_SAVE_DATA_NAME );
		bf.Serialize( file , saveData );
		file.Close();
	}

	private Dictionary<StageType,StageSaveData> LoadUserStageData () {
		if ( File.Exists( Application.persistentDataPath + LOCAL_USER_STAGE_SAVE_DATA_NAME ) ) {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open( Application.persistentDataPath + LOCAL_USER_STAGE_SAVE_DATA_NAME , FileMode.Open );
			Dictionary<StageType,StageSaveData> data = (Dictionary<StageType,StageSaveData>)bf.Deserialize( file );
			file.Close();
			return data;
		}
		return null;
	}

	private void SetUserStageData () {
		// With a save file, each stage takes its saved progress, lock state and price. The
		// localize id and coin bonus rate still come from the inspector list.
		Dictionary<StageType,StageSaveData> saveData = LoadUserStageData();
		if( saveData != null ) {
			for( int a = 0 ; a < GameInfo.listStageData.Count ; a++ ) {
				StageData data = GameInfo.listStageData[a];
				if( !saveData.ContainsKey( data.type ) ) {
					StageSaveData sData = new StageSaveData();
					// A stage missing from the file gets a fresh record with first clear set to
					// true. Types with an underlying value of 0 or 1 start unlocked, and all
					// others start locked.
					sData.SetData( 0f , 0 , true , (int)data.type > 1 , listStageData[a].price , listStageData[a].infiniyCoinBonusRate , listStageData[a].localizeId );
					saveData.Add( data.type , sData );
				}
				MWLog.Log( "$$$ :: " + saveData[data.type].achievementRate );

				data.SetAchievement( saveData[data.type].achievementRate );
				data.SetBestScore( saveData[data.type].bestScore );
				data.SetFirstClear( saveData[data.type].isFirstClear );
				data.SetLock( saveData[data.type].isLock );
				data.SetPrice( saveData[data.type].price );
				data.SetLocalizeId( listStageData[a].localizeId );
				data.SetCoinBonusRate( listStageData[a].infiniyCoinBonusRate );
			}
		} else {
			// With no save file, only the lock, price, localize id and bonus rate are set. The
			// result is written at once, so the next start takes the branch above.
			for( int a = 0 ; a < GameInfo.listStageData.Count ; a++ ) {
				StageData data = GameInfo.listStageData[a];
				data.SetLock( (int)data.type > 1 );
				data.SetPrice( listStageData[a].price );
				data.SetLocalizeId( listStageData[a].localizeId );
				data.SetCoinBonusRate( listStageData[a].infiniyCoinBonusRate );
			}
			SaveUserStageData();
		}
	}

	private void SetUserAllBird () {
		// Starts from a copy of the default birds. Shop birds in the Use state are added to it at
		// the end.
		GameInfo.listUserInGameBirdData = new List<BirdGameData>( listDefaultBirdGameData );

		List<BirdGameData> listUsrShopBirdData = LoadUserBirdShopData();
		// Birds that an update took out of the shop leave the saved list; new ones are appended below.
		if( listUsrShopBirdData != null ) {
			listUsrShopBirdData.RemoveAll( ( BirdGameData ubd ) => !listShopBirdGameData.Exists( ( BirdGameData bd ) => bd.name == ubd.name ) );
		}

		// With no saved list, GameInfo takes the inspector list itself, not a copy. Later changes
		// through GameInfo.listUsrShopBirdData therefore also change listShopBirdGameData.
		if( listUsrShopBirdData == null ) {
			MWLog.Log( "@@@@ SetUserAllBird - 1" );
			GameInfo.listUsrShopBirdData = listShopBirdGameData;
		} else if ( listUsrShopBirdData.Count == listShopBirdGameData.Count ) {
			MWLog.Log( "@@@@ SetUserAllBird - 2" );
			GameInfo.listUsrShopBirdData = listUsrShopBirdData;
		} else {
			MWLog.Log( "@@@@ SetUserAllBird - 3" );
			List<BirdGameData> appendBirdData = new List<BirdGameData>();

			// Appends shop birds whose names are not in the saved list. For example, saved A and B
			// with shop A, B and C appends C, and the saved states of A and B are kept.
			foreach ( BirdGameData bd in listShopBirdGameData ) {
				bool isContain = false;
				foreach ( BirdGameData ubd in listUsrShopBirdData ) {
					if ( ubd.name == bd.name ) {
						isContain = true;
						continue;
					}
				}

				if ( !isContain ) {
					appendBirdData.Add( bd );
				}
			}

			listUsrShopBirdData.AddRange( appendBirdData );
			GameInfo.listUsrShopBirdData = listUsrShopBirdData;

			SaveUserBirdShopData();
		}

		// Only birds in the Use state join the in-game list, after the defaults.
		foreach( BirdGameData data in GameInfo.listUsrShopBirdData ) {
			if( data.shopState == BirdShopState.Use ) {
				GameInfo.listUserInGameBirdData.Add( data );
			}
		}
	}

	private void OnReportLeaderboardComplete ( bool success ) {
		MWLog.Log( "OnReportLeaderboardComplete - success :: " + success );
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - UnityFunction -
	void Awake () {
		instance = this;
	}

	void Start () {
		Init();
	}

	/// <summary>
	/// Example: a resume at Time.time 10 and a pause at 70 send 60 s as 60000 ms. Before any
	/// resume, sessionTime is 0, so the first pause sends the time since start-up.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
	    if(pauseStatus) {
			sessionTime = Time.time - sessionTime;
			MWLog.Log( "this.sessionTime :: " + sessionTime );

			SendLogUserSessionTime( sessionTime *  1000f );
	    } else {
			sessionTime = Time.time;
	    }
	}    
	#endregion
}

/// <summary>
/// Marked Serializable so the shop list can be written with BinaryFormatter. Birds are matched
/// across lists by name.
/// </summary>
[Serializable]
public class BirdGameData {
	public string name;
	public int price;
	public string localizeId = string.Empty;
	public BirdShopState shopState;
}
