// Stand-in for Unity's Application, PlayerPrefs (in memory), Screen, SystemInfo, Debug and Input
// (set by the host for the next frame), with the enums and attributes the scripts name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Fixed at false here, so editor-only branches never run; Unity reports true when running
		/// inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath { get; set; }
		/// <summary>True once Quit was called; the host ends its run.</summary>
		public static bool quitting { get; private set; }

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void LoadLevel(int index) { Engine.RequestLevel(Engine.BuildLevels[index]); }
		/// <summary>
		/// The returned operation reports done at once, while the level itself loads only at the
		/// end of the frame; Unity's operation reports done only when loading has finished.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }

		/// <summary>
		/// Nothing shuts down here: Quit only raises the flag and sends OnApplicationQuit to every
		/// behaviour, and then frames keep running until the host stops.
		/// </summary>
		public static void Quit()
		{
			quitting = true;
			foreach (GameObject g in Engine.Objects.Where(g => g.Live))
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) b.Send("OnApplicationQuit");
			Console.WriteLine("[engine] application quit");
		}

		/// <summary>Writes a PNG of the screen, as a device does, under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			// Encodes a newly created texture of the screen's size, written at once, not the
			// rendered frame that Unity would capture.
			var tex = new Texture2D(Screen.width, Screen.height);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), tex.EncodeToPNG());
		}

		internal static void Log(string message, LogType type)
		{
			Console.WriteLine(message);
			logMessageReceived?.Invoke(message, string.Empty, type);
		}

		internal static void Reset()
		{
			loadedLevelName = string.Empty;
			loadedLevel = 0;
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
			quitting = false;
			logMessageReceived = null;
			persistentDataPath = Path.Combine(Path.GetTempPath(), "engine-data-" + Environment.ProcessId);
			if (Directory.Exists(persistentDataPath)) Directory.Delete(persistentDataPath, true);
			Directory.CreateDirectory(persistentDataPath);
		}

		static Application() { Reset(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message?.ToString(), LogType.Log); }
		public static void LogWarning(object message) { Application.Log(message?.ToString(), LogType.Warning); }
		public static void LogError(object message) { Application.Log(message?.ToString(), LogType.Error); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Does nothing, so prefs live only in memory and are lost when the process ends; Unity
		/// writes them to disk.
		/// </summary>
		public static void Save() { }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in Device";
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input for the next frame, set by the host and cleared after that frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseButtonUp;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static string inputString = string.Empty;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Only button 0 can ever report up here; Unity tracks the other mouse buttons as well.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseButtonUp; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		internal static void Clear()
		{
			touches = new Touch[0];
			mouseButtonUp = false;
			keys.Clear();
			inputString = string.Empty;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape, Return, Space, Backspace }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxPlayer }
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8 }
	public enum SystemLanguage { English, Korean, French, Chinese, Spanish, Thai, Slovenian, German, Japanese, Italian, Unknown }
	public enum TextureFormat { RGB24, ARGB32, RGBA32 }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}

namespace UnityEngine.SceneManagement
{
	// Empty: the scripts only name this namespace.
	public static class SceneManager { }
}

namespace UnityEngine.UI
{
	// Empty: the scripts only name this namespace.
	public static class UIStandIn { }
}
