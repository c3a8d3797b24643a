using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a fresh process would: its own persistent data folder, no objects,
/// the game's statics at their initial values, the log captured, and its own listener on this
/// machine that GAME_SERVER_URL points at, recording each posted command.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = SnapshotStatics();
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly List<string> posts = new List<string>();
	readonly string serverUrl;
	HttpListener listener;

	protected GameTest()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		serverUrl = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
		Console.SetOut(log);
		StartServer();
		Restart();
	}

	public void Dispose()
	{
		StopServer();
		EngineHost.Reset();
		Console.SetOut(console);
		Directory.Delete(dataPath, true);
	}

	/// <summary>Listens at GAME_SERVER_URL, answering every request and recording each POST's commands.</summary>
	protected void StartServer()
	{
		HttpListener server = listener = new HttpListener();
		server.Prefixes.Add(serverUrl);
		server.Start();
		new Thread(() => Serve(server)) { IsBackground = true }.Start();
	}

	/// <summary>Closes the listener: requests to GAME_SERVER_URL are refused.</summary>
	protected void StopServer() { listener.Close(); }

	void Serve(HttpListener server)
	{
		while (server.IsListening)
		{
			try
			{
				HttpListenerContext context = server.GetContext();
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				if (context.Request.HttpMethod == "POST")
					lock (posts) posts.Add(WebUtility.UrlDecode(body.Substring(body.IndexOf('=') + 1)));
				byte[] reply = System.Text.Encoding.UTF8.GetBytes("{\"success\":\"true\"}");
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}
			catch (Exception) { }
		}
	}

	/// <summary>
	/// A fresh process on the same persistent data: no objects, the game's statics as initialised.
	/// </summary>
	protected static void Restart()
	{
		EngineHost.Reset();
		foreach (KeyValuePair<FieldInfo, object> f in initialStatics)
			f.Key.SetValue(null, f.Value is System.Collections.ICollection ? Activator.CreateInstance(f.Value.GetType()) : f.Value);
		UnityEngine.Random.InitState(1);
		GameScenes.Register();
	}

	static List<KeyValuePair<FieldInfo, object>> SnapshotStatics()
	{
		List<KeyValuePair<FieldInfo, object>> list = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type t in typeof(GameInfo).Assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition || (t.Namespace ?? "").StartsWith("UnityEngine")) continue;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
		}
		return list;
	}

	/// <summary>Starts at the splash and runs until the lobby stands.</summary>
	protected void StartToLobby()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
		Run(4f);
		Assert.True(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Lobby", Log);
	}

	protected static void Run(float seconds) { Commands.Wait(seconds, false); }

	protected static void Click(string name, int index = 0)
	{
		Assert.True(Commands.Click(name, index), "no active button " + name);
		Run(0.6f);
	}

	protected static GameObject Find(string name) { return EngineHost.Find(name); }

	protected static T Get<T>() where T : Component
	{
		return EngineHost.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

	protected static bool Active(string name) { GameObject g = Find(name); return g != null && g.activeInHierarchy; }

	protected string Log { get { return log.ToString(); } }

	/// <summary>The posted commands, waiting up to a few seconds of real time for count of them.</summary>
	protected List<string> Posts(int count = 0)
	{
		for (int i = 0; i < 100 && PostCount() < count; i++) { Thread.Sleep(50); EngineHost.Step(); }
		lock (posts) return new List<string>(posts);
	}

	int PostCount() { lock (posts) return posts.Count; }

	/// <summary>A posted command with that cmd (and param value); fails when none was posted.</summary>
	protected JObject Post(string cmd, string param = null, int value = 0)
	{
		JObject found = Posts().Select(JObject.Parse).FirstOrDefault(o => (string)o["cmd"] == cmd && (param == null || (int)o["params"][param] == value));
		Assert.True(found != null, "no " + cmd + " posted" + (param == null ? "" : " with " + param + " " + value));
		return found;
	}
}
