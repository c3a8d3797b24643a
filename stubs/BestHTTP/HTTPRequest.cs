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
        /// <summary>
        /// The real BestHTTP HTTPMethods also has Head, Put, Delete, Patch and other verbs; this
        /// stub has only Get and Post, and Run builds the verb from the upper-cased member name.
        /// </summary>
        Get,
        Post,
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        /// <summary>
        /// Aborted is never set in this stub, which has no Abort call, unlike BestHTTP's
        /// HTTPRequest.
        /// </summary>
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

        private static readonly TimeSpan timeout = TimeSpan.FromSeconds(60);
        private readonly Uri uri;
        private readonly HTTPMethods methodType;
        private readonly OnRequestFinishedDelegate callback;
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private volatile HTTPRequestStates state = HTTPRequestStates.Initial;
        private volatile HTTPResponse response;
        private int attempt;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.methodType = methodType;
            this.callback = callback;
        }

        public HTTPRequestStates State
        {
            get { return state; }
        }

        /// <summary>The answer of the last send that reached the server; null otherwise.</summary>
        public HTTPResponse Response
        {
            get { return response; }
        }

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
            state = HTTPRequestStates.Queued;

            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>(fields);
            Task.Run(() => Run(form, thisAttempt));
            return this;
        }

        private async Task Run(List<KeyValuePair<string, string>> form, int thisAttempt)
        {
            HTTPResponse answer = null;
            HTTPRequestStates end;

            using (CancellationTokenSource cancel = new CancellationTokenSource(timeout))
            {
                try
                {
                    state = HTTPRequestStates.Processing;
                    using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(methodType.ToString().ToUpperInvariant()), uri))
                    {
                        if (methodType == HTTPMethods.Post)
                        {
                            message.Content = new FormUrlEncodedContent(form);
                        }

                        using (HttpResponseMessage reply = await client.SendAsync(message, cancel.Token).ConfigureAwait(false))
                        {
                            string text = await reply.Content.ReadAsStringAsync(cancel.Token).ConfigureAwait(false);
                            answer = new HTTPResponse((int)reply.StatusCode, text);
                        }
                    }
                    end = HTTPRequestStates.Finished;
                }
                catch (Exception e)
                {
                    if (cancel.IsCancellationRequested)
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
    }

    public class HTTPResponse
    {
        private readonly int statusCode;

        internal HTTPResponse(int statusCode, string dataAsText)
        {
            this.statusCode = statusCode;
            DataAsText = dataAsText;
        }

        /// <summary>A 2xx status, or 304 Not Modified.</summary>
        public bool IsSuccess
        {
            get { return (statusCode >= 200 && statusCode < 300) || statusCode == 304; }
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
