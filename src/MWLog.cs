using UnityEngine;

/// <summary>
/// The game's log calls, passed to the engine's Debug log.
/// </summary>
public static class MWLog {

	// -------------------------------------------------------------------------------------------
	#region - Static Func -
	public static void Log ( object message ) {
		Debug.Log( message );
	}

	public static void LogError ( object message ) {
		Debug.LogError( message );
	}
	#endregion

}
