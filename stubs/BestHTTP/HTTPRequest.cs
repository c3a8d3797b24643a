// Stand-in for the BestHTTP plug-in's request: the request is really sent with System.Net.Http on a
// background task (fields posted as an application/x-www-form-urlencoded form), and its callback
// runs later on the game's frame, from the Update of one hidden "~BestHTTP" object.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch,
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
    }

    public class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            ConnectTimeout = TimeSpan.FromSeconds(20),
        })
        {
            Timeout = System.Threading.Timeout.InfiniteTimeSpan,
        };

        private readonly OnRequestFinishedDelegate callback;
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private volatile HTTPRequestStates state = HTTPRequestStates.Initial;
        private volatile HTTPResponse response;
        private int attempt;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            this.callback = callback;
        }

        public Uri Uri { get; private set; }

        public HTTPMethods MethodType { get; private set; }

        /// <summary>Time allowed for the whole request, connecting included.</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

        public HTTPRequestStates State
        {
            get { return state; }
        }

        /// <summary>The answer of the last send that reached the server; null otherwise.</summary>
        public HTTPResponse Response
        {
            get { return response; }
        }

        /// <summary>What made the last send fail, if it did.</summary>
        public Exception Exception { get; private set; }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>Starts sending; it may be called again later to send the same request anew.</summary>
        public HTTPRequest Send()
        {
            HTTPRequestDispatcher.Ensure();

            int thisAttempt = Interlocked.Increment(ref attempt);
            response = null;
            Exception = null;
            state = HTTPRequestStates.Queued;

            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>(fields);
            Task.Run(() => Run(form, thisAttempt));
            return this;
        }

        private async Task Run(List<KeyValuePair<string, string>> form, int thisAttempt)
        {
            HTTPResponse answer = null;
            HTTPRequestStates end;
            Exception failure = null;

            using (CancellationTokenSource timeout = new CancellationTokenSource(Timeout))
            {
                try
                {
                    state = HTTPRequestStates.Processing;
                    using (HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(MethodType), Uri))
                    {
                        if (form.Count > 0 && MethodType != HTTPMethods.Get && MethodType != HTTPMethods.Head)
                        {
                            message.Content = new FormUrlEncodedContent(form);
                        }

                        using (HttpResponseMessage reply = await client.SendAsync(message, timeout.Token).ConfigureAwait(false))
                        {
                            string text = await reply.Content.ReadAsStringAsync(timeout.Token).ConfigureAwait(false);
                            answer = new HTTPResponse((int)reply.StatusCode, text);
                        }
                    }
                    end = HTTPRequestStates.Finished;
                }
                catch (Exception e)
                {
                    failure = e;
                    if (timeout.IsCancellationRequested)
                    {
                        end = HTTPRequestStates.TimedOut;
                    }
                    else if (IsConnectTimeout(e))
                    {
                        end = HTTPRequestStates.ConnectionTimedOut;
                    }
                    else
                    {
                        end = HTTPRequestStates.Error;
                    }
                }
            }

            // A later send of the same request supersedes this one.
            if (thisAttempt != Volatile.Read(ref attempt))
            {
                return;
            }

            Exception = failure;
            response = answer;
            state = end;
            HTTPRequestDispatcher.Enqueue(this);
        }

        internal void CallCallback()
        {
            if (callback != null)
            {
                callback(this, response);
            }
        }

        private static bool IsConnectTimeout(Exception e)
        {
            for (Exception inner = e; inner != null; inner = inner.InnerException)
            {
                if (inner is TimeoutException || inner is OperationCanceledException)
                {
                    return true;
                }
            }
            return false;
        }

        private static HttpMethod ToHttpMethod(HTTPMethods method)
        {
            switch (method)
            {
                case HTTPMethods.Get: return HttpMethod.Get;
                case HTTPMethods.Head: return HttpMethod.Head;
                case HTTPMethods.Put: return HttpMethod.Put;
                case HTTPMethods.Delete: return HttpMethod.Delete;
                case HTTPMethods.Patch: return HttpMethod.Patch;
                default: return HttpMethod.Post;
            }
        }
    }

    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText;
        }

        public int StatusCode { get; private set; }

        /// <summary>A 2xx status, or 304 Not Modified.</summary>
        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public string DataAsText { get; private set; }
    }

    /// <summary>Runs the callbacks of ended requests on the game's frame.</summary>
    internal class HTTPRequestDispatcher : MonoBehaviour
    {
        private static readonly ConcurrentQueue<HTTPRequest> ended = new ConcurrentQueue<HTTPRequest>();
        private static GameObject holder;

        internal static void Ensure()
        {
            if (holder == null)
            {
                holder = new GameObject("~BestHTTP");
                UnityEngine.Object.DontDestroyOnLoad(holder);
                holder.AddComponent<HTTPRequestDispatcher>();
            }
        }

        internal static void Enqueue(HTTPRequest request)
        {
            ended.Enqueue(request);
        }

        private void Update()
        {
            HTTPRequest request;
            while (ended.TryDequeue(out request))
            {
                try
                {
                    request.CallCallback();
                }
                catch (Exception e)
                {
                    Debug.LogError("BestHTTP callback failed: " + e);
                }
            }
        }
    }
}
