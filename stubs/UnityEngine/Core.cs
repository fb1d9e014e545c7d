// Stand-in for UnityEngine's Time, Debug, Application, Input, Cursor, Screen and the inspector attributes.
// Time advances by the frame's step; Debug prints to the console; the host sets the mouse and keys.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float now, real, delta;
		static int frames;
		public static float timeScale = 1f;
		public static float time { get { return now; } }
		public static float deltaTime { get { return delta * timeScale; } }
		public static float unscaledDeltaTime { get { return delta; } }
		public static float unscaledTime { get { return real; } }
		public static float realtimeSinceStartup { get { return real; } }
		public static float timeSinceLevelLoad { get { return now; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return frames; } }
		internal static void Advance(float dt) { delta = dt; real += dt; now += dt * timeScale; frames++; }
		internal static void Reset() { now = real = delta = 0f; frames = 0; timeScale = 1f; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		static void Write(LogType type, string text)
		{
			Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
			Application.RaiseLog(text, type);
		}
		public static void Log(object message) { Write(LogType.Log, Convert.ToString(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { Write(LogType.Exception, e.ToString()); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Convert.ToString(message)); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void Break() { }
	}

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string text, LogType type) { if (logMessageReceived != null) logMessageReceived(text, "", type); }
		public static bool isPlaying { get { return true; } }
		public static void Quit() { quitRequested = true; }
		public static bool quitRequested;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static int changedFrame = -1;
		public static Vector3 mousePosition { get; private set; }

		// Set by the host's typed commands (not a Unity API).
		public static void SetMousePosition(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		public static void SetKey(KeyCode key, bool pressed)
		{
			Flush();
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
			changedFrame = Time.frameCount;
		}
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); mousePosition = Vector3.zero; }
		// Down and up hold for the frame after the change.
		static void Flush() { if (Time.frameCount > changedFrame + 1) { down.Clear(); up.Clear(); } }

		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { Flush(); return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { Flush(); return up.Contains(KeyCode.Mouse0 + button); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { Flush(); return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { Flush(); return up.Contains(key); }
		public static bool GetKeyDown(string key) { KeyCode k; return Enum.TryParse(key, true, out k) && GetKeyDown(k); }
		public static bool anyKeyDown { get { Flush(); return down.Count > 0; } }
		public static int touchCount { get { return 0; } }
		public static float GetAxis(string axis) { return 0f; }
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get { return 96f; } }
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
