/*
 * Shared enums, delegate signatures and small interfaces for the HTTP library, grouped by
 * namespace: core requests, authentication, zlib compression, heartbeats, forms, logging and
 * server-sent events. Most enums assign explicit values, so reordering members leaves their
 * numbers unchanged. The delegates fix the callback shapes that request, response and event-source
 * code pass around, with the request or event source always as the first argument.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP
{
	internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

	public interface IProtocol
	{
		bool IsClosed { get; }
		void HandleEvents();
	}

	public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);
	/// <summary>
	/// Returns bool, unlike the void progress and finish callbacks, so a handler hands a yes/no
	/// answer back to the code that raised it.
	/// </summary>
	public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);
	public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
	public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

	internal enum RetryCauses
	{
		None = 0,
		Reconnect = 1,
		Authenticate = 2,
		ProxyAuthenticate = 3,
	}

	public enum SupportedProtocols
	{
		Unknown = 0,
		HTTP = 1,
		WebSocket = 2,
		ServerSentEvents = 3,
	}
}

namespace BestHTTP.Authentication
{
	public enum AuthenticationTypes
	{
		Unknown = 0,
		Basic = 1,
		Digest = 2,
	}
}

namespace BestHTTP.Decompression.Zlib
{
	internal enum BlockState
	{
		NeedMore = 0,
		BlockDone = 1,
		FinishStarted = 2,
		FinishDone = 3,
	}

	public enum CompressionMode
	{
		Compress = 0,
		Decompress = 1,
	}

	public enum CompressionStrategy
	{
		Default = 0,
		Filtered = 1,
		HuffmanOnly = 2,
	}

	internal enum DeflateFlavor
	{
		Store = 0,
		Fast = 1,
		Slow = 2,
	}

	public enum FlushType
	{
		None = 0,
		Partial = 1,
		Sync = 2,
		Full = 3,
		Finish = 4,
	}

	internal enum ZlibStreamFlavor
	{
		/// <summary>
		/// Numbering starts at 1950, not 0, so default(ZlibStreamFlavor) is 0 and matches no named
		/// member.
		/// </summary>
		ZLIB = 1950,
		DEFLATE = 1951,
		GZIP = 1952,
	}
}

namespace BestHTTP.Extensions
{
	public interface IHeartbeat
	{
		void OnHeartbeatUpdate(TimeSpan dif);
	}
}

namespace BestHTTP.Forms
{
	public enum HTTPFormUsage
	{
		Automatic = 0,
		UrlEncoded = 1,
		Multipart = 2,
		RawJSon = 3,
		Unity = 4,
	}
}

namespace BestHTTP.Logger
{
	/// <summary>
	/// Backed by a byte, with values rising from All at 0 to None at 5.
	/// </summary>
	public enum Loglevels : byte
	{
		All = 0,
		Information = 1,
		Warning = 2,
		Error = 3,
		Exception = 4,
		None = 5,
	}
}

namespace BestHTTP.ServerSentEvents
{
	public delegate void OnErrorDelegate(EventSource eventSource, string error);
	public delegate void OnEventDelegate(EventSource eventSource, Message message);
	public delegate void OnGeneralEventDelegate(EventSource eventSource);
	public delegate void OnMessageDelegate(EventSource eventSource, Message message);
	/// <summary>
	/// The only event-source callback that returns bool, so the handler's result flows back to the
	/// caller.
	/// </summary>
	public delegate bool OnRetryDelegate(EventSource eventSource);
	public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);

	public enum States
	{
		Initial = 0,
		Connecting = 1,
		Open = 2,
		Retrying = 3,
		Closing = 4,
		Closed = 5,
	}
}
