/*
 * Builds JSON command bodies for a game server and posts them with BestHTTP. Each request method
 * wraps a cmd name, id "0" and a params object with device fields into one "commands" form field.
 * It then hands that field to CallforByBestHTTP, which sends at once when reachability is verified
 * and otherwise queues the request. Sended_Protocol tracks the last request sent directly until a
 * successful response clears it, and Send_Reservation_Protocol later resends it or flushes the
 * queue. Awake must run first, since it sets the server URL every request uses.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using BestHTTP;

public class Protocol_Set : MonoBehaviour
{
    private const string SERVER_URL_DEV = "http://dev3.game-server.example/microwave_dev/stackbird_dev/api.php";
    private const string SERVER_URL_REAL = "https://api.game-server.example/microwave/stackbird/api.php";

    /// <summary>
    /// Chooses the request case in CallforByBestHTTP; check_member is 0, and the rest follow in
    /// order up to 6.
    /// </summary>
    public enum NetWork_Type { 
        check_member=0,
        user_play_count,
        user_tryagain_count,
        user_infinite_count,
        user_session_time,
        user_ads_reward,
        user_purchase_ingame
    };
    
    /// <summary>
    /// The request most recently sent directly; each direct send overwrites it, and only its own
    /// successful response clears it.
    /// </summary>
    private HTTPRequest Sended_Protocol;
    /// <summary>
    /// Requests built while reachability was not verified, waiting for Send_Reservation_Protocol.
    /// </summary>
    public List<HTTPRequest> Reservation_Protocol = new List<HTTPRequest> ();
    
    /// <summary>
    /// This stays empty until Awake sets it; new Uri rejects an empty string, so no request may be
    /// built earlier.
    /// </summary>
    string serverUrl = string.Empty;
    
    #region Protocol Instance
    public void Protocol_check_member_Req ()
    {
        // The body is cmd, id and params serialized to text, and the server receives it as the
        // single form field "commands".
        JSONObject call_obj = new JSONObject ();
        call_obj.AddField ("cmd", "check_member");
        call_obj.AddField ("id", "0");
        
        JSONObject params_obj = new JSONObject ();
        params_obj.AddField ("device", "android");
        // The device id identifies the player in every command built here, and device is sent as
        // android in each one.
        params_obj.AddField ("device_id", MWPlatformService.GetUniqueDeviceId ());
        
        call_obj.AddField ("params", params_obj);		
        
        Dictionary<string, string> post_arguments = new Dictionary<string, string> ();
        post_arguments.Add ("commands", call_obj.ToString ());
        
        MWLog.Log ("Protocol_check_member_Req :: " + call_obj.ToString());
        
        CallforByBestHTTP(post_arguments, NetWork_Type.check_member);
    }

    public void Protocol_user_play_count_Req (int songIndex)
    {
        JSONObject call_obj = new JSONObject ();
        call_obj.AddField ("cmd", "user_play_count");
        call_obj.AddField ("id", "0");

        JSONObject params_obj = new JSONObject ();
        params_obj.AddField ("device", "android");
        params_obj.AddField ("device_id", MWPlatformService.GetUniqueDeviceId ());
        params_obj.AddField ("song_index", songIndex);

        call_obj.AddField ("params", params_obj);        

        Dictionary<string, string> post_arguments = new Dictionary<string, string> ();
        post_arguments.Add ("commands", call_obj.ToString ());

        CallforByBestHTTP(post_arguments, NetWork_Type.user_play_count);
    }

    public void Protocol_user_tryagain_count_Req(int songIndex, bool isTryagain)
    {
        JSONObject call_obj = new JSONObject();
        call_obj.AddField("cmd", "user_tryagain_count");
        call_obj.AddField("id", "0");

        JSONObject params_obj = new JSONObject();
        params_obj.AddField("device", "android");
        params_obj.AddField("device_id", MWPlatformService.GetUniqueDeviceId());
        params_obj.AddField("song_index", songIndex);
        // The two flags are exclusive: true sends click_lobby 0 and click_tryagain 1, and false
        // sends 1 and 0.
        params_obj.AddField("click_lobby", isTryagain ? 0 : 1);
        params_obj.AddField("click_tryagain", isTryagain ? 1 : 0);

        call_obj.AddField("params", params_obj);

        Dictionary<string, string> post_arguments = new Dictionary<string, string>();
        post_arguments.Add("commands", call_obj.ToString());

        CallforByBestHTTP(post_arguments, NetWork_Type.user_tryagain_count);
    }

    public void Protocol_user_infinite_count_Req(int songIndex, bool isInfinite)
    {
        JSONObject call_obj = new JSONObject();
        call_obj.AddField("cmd", "user_infinite_count");
        call_obj.AddField("id", "0");

        JSONObject params_obj = new JSONObject();
        params_obj.AddField("device", "android");
        params_obj.AddField("device_id", MWPlatformService.GetUniqueDeviceId());
        params_obj.AddField("song_index", songIndex);
        // This is the same exclusive pair as the try-again request: true gives click_infinite 1
        // and click_lobby 0.
        params_obj.AddField("click_lobby", isInfinite ? 0 : 1);
        params_obj.AddField("click_infinite", isInfinite ? 1 : 0);

        call_obj.AddField("params", params_obj);

        Dictionary<string, string> post_arguments = new Dictionary<string, string>();
        post_arguments.Add("commands", call_obj.ToString());

        CallforByBestHTTP(post_arguments, NetWork_Type.user_infinite_count);
    }

    public void Protocol_user_session_time_Req(float sessionTime)
    {
        JSONObject call_obj = new JSONObject();
        call_obj.AddField("cmd", "user_session_time");
        call_obj.AddField("id", "0");

        JSONObject params_obj = new JSONObject();
        params_obj.AddField("device", "android");
        params_obj.AddField("device_id", MWPlatformService.GetUniqueDeviceId());
        params_obj.AddField("session_time", sessionTime);

        call_obj.AddField("params", params_obj);

        Dictionary<string, string> post_arguments = new Dictionary<string, string>();
        post_arguments.Add("commands", call_obj.ToString());

        CallforByBestHTTP(post_arguments, NetWork_Type.user_session_time);
    }

    public void Protocol_user_ads_reward_Req(int index)
    {
        JSONObject call_obj = new JSONObject();
        call_obj.AddField("cmd", "user_ads_reward");
        call_obj.AddField("id", "0");

        JSONObject params_obj = new JSONObject();
        params_obj.AddField("device", "android");
        params_obj.AddField("index", index);
        params_obj.AddField("device_id", MWPlatformService.GetUniqueDeviceId());

        call_obj.AddField("params", params_obj);

        Dictionary<string, string> post_arguments = new Dictionary<string, string>();
        post_arguments.Add("commands", call_obj.ToString());

        CallforByBestHTTP(post_arguments, NetWork_Type.user_ads_reward);
    }

    public void Protocol_user_purchase_ingame_Req(int index)
    {
        JSONObject call_obj = new JSONObject();
        call_obj.AddField("cmd", "user_purchase_ingame");
        call_obj.AddField("id", "0");

        JSONObject params_obj = new JSONObject();
        params_obj.AddField("device", "android");
        params_obj.AddField("index", index);
        params_obj.AddField("device_id", MWPlatformService.GetUniqueDeviceId());

        call_obj.AddField("params", params_obj);

        Dictionary<string, string> post_arguments = new Dictionary<string, string>();
        post_arguments.Add("commands", call_obj.ToString());

        CallforByBestHTTP(post_arguments, NetWork_Type.user_purchase_ingame);
    }
    #endregion
    
    #region Protocol RES
    /// <summary>
    /// Every request type is created with this handler, so all responses are logged here; nothing
    /// else is done with the body.
    /// </summary>
    void Protocol_check_member_Res (HTTPRequest request, HTTPResponse response)
    {
        int error = 0;
        
        MWLog.Log ("Protocol_check_member_Res :: " + request.State.ToString());
        
        // Every response passes through Get_ErrorCode, which also forgets Sended_Protocol when
        // that request succeeds.
        error = Get_ErrorCode (request);
        
        if (error == 0)
        {
            MWLog.Log ("check_member : " + response.DataAsText.ToString ());
        }
        else
        {
            // Failures are only logged, as 1 for a timeout and -1 otherwise; nothing is retried
            // here.
            MWLog.Log ("error = " + error);
        }
    }
    #endregion
    
    #region Universal Function
    /// <summary>
    /// Maps a finished request to 0 for success, 1 for a timeout of either kind and -1 for any
    /// other failure, an aborted request among them.
    /// </summary>
    int Get_ErrorCode (HTTPRequest request)
    {
        int error = 0;
        
        // Any state not listed leaves the result at 0.
        switch (request.State) 
        {
            case HTTPRequestStates.Finished:
                // A finished request whose response is not a success status counts as -1.
                if (request.Response.IsSuccess) 
                {
                    error = 0;                  // OK
                    
                    // Only the tracked request's own success forgets it, so a failed one stays in
                    // Sended_Protocol.
                    if (Sended_Protocol == request)
                    {
                        Sended_Protocol = null;
                    }
                } 
                else 
                {
                    error = -1;                 // Unknown....
                }
                break;
            
            // state is Error, Connection Timeout or Other.. something is wrong!
            case HTTPRequestStates.Error:
            case HTTPRequestStates.Aborted:
                error = -1;                     // Unknown....
                break;
            case HTTPRequestStates.ConnectionTimedOut:
                error = 1;                      // Soft_Disconnect
                break;
            case HTTPRequestStates.TimedOut:
                error = 1;                      // Soft_Disconnect
                break;
        }
        
        return error;
    }
    #endregion
    #region Network Callfunction
    void CallforByBestHTTP (Dictionary<string, string> _obj, NetWork_Type n_Type)
    {
        HTTPRequest request = null;
        // Every defined type has a case, and each case builds the same POST to serverUrl with the
        // same response handler.
        switch (n_Type)
        {
        case NetWork_Type.check_member:
            request = new HTTPRequest (new Uri (serverUrl), HTTPMethods.Post, Protocol_check_member_Res);
            break;
        case NetWork_Type.user_play_count:
            request = new HTTPRequest(new Uri(serverUrl), HTTPMethods.Post, Protocol_check_member_Res);
            break;
        case NetWork_Type.user_tryagain_count:
            request = new HTTPRequest(new Uri(serverUrl), HTTPMethods.Post, Protocol_check_member_Res);
            break;
        case NetWork_Type.user_infinite_count:
            request = new HTTPRequest(new Uri(serverUrl), HTTPMethods.Post, Protocol_check_member_Res);
            break;
        case NetWork_Type.user_session_time:
            request = new HTTPRequest(new Uri(serverUrl), HTTPMethods.Post, Protocol_check_member_Res);
            break;
        case NetWork_Type.user_ads_reward:
            request = new HTTPRequest(new Uri(serverUrl), HTTPMethods.Post, Protocol_check_member_Res);
            break;
        case NetWork_Type.user_purchase_ingame:
            request = new HTTPRequest(new Uri(serverUrl), HTTPMethods.Post, Protocol_check_member_Res);
            break;
        }		
        
        foreach (KeyValuePair<string, string> post_arg in _obj) 
        {		
            // Null values are dropped with a warning instead of being added as form fields.
            if (post_arg.Value == null)
            {                
                Debug.LogWarning (post_arg.Key + " value is null");
            }
            else
            {                
                // Each argument becomes a form field in the POST body; the request methods pass
                // only "commands".
                request.AddField (post_arg.Key, post_arg.Value);
                MWLog.Log ("post_arg.Key :: " + post_arg.Key + ", post_arg.Value :: " + post_arg.Value);
            }
        }
        
        // Only the NetVerified status sends at once; any other status queues the request.
        if (IRVManager.CurrentNetStatus == InternetReachabilityVerifier.Status.NetVerified) {
            request.Send ();
            // This is recorded after Send and overwrites any earlier request still tracked, so
            // only the latest direct send can be resent.
            Sended_Protocol = request;
        } else {
            // Queued requests are not tracked in Sended_Protocol; only the coroutine sends them.
            Reservation_Protocol.Add (request);
        }
    }
    
    public void Send_Reservation_Protocol ()
    {
        // Without verified reachability the call does nothing, and everything stays queued.
        if (IRVManager.CurrentNetStatus == InternetReachabilityVerifier.Status.NetVerified) {
            // A tracked request not yet cleared by success is resent first, and the queue waits
            // for a later call.
            if (Sended_Protocol != null) {
                Sended_Protocol.Send ();
            } else {
                if (Reservation_Protocol.Count > 0) {
                    StartCoroutine (Send_Reservation_Protocol_Coroutine ());
                }
            }
        }
    }
    
    IEnumerator Send_Reservation_Protocol_Coroutine ()
    {
        // Count is read on each pass, so requests queued during the waits are also sent before
        // Clear empties the list.
        for (int i=0; i<Reservation_Protocol.Count; i++) {
            Reservation_Protocol [i].Send ();
            // The 0.1 second wait spaces the sends across frames instead of firing them all
            // together.
            yield return new WaitForSeconds (0.1f);
        }
        Reservation_Protocol.Clear ();
    }
    #endregion

    #region Unity Message
    void Awake()
    {
        // GAME_SERVER_URL overrides the address; when it is unset, SERVER_URL_REAL is used.
        serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? SERVER_URL_REAL;
    }
    #endregion
}
