/*
 * Keeps its GameObject across scene loads, caps the frame rate at 60, and stops the screen from
 * sleeping.
 */
using UnityEngine;

public class DontDestroyScene : MonoBehaviour {

	// -------------------------------------------------------------------------------------------
	#region - UnityFuncition -
	void Awake () {
		DontDestroyOnLoad( gameObject );
		Application.targetFrameRate = 60;
	}

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	#endregion

}
