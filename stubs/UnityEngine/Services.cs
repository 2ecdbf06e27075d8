// Stand-in for the Unity engine's services: Application (scene loads, URLs, quit, screenshots),
// PlayerPrefs (a key/value file in persistentDataPath), Resources (host prefabs, then files under
// Resources/), Debug, Time (simulated), Screen (a 720 x 1280 portrait phone), and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { return Engine.DataPath; } }
		public static SystemLanguage systemLanguage { get { return Engine.Language; } }
		public static string loadedLevelName { get { return Engine.SceneName; } }
		/// <summary>
		/// This only logs the address and opens nothing, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[url] " + url); }
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			// This writes a white image of the fixed screen size, not the rendered frame Unity
			// would capture.
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false).EncodeToPNG());
			Debug.Log("[screenshot] " + path);
		}
		public static void Quit()
		{
			Debug.Log("[app] quit");
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
		public static void LoadLevel(string name)
		{
			Debug.Log("[scene] load " + name);
			Engine.RequestScene(name);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			s_values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] p = line.Split(new[] { '\t' }, 3);
				if (p.Length < 3) continue;
				string key = Unescape(p[1]);
				if (p[0] == "i") s_values[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[0] == "f") s_values[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
				else s_values[key] = Unescape(p[2]);
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void SetString(string key, string value) { s_values[key] = value ?? ""; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetFloat(string key, float value) { s_values[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in s_values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
					: kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value);
				lines.Add(type + "\t" + Escape(kv.Key) + "\t" + value);
			}
			File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
		}

		/// <summary>Every key with its value, sorted by key (for the host's `prefs`).</summary>
		public static IEnumerable<KeyValuePair<string, object>> All()
		{
			var keys = new List<string>(s_values.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string k in keys) yield return new KeyValuePair<string, object>(k, s_values[k]);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		internal static void Reset() { s_loaded.Clear(); }
		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		static Object Load(string path, Type type)
		{
			Object asset;
			if (Engine.Assets.TryGetValue(path, out asset)) return asset;
			string key = type.Name + ":" + path;
			if (s_loaded.TryGetValue(key, out asset)) return asset;
			foreach (string ext in new[] { ".txt", ".json", ".csv", ".bytes" })
				if (File.Exists(Path.Combine(Folder, path + ext)))
					asset = new TextAsset(File.ReadAllText(Path.Combine(Folder, path + ext), Encoding.UTF8));
			if (asset == null && File.Exists(Path.Combine(Folder, path + ".png")))
			{
				var tex = new Texture2D(File.ReadAllBytes(Path.Combine(Folder, path + ".png")));
				tex.name = Path.GetFileName(path);
				asset = type == typeof(Sprite) ? (Object)new Sprite(tex) : tex;
			}
			if (asset == null) return null;
			asset.name = Path.GetFileName(path);
			s_loaded[key] = asset;
			return asset;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Write("[error] " + message); }
	}

	public static class Time
	{
		static float s_time, s_deltaTime, s_timeScale = 1f, s_realtime, s_unscaledDeltaTime;
		internal static void Reset() { s_time = 0; s_deltaTime = 0; s_timeScale = 1f; s_realtime = 0; s_unscaledDeltaTime = 0; }
		internal static void Advance(float frame)
		{
			s_unscaledDeltaTime = frame;
			s_deltaTime = frame * s_timeScale;
			s_time += s_deltaTime;
			s_realtime += frame;
		}
		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
		/// <summary>
		/// This grows only by the simulated frame times passed to Advance. Unity's
		/// realtimeSinceStartup follows the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static int frameCount { get { return Engine.Frame; } }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
	// Unity 4 legacy-networking [RPC]: marks the methods Photon may call by name.
	public sealed class RPC : Attribute { }

	public enum SystemLanguage { English = 10, Japanese = 22, ChineseSimplified = 40 }
	public enum KeyCode { Escape = 27, Home = 278 }
	public enum WrapMode { Once = 1, Loop = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum ScaleMode { StretchToFill = 0, ScaleToFit = 2 }
}
