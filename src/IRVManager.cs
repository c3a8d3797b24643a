using UnityEngine;

/// <summary>
/// Follows the InternetReachabilityVerifier's status for the protocol calls; once the net is
/// verified, the requests queued meanwhile are sent.
/// </summary>
public class IRVManager : MonoBehaviour {

	private static InternetReachabilityVerifier.Status currentNetStatus = InternetReachabilityVerifier.Status.PendingVerification;

	[SerializeField]
	private InternetReachabilityVerifier verifier;

	[SerializeField]
	private Protocol_Set protocol_Set;

	// -------------------------------------------------------------------------------------------
	#region - Static Func -
	public static InternetReachabilityVerifier.Status CurrentNetStatus {
		get { return currentNetStatus; }
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - Main Func -
	private void OnNetStatusChanged ( InternetReachabilityVerifier.Status newStatus ) {
		MWLog.Log( "IRVManager - net status :: " + newStatus );

		currentNetStatus = newStatus;

		if( newStatus == InternetReachabilityVerifier.Status.NetVerified ) {
			protocol_Set.Send_Reservation_Protocol();
		}
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - UnityFunction -
	void Awake () {
		verifier.statusChangedDelegate += OnNetStatusChanged;
		OnNetStatusChanged( verifier.status );
	}
	#endregion

}
