// Stand-in for UnityEngine.Application's scene loading and paths, SceneManagement, PlayerPrefs (a file in the folder
// named by GAME_DATA_DIR), Resources (files under the game's Resources folder) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static partial class Application
	{
		public static readonly List<string> SceneOrder = new List<string>();
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
		public static void LoadLevel(string name) { EngineLoop.LoadScene(name); }
		public static void LoadLevel(int index) { EngineLoop.LoadScene(SceneOrder[index]); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }

		public static string dataDirectory
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string persistentDataPath { get { return dataDirectory; } }
		public static string temporaryCachePath { get { return dataDirectory; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.dataDirectory, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('\t');
						if (i > 0) values[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}
		static void Put(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}
		// Forgets what was read, so the file is read again (a restarted program).
		public static void Reload() { values = null; }
		public static void SetInt(string key, int value) { Put(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Put(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Put(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			float v;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] data) { this.data = data; }
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", "" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static string Root
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object o;
			if (loaded.TryGetValue(key, out o) && o) return o;
			o = Find(path, type);
			if (o != null) { o.name = Path.GetFileName(path); loaded[key] = o; }
			return o;
		}
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path), isDone = true }; }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path), isDone = true }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		public static void UnloadAsset(Object asset) { }

		static Object Find(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(file + ".prefab")) return Prefab.Read(file + ".prefab");
			if (type.IsSubclassOf(typeof(Component)) && File.Exists(file + ".prefab")) return Prefab.Read(file + ".prefab").GetComponent(type);
			if (type == typeof(GameObject)) return null;
			if (type == typeof(Object) || type == typeof(TextAsset))
				foreach (string ext in textExtensions)
					if (File.Exists(file + ext) && !Directory.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext));
			if (type == typeof(TextAsset)) return null;
			if (type.IsSubclassOf(typeof(Component)))
			{
				// A component type asks for the prefab's component; a missing one (an atlas, a font) is a placeholder.
				GameObject go = File.Exists(file + ".prefab") ? Prefab.Read(file + ".prefab") : Prefab.Create(Path.GetFileName(path), type);
				return go.GetComponent(type);
			}
			return Placeholder(type, path);
		}

		// Missing art (a texture, a sound, a material, ...) is a blank placeholder named after its path.
		public static Object Placeholder(Type type, string path)
		{
			if (type == typeof(Object)) type = typeof(Texture2D);
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			Object o = ctor != null ? (Object)ctor.Invoke(null) : null;
			if (o != null) o.name = Path.GetFileName(path);
			return o;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get { return Application.SceneOrder.IndexOf(name); } }
		public bool isLoaded { get { return name != null; } }
	}
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		static Scene active;
		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
		internal static void SetActive(string name) { active = new Scene { name = name }; }
		internal static void RaiseLoaded() { if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single); }
		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(string name) { EngineLoop.LoadScene(name); }
		public static void LoadScene(int index) { EngineLoop.LoadScene(Application.SceneOrder[index]); }
		public static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.LoadScene(name);
			EngineLoop.WhenLoaded(op);
			return op;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);
	public delegate void UnityAction<T0, T1>(T0 a, T1 b);
}
