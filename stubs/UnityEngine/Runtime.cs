// Stand-in for the Unity engine: time, input, the log, scenes, saved preferences, resources,
// screen and render settings, random numbers and touches, plainly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's engine statics for a host that steps frames itself; the host fills Input's
	/// pending keys, axes, click and text, which BeginFrame turns into presses seen for one frame.
	/// </summary>
	public static class Time
	{
		/// <summary>
		/// Starts at Engine.FrameTime and changes only when the host sets it, where Unity measures
		/// every real frame.
		/// </summary>
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, Mouse0
	}

	// The host sets the keys, axes, mouse button and typed text; a press is seen for one frame.
	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mousePressed;
		internal static string typed = "";
		static bool mouseDown;

		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(pressed);
			up = new HashSet<KeyCode>(released);
			held.UnionWith(pressed);
			held.ExceptWith(released);
			pressed.Clear(); released.Clear();
			mouseDown = mousePressed;
			mousePressed = false;
			inputString = typed;
			typed = "";
		}

		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			mouseDown = false;
			inputString = "";
		}

		internal static void Clear()
		{
			EndFrame();
			held.Clear(); pressed.Clear(); released.Clear(); axes.Clear();
			mousePressed = false;
			typed = "";
		}

		static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool anyKey { get { return held.Count > 0 || inputString.Length > 0; } }
		public static string inputString { get; private set; } = "";
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		/// <summary>
		/// Arrow keys give -1, 0 or 1 at once here, with none of the smoothing that Unity applies
		/// to GetAxis.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			if (axes.TryGetValue(axisName, out value)) return value;
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.loadedScene; } }

		// The scene loads at the end of the frame.
		public static void LoadLevel(string name) { Engine.RequestScene(name); }

		/// <summary>
		/// Only writes the address to the log, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	// Kept in a plain text file of "key=value" lines: UNITY_PLAYERPREFS, else PlayerPrefs.txt.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;

		static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int split = line.IndexOf('=');
						if (split > 0) values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1), CultureInfo.InvariantCulture);
					}
				return values;
			}
		}

		public static int GetInt(string key) { int value; return Values.TryGetValue(key, out value) ? value : 0; }

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			return Engine.resources.TryGetValue(path, out asset) ? asset : null;
		}
	}

	public static class Screen
	{
		public static bool lockCursor { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		// The maximum is excluded.
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}
}
