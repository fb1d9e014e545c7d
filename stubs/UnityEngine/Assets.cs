// Stand-in for UnityEngine's WWW, AssetBundle, AssetBundleRequest, ParticleSystem and ScriptableObject.
// - WWW does a real GET on a background task: http(s) through System.Net.Http, file:// (or a plain path) from the disk;
//   `yield return www` waits until it is done. A file:// URL naming a folder is an asset bundle (www.assetBundle).
// - An AssetBundle is a folder of plain files (001_Assets/AssetBundles/<BundleName>/): AssetBundle.LoadFromFile(folder)
//   or WWW.LoadFromCacheOrDownload("file://" + folder, version) opens one. LoadAsset<T>(name) finds the file by its
//   name with or without its extension: a `.prefab` text file is a prefab (see Prefab), a text file is a TextAsset, a
//   ScriptableObject type with a static FromText(name, text) (such as SkeletonDataAsset) is read from its text, a
//   texture keeps the file's bytes; missing art (Texture, AudioClip, Material, ...) is a blank placeholder named after
//   it, a missing prefab or text is null, as in Unity.
// - A ParticleSystem plays for `duration` seconds (1 by default; forever when `loop`) from Play; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		float startedAt = -1f;
		bool playing;

		public bool isPlaying { get { return playing && (loop || Time.time - startedAt < duration); } }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { startedAt = Time.time; playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { }
		public bool IsAlive() { return isPlaying; }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly string requestUrl;
		volatile bool done;
		float progressValue;
		byte[] data;
		string errorText;
		string folder;
		AssetBundle bundle;
		Texture2D textureValue;

		public WWW(string url)
		{
			requestUrl = url;
			Task.Run(() => Fetch());
		}

		// Unity caches downloaded bundles by version; a bundle here is a folder, opened as it is.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		async Task Fetch()
		{
			try
			{
				string path = LocalPath(requestUrl);
				if (path != null)
				{
					if (Directory.Exists(path)) folder = path;
					else if (File.Exists(path)) data = File.ReadAllBytes(path);
					else errorText = "Couldn't open file " + path;
				}
				else
				{
					using (HttpResponseMessage response = await http.GetAsync(requestUrl).ConfigureAwait(false))
					{
						progressValue = 0.5f;
						data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				errorText = inner.Message;
			}
			progressValue = 1f;
			done = true;
		}

		// The local path of a file:// URL or of a URL without a scheme; null for http(s).
		static string LocalPath(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				Uri uri;
				return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.LocalPath : url.Substring(7);
			}
			return url.Contains("://") ? null : url;
		}

		public override bool keepWaiting { get { return !done; } }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : progressValue; } }
		public string url { get { return requestUrl; } }
		public string error { get { return done ? errorText : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public Texture2D texture
		{
			get
			{
				if (textureValue == null)
				{
					textureValue = new Texture2D(2, 2);
					textureValue.name = Path.GetFileName(requestUrl);
					textureValue.LoadImage(bytes);
				}
				return textureValue;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && folder != null) bundle = AssetBundle.LoadFromFile(folder);
				if (bundle == null && done) Debug.LogError("The AssetBundle '" + requestUrl + "' can't be loaded: it is not a bundle folder.");
				return bundle;
			}
		}
		public void Dispose() { data = null; }
	}

	public class AssetBundle : Object
	{
		static readonly Dictionary<string, AssetBundle> open = new Dictionary<string, AssetBundle>();
		readonly string folder;
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		AssetBundle(string folder) { this.folder = folder; name = Path.GetFileName(folder.TrimEnd('/', '\\')); }

		// Opens the bundle kept in that folder; null (with an error, as in Unity) when it is missing or already open.
		public static AssetBundle LoadFromFile(string path)
		{
			string full = Path.GetFullPath(path);
			if (!Directory.Exists(full)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			AssetBundle b;
			if (open.TryGetValue(full, out b) && b)
			{
				Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			b = new AssetBundle(full);
			open[full] = b;
			return b;
		}

		public Object mainAsset { get { string[] names = GetAllAssetNames(); return names.Length > 0 ? LoadAsset(names[0]) : null; } }
		public string[] GetAllAssetNames()
		{
			List<string> names = new List<string>();
			foreach (string f in Directory.GetFiles(folder)) names.Add(Path.GetFileName(f));
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}
		public bool Contains(string assetName) { return FindFile(assetName, typeof(Object)) != null; }

		public Object LoadAsset(string assetName) { return LoadAsset(assetName, typeof(Object)); }
		public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName, typeof(T)) as T; }
		public Object LoadAsset(string assetName, Type type)
		{
			if (destroyed) throw new InvalidOperationException("The AssetBundle has been unloaded.");
			string key = type.FullName + ":" + assetName;
			Object o;
			if (loaded.TryGetValue(key, out o) && o) return o;
			o = Read(assetName, type);
			if (o != null) loaded[key] = o;
			return o;
		}
		public AssetBundleRequest LoadAssetAsync(string assetName) { return LoadAssetAsync(assetName, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : Object { return LoadAssetAsync(assetName, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
		{
			Object o = LoadAsset(assetName, type);
			return new AssetBundleRequest { asset = o, allAssets = o == null ? new Object[0] : new[] { o }, isDone = true };
		}
		public Object[] LoadAllAssets()
		{
			List<Object> all = new List<Object>();
			foreach (string n in GetAllAssetNames()) { Object o = LoadAsset(n); if (o != null) all.Add(o); }
			return all.ToArray();
		}
		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> all = new List<T>();
			foreach (string n in GetAllAssetNames()) { T o = LoadAsset<T>(n); if (o != null) all.Add(o); }
			return all.ToArray();
		}

		// Closes the bundle; with true, what was loaded from it is destroyed too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) if (o) DestroyImmediate(o);
			loaded.Clear();
			open.Remove(folder);
			destroyed = true;
		}

		// The file of that name, else one with that name and another extension: the .prefab for a prefab or component,
		// another for anything else (a prefab first when any type will do).
		string FindFile(string assetName, Type type)
		{
			string file = Path.Combine(folder, Path.GetFileName(assetName));
			if (File.Exists(file)) return file;
			string bare = Path.GetFileNameWithoutExtension(assetName);
			List<string> found = new List<string>();
			foreach (string f in Directory.GetFiles(folder))
				if (string.Equals(Path.GetFileName(f), Path.GetFileName(assetName), StringComparison.OrdinalIgnoreCase)) return f;
				else if (string.Equals(Path.GetFileNameWithoutExtension(f), bare, StringComparison.OrdinalIgnoreCase)) found.Add(f);
			found.Sort(StringComparer.Ordinal);
			bool wantsPrefab = type == typeof(GameObject) || type.IsSubclassOf(typeof(Component));
			foreach (string f in found) if (IsPrefab(f) && (wantsPrefab || type == typeof(Object))) return f;
			foreach (string f in found) if (!IsPrefab(f) && !wantsPrefab) return f;
			return null;
		}
		static bool IsPrefab(string file) { return file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase); }

		Object Read(string assetName, Type type)
		{
			string file = FindFile(assetName, type);
			string assetBase = Path.GetFileNameWithoutExtension(assetName);
			if (file != null && IsPrefab(file)
				&& (type == typeof(Object) || type == typeof(GameObject) || type.IsSubclassOf(typeof(Component))))
			{
				GameObject prefab = Prefab.Read(file);
				prefab.name = assetBase;
				if (!type.IsSubclassOf(typeof(Component))) return prefab;
				return prefab.GetComponent(type);
			}
			if (type == typeof(GameObject) || type.IsSubclassOf(typeof(Component))) return null;
			MethodInfo fromText = type.GetMethod("FromText", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string), typeof(string) }, null);
			if (fromText != null && typeof(Object).IsAssignableFrom(fromText.ReturnType))
				return file == null ? null : (Object)fromText.Invoke(null, new object[] { assetBase, File.ReadAllText(file).TrimStart('\uFEFF') });
			if (typeof(Texture).IsAssignableFrom(type) || (type == typeof(Object) && file != null && IsImage(file)))
			{
				Texture2D t = new Texture2D(2, 2);
				t.name = assetBase;
				if (file != null) t.LoadImage(File.ReadAllBytes(file));
				return t;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				if (file == null) return null;
				TextAsset text = new TextAsset(File.ReadAllBytes(file));
				text.name = assetBase;
				return text;
			}
			return Resources.Placeholder(type, assetBase);
		}
		static bool IsImage(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			return ext == ".png" || ext == ".jpg" || ext == ".jpeg";
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
		public Object[] allAssets { get; internal set; }
	}
}
