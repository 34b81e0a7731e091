// Stand-in for the Unity engine's services: time, input, screen, application, prefs, resources, log, audio, rendering shells.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
		internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
	}

	public enum KeyCode { None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, Menu = 319, Mouse0 = 323, Mouse1, Mouse2 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input as the host types it: keys pressed this frame, keys held, the mouse and touches.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), pressedKeys = new HashSet<KeyCode>();
		static readonly bool[] mouseDown = new bool[3], mouseHeld = new bool[3];
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
		public static Vector3 mousePosition { get; set; }

		/// <summary>Host side: press a key (down and held this frame, up the next), or hold it until released.</summary>
		public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); pressedKeys.Add(k); }
		public static void HoldKey(KeyCode k, bool hold) { if (hold) { down.Add(k); held.Add(k); } else held.Remove(k); }
		/// <summary>Host side: a mouse button goes down (held) or up at the current mousePosition.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed) { mouseDown[button] = true; mouseHeld[button] = true; }
			else mouseHeld[button] = false;
		}
		/// <summary>Host side: a click, the button down (and held) this frame and up the next.</summary>
		public static void Click(int button) { SetMouseButton(button, true); releaseNext[button] = true; }
		static readonly bool[] releaseNext = new bool[3];
		/// <summary>Host side: the touches of the coming frame.</summary>
		public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }
		/// <summary>Host side: the touches of the frames after the coming one, one array a frame (a drag).</summary>
		public static void QueueTouches(params Touch[][] frames) { foreach (Touch[] f in frames) touchFrames.Enqueue(f); }

		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		/// <summary>
		/// Always 0, unlike Unity, which reads the named axis from its input settings.
		/// </summary>
		public static float GetAxis(string axis) { return 0; }
		public static bool multiTouchEnabled { get; set; }

		internal static void EndFrame()
		{
			down.Clear();
			held.ExceptWith(pressedKeys);
			pressedKeys.Clear();
			for (int i = 0; i < 3; i++)
			{
				mouseDown[i] = false;
				if (releaseNext[i]) { releaseNext[i] = false; mouseHeld[i] = false; }
			}
			for (int i = 0; i < touchList.Count; i++)
				if (touchList[i].phase == TouchPhase.Ended || touchList[i].phase == TouchPhase.Canceled) touchList.RemoveAt(i--);
			if (touchFrames.Count > 0) SetTouches(touchFrames.Dequeue());
		}
		internal static void Reset() { touchFrames.Clear(); held.Clear(); pressedKeys.Clear(); EndFrame(); touchList.Clear(); for (int i = 0; i < 3; i++) mouseHeld[i] = false; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width { get; private set; } = 854;
		public static int height { get; private set; } = 480;
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// The new size shows at once, unlike Unity, where the switch happens when the current
		/// frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Application
	{
		public static bool runInBackground { get; set; }
		public static bool isQuitting { get; private set; }
		public static string loadedLevelName { get { return EngineHost.SceneName; } }
		public static string streamingAssetsPath { get; set; } = "StreamingAssets";
		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.LoadLevelAsync(name); }
		/// <summary>
		/// Nothing stops: the flag is set and the call logged, unlike Unity, which closes the
		/// player.
		/// </summary>
		public static void Quit() { isQuitting = true; EngineHost.Log("[engine] Application.Quit"); }
		public static void OpenURL(string url) { EngineHost.Log("[engine] OpenURL " + url); }
		internal static void Reset() { isQuitting = false; }
	}

	/// <summary>Preferences kept in a file (FilePath), or in memory when none is set.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;
		public static string FilePath
		{
			get { return path; }
			set
			{
				path = value; values.Clear();
				if (path != null && File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
			}
		}
		static void Save()
		{
			if (path == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value.Replace("\n", "\\n"));
			File.WriteAllLines(path, lines);
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) { return values.TryGetValue(key, out string v) ? v : def; }
		/// <summary>
		/// Each set rewrites the whole file at once, unlike Unity, which writes prefs on
		/// PlayerPrefs.Save or when the application quits.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float def)
		{
			return values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : def;
		}
		public static void SetFloat(string key, float value) { values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); Save(); }
	}

	/// <summary>Assets under Resources paths, registered by the host the way the project folder would hold them.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Register(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
		/// <summary>
		/// The returned operation is already done and nothing is unloaded, unlike Unity, which
		/// frees unreferenced assets asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
		public static void UnloadAsset(Object asset) { }
		internal static void Reset() { assets.Clear(); }
	}

	public class AsyncOperation : YieldInstruction, IYieldWait
	{
		internal bool done;
		internal float loaded;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1 : loaded; } }
		/// <summary>
		/// Stored but never read, unlike Unity, where false holds a scene load at 0.9 progress
		/// until it is set back to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		bool IYieldWait.keepWaiting { get { return !done; } }
	}

	/// <summary>The downloaded-bundle cache, keyed by URL and version; CleanCache empties it.</summary>
	public static partial class Caching
	{
		internal static readonly Dictionary<string, object> cache = new Dictionary<string, object>();
		public static int cleanCount { get; private set; }
		public static bool CleanCache()
		{
			cache.Clear();
			cleanCount++;
			EngineHost.Log("[engine] Caching.CleanCache");
			return true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { EngineHost.Log("Error: " + message); }
		/// <summary>
		/// No line is drawn, unlike Unity, which shows it in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }
	public class Event
	{
		public static Event current { get; set; }
		public EventType type;
	}

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
		public float length { get; set; } = 1;
	}

	/// <summary>Audio is a device: the source keeps clip, volume, loop and playing state and plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Plays nothing; isPlaying stays true until Stop or Pause, unlike Unity, where it turns
		/// false when a clip without loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int sortingOrder;
	}

	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
