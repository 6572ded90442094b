// Stands in for the Unity engine: Application, Time, Debug, Screen, PlayerPrefs and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		// The folder for the player's files; UNITY_DATA_PATH names it, ./game_data when unset.
		internal static string data_root = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(Environment.CurrentDirectory, "game_data");

		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This is fixed at LinuxPlayer whatever machine runs it, unlike Unity, which reports the
		/// platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath { get { Directory.CreateDirectory(data_root); return data_root; } }
		// The game's shipped data: the Data folder beside the program, where the build copies it.
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static void LoadLevel(string name) { EngineHost.pending_level = name; }

		/// <summary>
		/// This only records and logs the name and adds no objects of the scene, unlike Unity.
		/// </summary>
		public static void LoadLevelAdditive(string name)
		{
			EngineHost.levels.Add(name);
			Debug.Log("LoadLevelAdditive: " + name);
		}

		/// <summary>
		/// The quit messages run and PlayerPrefs are saved, but the program keeps running, unlike a
		/// Unity player, which exits.
		/// </summary>
		public static void Quit() { EngineHost.Quit(); }

		/// <summary>
		/// This only logs, whereas Unity opens the link in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Time
	{
		public static float time { get; private set; }
		static float frame_delta;
		internal static bool in_fixed_step;
		// Inside FixedUpdate, as in Unity, deltaTime is the fixed step.
		public static float deltaTime { get { return in_fixed_step ? fixedDeltaTime : frame_delta; } private set { frame_delta = value; } }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// It advances only by the frame steps handed to the host, not by wall-clock time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void begin_frame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			EngineHost.log.Add(line);
			Console.WriteLine(line);
		}

		public static void LogError(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			EngineHost.log.Add(line);
			Console.Error.WriteLine(line);
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool lockCursor;
	}

	// Kept in memory; Save writes them to PlayerPrefs.txt in the data folder, read back at the next start.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> all
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (!File.Exists(file)) return prefs;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
					if (p[0] == "i") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
					else if (p[0] == "f") prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
					else prefs[key] = value;
				}
				return prefs;
			}
		}

		internal static void reset() { prefs = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return all.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return all.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return all.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { all[key] = value; }
		public static void SetFloat(string key, float value) { all[key] = value; }
		public static void SetString(string key, string value) { all[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in all)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(type + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(file, lines);
		}
	}
}

namespace UnityEngine
{
	// No leaderboard service: a score report says that nothing was sent.
	public static class Social
	{
		public static void ReportScore(long score, string board, System.Action<bool> callback)
		{
			Debug.Log("ReportScore " + board + " " + score + ": no leaderboard service");
			if (callback != null) callback(false);
		}
	}
}
