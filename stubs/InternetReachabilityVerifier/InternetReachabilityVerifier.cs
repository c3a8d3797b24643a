// Stand-in for the Internet Reachability Verifier plug-in, which checks that the network really
// reaches the internet: it starts as PendingVerification and reports NetVerified when it starts.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status
    {
        Offline,
        PendingVerification,
        Error,
        Mismatch,
        NetVerified,
    }

    public delegate void StatusChangedDelegate(Status newStatus);

    /// <summary>Raised with the new status each time it changes.</summary>
    public event StatusChangedDelegate statusChangedDelegate;

    private Status currentStatus = Status.PendingVerification;

    public Status status
    {
        get { return currentStatus; }
        set
        {
            if (value == currentStatus)
            {
                return;
            }
            currentStatus = value;
            if (statusChangedDelegate != null)
            {
                statusChangedDelegate(value);
            }
        }
    }

    private void Start()
    {
        status = Status.NetVerified;
    }
}
