// Stand-in for Unity's runtime services: Time, Input, Screen, Application, SystemInfo, Debug,
// PlayerPrefs (a file in persistentDataPath), WWW (reads the streaming assets at once),
// AsyncOperation, SceneManager and Social (a local user and leaderboards kept in memory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)EngineHost.time; } }
		public static float deltaTime { get { return EngineHost.deltaTime; } }
	}

	public static class Input
	{
		static int downFrame = -1;
		static Vector3 position;

		internal static void Press(Vector2 at, int frame) { position = at; downFrame = frame; }
		/// <summary>
		/// Only the left button (0) ever reports a press here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == EngineHost.frameCount; }
		public static Vector3 mousePosition { get { return position; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size in this stub; Unity reports the current screen or window size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static int sleepTimeout { get; set; }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Taken from this assembly's version, cut to three parts; Unity returns the version set in
		/// the project's player settings.
		/// </summary>
		public static string version { get { return typeof(Application).Assembly.GetName().Version.ToString(3); } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		/// <summary>
		/// A per-user folder; GAME_PERSISTENT_DATA_PATH moves it, for isolated runs and tests.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin", "Game");
				if (path != createdPath) { Directory.CreateDirectory(path); createdPath = path; }
				return path.TrimEnd('/');
			}
		}

		static string createdPath;

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL :: " + url); }
	}

	public static class SystemInfo
	{
		static string id;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
					id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return id;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		static string FilePath { get { return Application.persistentDataPath + "/PlayerPrefs.json"; } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				string file = FilePath;
				if (prefs == null || loadedFrom != file)
				{
					loadedFrom = file;
					prefs = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
				}
				return prefs;
			}
		}

		/// <summary>
		/// Each change is written to disk at once here; Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs)); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) ? Convert.ToInt32(v) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Prefs.TryGetValue(key, out v) ? Convert.ToString(v) : defaultValue; }
	}

	/// <summary>
	/// Reads "jar:file://&lt;dataPath&gt;!/assets/&lt;name&gt;" (the Android form of a streaming asset) from
	/// streamingAssetsPath, synchronously, so isDone is true at once.
	/// </summary>
	public class WWW
	{
		public readonly byte[] bytes;

		public WWW(string url)
		{
			int at = url.IndexOf("!/assets/", StringComparison.Ordinal);
			string path = Application.streamingAssetsPath + "/" + url.Substring(at + 9);
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
		}

		public bool isDone { get { return true; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		internal void Done() { isDone = true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	/// <summary>
	/// The sign-in and leaderboard service: a local user that signs in, the best score per board
	/// kept in memory, ShowLeaderboardUI printing the boards.
	/// </summary>
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("Social: signed in as LocalPlayer");
				if (callback != null) callback(true);
			}
		}

		static readonly LocalUser user = new LocalUser();
		static readonly SortedDictionary<string, long> boards = new SortedDictionary<string, long>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				long best;
				if (!boards.TryGetValue(board, out best) || score > best) boards[board] = score;
				Debug.Log("Social.ReportScore :: " + board + " = " + score);
			}
			if (callback != null) callback(user.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboards (" + boards.Count + ")");
			foreach (KeyValuePair<string, long> b in boards) Debug.Log("  " + b.Key + " :: " + b.Value);
		}
	}
}
