using System;
using UnityEngine;

/// <summary>
/// Sign-in and leaderboards through the platform's Social service, and the device id.
/// </summary>
public static class MWPlatformService {

	// -------------------------------------------------------------------------------------------
	#region - Static Func -
	public static bool LoginState {
		get { return Social.localUser.authenticated; }
	}

	public static void Init () {
		Social.localUser.Authenticate( OnAuthenticate );
	}

	/// <summary>
	/// Signs in first when needed; the board opens only once signed in.
	/// </summary>
	public static void ShowLeaderboard () {
		if( LoginState ) {
			Social.ShowLeaderboardUI();
			return;
		}

		Social.localUser.Authenticate( ( bool success ) => {
			OnAuthenticate( success );
			if( success ) {
				Social.ShowLeaderboardUI();
			}
		} );
	}

	/// <summary>
	/// The callback may be null.
	/// </summary>
	public static void ReportLeaderBoard ( string id , long score , Action<bool> callback ) {
		MWLog.Log( "ReportLeaderBoard :: " + id + ", score :: " + score );

		Social.ReportScore( score , id , ( bool success ) => {
			if( callback != null ) {
				callback( success );
			}
		} );
	}

	public static string GetUniqueDeviceId () {
		return SystemInfo.deviceUniqueIdentifier;
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - Main Func -
	private static void OnAuthenticate ( bool success ) {
		MWLog.Log( "MWPlatformService Authenticate :: " + success );
	}
	#endregion

}
