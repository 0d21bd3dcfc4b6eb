// Stands in for the Unity engine (4.x API): Application, Time, Screen, PlayerPrefs, Debug, Input,
// GUI and Gizmos. What the host sets (input, screen, clicks, typed text) is read by the game; what
// the game shows or asks of the platform is recorded for the host to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");

		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate;

		/// <summary>A folder the host can set; created when read.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			// Unity's persistentDataPath has no setter; here the host can move it, and reading it
			// also creates the folder.
			set { dataPath = value; }
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name, -1, false); }
		public static void LoadLevel(int index) { Engine.LoadLevel(null, index, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevel(name, -1, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadLevel(null, index, false); }
		public static void LoadLevelAdditive(string name) { Engine.LoadLevel(name, -1, true); }
		public static void LoadLevelAdditive(int index) { Engine.LoadLevel(null, index, true); }
		/// <summary>
		/// OpenURL, Quit and CaptureScreenshot only record the call for the host. Unity instead
		/// opens the link, quits the player or writes the image file.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
		public static void Quit() { Engine.QuitCalled = true; }
		public static void CaptureScreenshot(string filename) { Engine.Screenshots.Add(filename); }
	}

	public static class Time
	{
		static float levelLoadTime;

		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Unity smooths deltaTime over several frames; here this is simply the last frame's
		/// deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded() { levelLoadTime = time; }

		internal static void Reset()
		{
			timeScale = 1f; time = deltaTime = levelLoadTime = 0f; frameCount = 0;
		}
	}

	/// <summary>The audio clock, on the stand-in's frame time.</summary>
	public static class AudioSettings
	{
		/// <summary>
		/// Unity's dspTime runs on the audio clock and ignores timeScale. Here it follows
		/// Time.time, so it stops when timeScale is 0.
		/// </summary>
		public static double dspTime { get { return Time.time; } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;

		/// <summary>Host side: the screen's size in pixels.</summary>
		public static void SetSize(int w, int h) { width = w; height = h; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Values live only in this dictionary and Save does nothing, so nothing outlasts the
		/// process; Unity writes PlayerPrefs to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		/// <summary>
		/// DrawLine draws nothing here, unlike Unity, which draws the line in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None, A = 97, Escape = 27, Space = 32, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2 }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool multiTouchEnabled = true;

		/// <summary>Host side: this frame's touches (cleared after the frame).</summary>
		public static void SetTouches(params Touch[] touches) { touchList = touches; }
		/// <summary>Host side: hold or release a key; mouse buttons are KeyCode.Mouse0..2.</summary>
		public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool isHeld) { SetKey(KeyCode.Mouse0 + button, isHeld); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// An axis never set gives 0 here; Unity throws an ArgumentException for an axis not set up
		/// in its input manager.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			down.UnionWith(held.Except(heldBefore));
			up.UnionWith(heldBefore.Except(held));
			heldBefore.Clear(); heldBefore.UnionWith(held);
		}

		internal static void EndFrame() { touchList = new Touch[0]; }

		internal static void Reset()
		{
			held.Clear(); heldBefore.Clear(); down.Clear(); up.Clear(); axes.Clear();
			touchList = new Touch[0]; mousePosition = acceleration = Vector3.zero;
		}
	}

	/// <summary>What OnGUI showed: kind (Label, Box, Button, TextField, DrawTexture), its rect on
	/// the screen and its text.</summary>
	public struct GuiRecord
	{
		public string kind, text;
		public Rect rect;
		public Texture texture;
	}

	public static class GUI
	{
		static readonly List<Vector2> groups = new List<Vector2>();
		static readonly List<Vector2> clicks = new List<Vector2>(), clicksNow = new List<Vector2>();
		static readonly Dictionary<Vector2, string> typed = new Dictionary<Vector2, string>(), typedNow = new Dictionary<Vector2, string>();

		/// <summary>What the last frame's OnGUI showed.</summary>
		public static readonly List<GuiRecord> Shown = new List<GuiRecord>();
		public static Color color = Color.white;

		/// <summary>Host side: a click at this GUI point (y from the top) in the next frame.</summary>
		public static void Click(Vector2 point) { clicks.Add(point); }
		/// <summary>Host side: text typed into the text field at this point, in the next frame.</summary>
		public static void Type(Vector2 point, string text) { typed[point] = text; }

		internal static void BeginFrame()
		{
			Shown.Clear(); groups.Clear();
			clicksNow.Clear(); clicksNow.AddRange(clicks); clicks.Clear();
			typedNow.Clear(); foreach (var t in typed) typedNow[t.Key] = t.Value; typed.Clear();
		}

		internal static void Reset() { BeginFrame(); BeginFrame(); }

		static Rect Place(Rect r)
		{
			foreach (Vector2 g in groups) { r.x += g.x; r.y += g.y; }
			return r;
		}

		static void Record(string kind, Rect r, string text, Texture tex = null)
		{
			Shown.Add(new GuiRecord { kind = kind, rect = Place(r), text = text, texture = tex });
		}

		public static void Label(Rect r, string text) { Record("Label", r, text); }
		/// <summary>
		/// The style is ignored here; Unity draws the label with it.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text); }
		public static void Box(Rect r, string text) { Record("Box", r, text); }
		public static void DrawTexture(Rect r, Texture image) { Record("DrawTexture", r, null, image); }
		/// <summary>
		/// Scale mode, blending and aspect are ignored here; Unity uses them to fit the image into
		/// the rect.
		/// </summary>
		public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode) { DrawTexture(r, image); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(r, image); }

		public static bool Button(Rect r, string text)
		{
			Record("Button", r, text);
			Rect placed = Place(r);
			return clicksNow.Any(p => placed.Contains(p));
		}

		public static string TextField(Rect r, string text)
		{
			Rect placed = Place(r);
			foreach (var t in typedNow) if (placed.Contains(t.Key)) text = t.Value;
			Record("TextField", r, text);
			return text;
		}

		public static void BeginGroup(Rect r) { groups.Add(new Vector2(r.x, r.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.RemoveAt(groups.Count - 1); }
	}

	public class GUIStyle { }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Gizmos draw nothing here, unlike Unity's scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
