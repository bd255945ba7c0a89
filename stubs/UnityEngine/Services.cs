// Stand-in for the game engine: Time, Input, Screen, Application, QualitySettings, AudioListener, Debug,
// PlayerPrefs (a plain text file), Gizmos, and SceneManager (UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime => Host.frameLength * timeScale;
		public static float time => (float)Host.now;
	}

	public enum KeyCode { None = 0, Space = 32, A = 97, D = 100, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// What the host fed for the current frame (see Host.SetTouch, Host.PressKey).
	public static class Input
	{
		public static int touchCount => Host.touches.Count;
		public static Touch GetTouch(int index) => Host.touches[index];
		public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
		/// <summary>
		/// Reads the same set as GetKeyDown, so a key fed for a frame is both down and up in that
		/// frame; in Unity the up comes in the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => Host.keys.Contains(key);
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here and defaulting to 1080 by 1920; in Unity width and height are read-only
		/// and give the real screen size.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { English = 10, Portuguese = 28, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		/// <summary>
		/// Unlike Unity, platform and systemLanguage are settable here.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static void Quit() { Host.quitRequested = true; }
		/// <summary>
		/// Only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		[Obsolete("Use QualitySettings.SetQualityLevel")]
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		public static void Log(object message, Object context) => Log(message);
		/// <summary>
		/// Goes to standard output with a prefix, not as an error entry as in Unity.
		/// </summary>
		public static void LogError(object message) => Log("ERROR: " + message);
	}

	// Kept in a plain text file, one "type<TAB>key<TAB>value" line per key, with \ TAB CR LF escaped.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, KeyValuePair<char, string>> values = new Dictionary<string, KeyValuePair<char, string>>();
		static bool loaded;
		static string path = "prefs.txt";

		public static string filePath { get => path; set { path = value; loaded = false; } }

		public static void Load()
		{
			values.Clear();
			loaded = true;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1)
					values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}
		public static void Save()
		{
			if (!loaded) Load();
			var sb = new StringBuilder();
			foreach (var kv in values)
				sb.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			File.WriteAllText(path, sb.ToString());
		}

		static void Set(string key, char type, string value)
		{
			if (!loaded) Load();
			values[key] = new KeyValuePair<char, string>(type, value);
			// Each set rewrites the whole file at once; Unity keeps changes in memory until Save
			// or quit.
			Save();
		}
		static string Get(string key, char type)
		{
			if (!loaded) Load();
			return values.TryGetValue(key, out var v) && v.Key == type ? v.Value : null;
		}

		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => int.TryParse(Get(key, 'i'), out int v) ? v : defaultValue;
		public static void SetString(string key, string value) => Set(key, 's', value ?? "");
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) { if (!loaded) Load(); return values.ContainsKey(key); }
		public static void DeleteAll() { if (!loaded) Load(); values.Clear(); Save(); }

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}

	// Editor-only drawing: does nothing here (OnDrawGizmos is never called).
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.SceneManagement
{
	// The load happens at the start of the next Host.Step.
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Host.QueueLoad(sceneName);
		public static void LoadScene(int sceneBuildIndex) => Host.QueueLoad(sceneBuildIndex);
	}
}
