using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Localised texts by id, read in Awake from a flat JSON object {"id":"text",...} in the
/// streaming assets. GameFont is set once the table is loaded.
/// </summary>
public class MWLocalize : MonoBehaviour {

	private static MWLocalize instance;

	private const string LOCALIZE_DATA_PATH = "/Localize/Localize.json";

	private static Font gameFont;

	private Dictionary<string,string> dicLocalize = new Dictionary<string, string>();

	// -------------------------------------------------------------------------------------------
	#region - Static Func -
	public static Font GameFont {
		get { return gameFont; }
	}

	/// <summary>
	/// An unknown id is logged and returned as it is.
	/// </summary>
	public static string GetData ( string id ) {
		string text;
		if( instance != null && id != null && instance.dicLocalize.TryGetValue( id , out text ) ) {
			return text;
		}

		MWLog.Log( "MWLocalize - no data :: " + id );
		return id;
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - Main Func -
	private void LoadData () {
		string path = Application.streamingAssetsPath + LOCALIZE_DATA_PATH;

		if( !File.Exists( path ) ) {
			MWLog.LogError( "MWLocalize - file not found :: " + path );
			return;
		}

		dicLocalize = JsonConvert.DeserializeObject<Dictionary<string,string>>( File.ReadAllText( path ) );
		gameFont = new Font();

		MWLog.Log( "MWLocalize - loaded :: " + dicLocalize.Count );
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - UnityFunction -
	void Awake () {
		instance = this;

		LoadData();
	}
	#endregion

}
