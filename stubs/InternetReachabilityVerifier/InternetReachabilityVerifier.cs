// Stand-in for the Internet Reachability Verifier plug-in, which checks that the network really
// reaches the internet. This one asks the address the game posts to (GAME_SERVER_URL when set,
// else the game's own server) with a GET: it starts PendingVerification, becomes NetVerified when
// any answer comes back and Offline when none does (refused, timed out, unknown host), and while
// not verified asks again every few seconds of game time. The request runs on a background task;
// the status changes on the game's frame, in Update.
using System;
using System.Net.Http;
using System.Threading.Tasks;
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

    private const string GAME_SERVER_URL = "https://api.game-server.example/microwave/stackbird/api.php";
    private const float RECHECK_SECONDS = 3f;
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

    private Status currentStatus = Status.PendingVerification;
    private Task check;
    private float nextCheckTime;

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

    private void Update()
    {
        if (check != null)
        {
            if (check.IsCompleted)
            {
                status = check.IsCompletedSuccessfully ? Status.NetVerified : Status.Offline;
                check = null;
                nextCheckTime = Time.time + RECHECK_SECONDS;
            }
        }
        else if (status != Status.NetVerified && Time.time >= nextCheckTime)
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? GAME_SERVER_URL;
            check = client.GetAsync(url).ContinueWith(answer => answer.Result.Dispose(), TaskContinuationOptions.OnlyOnRanToCompletion);
        }
    }
}
