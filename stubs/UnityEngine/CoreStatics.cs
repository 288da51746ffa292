// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// Time, Application, Screen, Input, Debug, PlayerPrefs (kept in a file) and Resources (files shipped in src/Resources).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float unscaledTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float timeScale { get; set; } = 1f;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static int frameCount { get; internal set; }

	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, tvOS = 31 }

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		public static bool isPlaying { get; internal set; } = true;

		public static bool isEditor { get; internal set; }

		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

		public static int targetFrameRate { get; set; } = -1;

	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; internal set; } = 1920;

		public static int height { get; internal set; } = 1080;

		public static float dpi { get; internal set; } = 96f;

		public static bool fullScreen { get; set; } = true;

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public float deltaTime { get; set; }

		public TouchPhase phase { get; set; }
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }

		public Quaternion attitude { get; internal set; } = Quaternion.identity;

		public Vector3 gravity { get; internal set; } = new Vector3(0f, -1f, 0f);

		public Vector3 userAcceleration { get; internal set; }

	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public static class Input
	{
		internal static readonly bool[] mouseButtons = new bool[3];
		static readonly bool[] mouseButtonsLastFrame = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		static readonly HashSet<string> buttonsLastFrame = new HashSet<string>();
		internal static Touch[] touchList = new Touch[0];
		static readonly Gyroscope gyroscope = new Gyroscope();

		public static Vector3 mousePosition { get; internal set; }

		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 acceleration { get; internal set; }

		public static Gyroscope gyro { get { return gyroscope; } }

		public static int touchCount { get { return touchList.Length; } }

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetMouseButton(int button) { return mouseButtons[button]; }

		public static bool GetMouseButtonDown(int button) { return mouseButtons[button] && !mouseButtonsLastFrame[button]; }

		public static bool GetMouseButtonUp(int button) { return !mouseButtons[button] && mouseButtonsLastFrame[button]; }

		/// <summary>
		/// An axis or button the host never set reads as 0 or false here, unlike Unity, which
		/// throws an ArgumentException for a name not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		public static bool GetButton(string buttonName) { bool v; return buttons.TryGetValue(buttonName, out v) && v; }

		public static bool GetButtonDown(string buttonName) { return GetButton(buttonName) && !buttonsLastFrame.Contains(buttonName); }

		internal static void EndFrame()
		{
			Array.Copy(mouseButtons, mouseButtonsLastFrame, mouseButtons.Length);
			buttonsLastFrame.Clear();
			foreach (var pair in buttons)
				if (pair.Value)
					buttonsLastFrame.Add(pair.Key);
		}

		internal static void Reset()
		{
			Array.Clear(mouseButtons, 0, mouseButtons.Length);
			Array.Clear(mouseButtonsLastFrame, 0, mouseButtonsLastFrame.Length);
			axes.Clear();
			buttons.Clear();
			buttonsLastFrame.Clear();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void Log(object message, Object context) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogWarning(object message, Object context) { Console.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

		public static void LogError(object message, Object context) { Console.Error.WriteLine("Error: " + message); }

		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }

		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

	}

	// Keeps its keys in a file outside the repository, as Unity keeps them outside the game, so a save survives a restart.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedPath;

		internal static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity3d-standin", "PlayerPrefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedPath != path)
				{
					values = new Dictionary<string, string>();
					loadedPath = path;
					if (File.Exists(path))
						foreach (var line in File.ReadAllLines(path))
						{
							var tab = line.IndexOf('\t');
							if (tab > 0)
								values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			var lines = new List<string>();
			foreach (var pair in Values)
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			File.WriteAllLines(path, lines);
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Every set rewrites the whole file at once in this stub, whereas Unity keeps changes
			// in memory until Save is called or the application quits.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			float f;
			return Values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	// Reads the files shipped in src/Resources, copied beside the build.
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		/// <summary>
		/// Only text loads in this stub: the first file matching the name with any extension is
		/// read as a TextAsset, and a request for another type gives null, unlike Unity, which
		/// loads any asset type.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			var full = Path.Combine(root, path);
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			foreach (var file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			return null;
		}

		/// <summary>
		/// Frees nothing in this stub, and the operation reports progress 1 at once, unlike Unity,
		/// which unloads unused assets over time.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction
	{

		public float progress { get { return 1f; } }
	}
}
