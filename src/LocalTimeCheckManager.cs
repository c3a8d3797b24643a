using System;
using UnityEngine;

/// <summary>
/// One cooldown per TimeCheckType on the device clock. The end time is kept in PlayerPrefs as
/// UTC ticks, so a running cooldown survives a restart.
/// </summary>
public class LocalTimeCheckManager : MonoBehaviour {

	public static Action<TimeCheckType,float> OnTimeTick;

	public static Action<TimeCheckType> OnLocalTimeComplete;

	// ---------------------------------------------------------------
	// local save data key
	private const string LOCAL_TIME_CHECK_KEY = "LocalTimeCheck_";
	// ---------------------------------------------------------------

	private static readonly TimeCheckType[] arrTimeCheckType = (TimeCheckType[])Enum.GetValues( typeof(TimeCheckType) );

	// -------------------------------------------------------------------------------------------
	#region - Static Func -
	public static void SetTimer ( TimeCheckType type , float seconds ) {
		long endTicks = DateTime.UtcNow.AddSeconds( seconds ).Ticks;

		PlayerPrefs.SetString( GetKey( type ) , endTicks.ToString() );
		PlayerPrefs.Save();

		MWLog.Log( "LocalTimeCheckManager SetTimer :: " + type + ", " + seconds );
	}

	/// <summary>
	/// True while the cooldown of this type is running.
	/// </summary>
	public static bool CheckTime ( TimeCheckType type ) {
		return CurrentSecond( type ) > 0f;
	}

	/// <summary>
	/// Seconds left, 0 when not running.
	/// </summary>
	public static float CurrentSecond ( TimeCheckType type ) {
		long endTicks;
		if( !TryGetEndTicks( type , out endTicks ) ) {
			return 0f;
		}

		double seconds = new TimeSpan( endTicks - DateTime.UtcNow.Ticks ).TotalSeconds;
		return seconds > 0 ? (float)seconds : 0f;
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - Main Func -
	private static string GetKey ( TimeCheckType type ) {
		return LOCAL_TIME_CHECK_KEY + type.ToString();
	}

	private static bool TryGetEndTicks ( TimeCheckType type , out long endTicks ) {
		endTicks = 0;
		string key = GetKey( type );
		if( !PlayerPrefs.HasKey( key ) ) {
			return false;
		}

		return long.TryParse( PlayerPrefs.GetString( key ) , out endTicks );
	}

	/// <summary>
	/// Ticks each running timer with its seconds left; an ended one clears its key and
	/// completes once.
	/// </summary>
	private void CheckTimers () {
		foreach( TimeCheckType type in arrTimeCheckType ) {
			string key = GetKey( type );
			if( !PlayerPrefs.HasKey( key ) ) {
				continue;
			}

			float second = CurrentSecond( type );
			if( second > 0f ) {
				if( OnTimeTick != null ) {
					OnTimeTick( type , second );
				}
			} else {
				PlayerPrefs.DeleteKey( key );
				PlayerPrefs.Save();

				MWLog.Log( "LocalTimeCheckManager Complete :: " + type );

				if( OnLocalTimeComplete != null ) {
					OnLocalTimeComplete( type );
				}
			}
		}
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - UnityFunction -
	void Update () {
		CheckTimers();
	}
	#endregion

}
