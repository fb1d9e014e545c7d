using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using QualaNor.TemplatePattern;
using UnityEngine;

namespace QualaNor
{
	/// <summary>
	/// Hands out the assets in the game's asset bundles and downloads the bundles by group.
	/// A bundle is a folder of plain files (see DownloadManager): a text table is a text file, a prefab is a
	/// prefab text file (as under Resources), a picture is its image file. Art that is not there (a texture, a
	/// material, Spine data) is a blank placeholder named after the file, as Resources gives; a missing text or
	/// prefab is null.
	/// The groups that the download screen fetches are told by the bundle's name: card pictures "&lt;id&gt;.assetBundle",
	/// character prefabs "Z&lt;id&gt;.assetBundle", voices "Voice*", the tutorial's "Prologue*" and "*_Low.assetBundle",
	/// and the resources: every other bundle.
	/// </summary>
	public class ResourceManager : MonoBehaviourSingleton<ResourceManager>
	{
		private enum BundleGroup { Card, CharacPrefab, Voice, Tuto, Resource }

		private static readonly string[] textExtensions = { "", ".txt", ".json", ".bytes", ".csv", ".xml" };

		// How far the last group download is, from 0 to 1.
		public float progressBundleDown;

		// The assets taken from each loaded bundle, by bundle name, then by type and file name.
		private readonly Dictionary<string, Dictionary<string, UnityEngine.Object>> loaded =
			new Dictionary<string, Dictionary<string, UnityEngine.Object>>();

		/// <summary>
		/// The asset fileName of the bundle (loaded from its folder if need be). With unloadBundle the bundle is
		/// unloaded afterwards, keeping the asset (AssetBundle.Unload(false)); without it, the bundle stays loaded and
		/// later loads of the asset give the same object until the bundle is unloaded.
		/// </summary>
		public T LoadFromBundle<T>(string bundleName, string fileName, bool unloadBundle = true) where T : UnityEngine.Object
		{
			Dictionary<string, UnityEngine.Object> assets;
			if (!loaded.TryGetValue(bundleName, out assets))
			{
				assets = new Dictionary<string, UnityEngine.Object>();
				loaded[bundleName] = assets;
			}

			string key = typeof(T).Name + ":" + fileName;
			UnityEngine.Object asset;
			if (!assets.TryGetValue(key, out asset) || asset == null)
			{
				asset = ReadAsset(bundleName, fileName, typeof(T));
				if (asset != null)
					assets[key] = asset;
			}

			if (unloadBundle)
				UnloadAssetBundle(bundleName, false);
			return asset as T;
		}

		/// <summary>
		/// Unloads the bundle; with unloadAllLoadedObjects the assets taken from it are destroyed too. Its download stays, as
		/// the device keeps a downloaded bundle.
		/// </summary>
		public void UnloadAssetBundle(string bundleName, bool unloadAllLoadedObjects = false)
		{
			Dictionary<string, UnityEngine.Object> assets;
			if (loaded.TryGetValue(bundleName, out assets))
			{
				if (unloadAllLoadedObjects)
					foreach (UnityEngine.Object asset in assets.Values)
						if (asset != null)
							Destroy(asset);
				loaded.Remove(bundleName);
			}
		}

		public void UnloadAllAssetBundles()
		{
			foreach (string bundleName in new List<string>(loaded.Keys))
				UnloadAssetBundle(bundleName, false);
		}

		public IEnumerator DownloadVoiceAssetBundles(Action onFinished)
		{
			return DownloadGroup(BundleGroup.Voice, onFinished);
		}

		public IEnumerator DownloadCardAssetBundles(Action onFinished)
		{
			return DownloadGroup(BundleGroup.Card, onFinished);
		}

		public IEnumerator DownloadCharacPrefabAssetBundles(Action onFinished)
		{
			return DownloadGroup(BundleGroup.CharacPrefab, onFinished);
		}

		public IEnumerator DownloadResourceAssetBundles(Action onFinished)
		{
			return DownloadGroup(BundleGroup.Resource, onFinished);
		}

		public void UnloadVoiceAssetBundles()
		{
			UnloadGroup(BundleGroup.Voice);
		}

		public void UnloadCardAssetBundles()
		{
			UnloadGroup(BundleGroup.Card);
		}

		public void UnloadCharacAssetBundles()
		{
			UnloadGroup(BundleGroup.CharacPrefab);
		}

		public void UnloadResourceAssetBundles()
		{
			UnloadGroup(BundleGroup.Resource);
		}

		public void UnloadTutoAssetBundles()
		{
			UnloadGroup(BundleGroup.Tuto);
		}

		private IEnumerator DownloadGroup(BundleGroup group, Action onFinished)
		{
			List<string> names = new List<string>();
			foreach (string name in DownloadManager.ShippedBundles())
				if (GroupOf(name) == group)
					names.Add(name);

			progressBundleDown = 0f;
			for (int i = 0; i < names.Count; i++)
			{
				yield return DownloadManager.Instance.WaitDownload(names[i]);
				progressBundleDown = (float)(i + 1) / names.Count;
			}
			progressBundleDown = 1f;

			if (onFinished != null)
				onFinished();
		}

		private void UnloadGroup(BundleGroup group)
		{
			List<string> names = new List<string>(loaded.Keys);
			names.AddRange(DownloadManager.ShippedBundles());
			foreach (string name in names)
				if (GroupOf(name) == group)
					UnloadAssetBundle(name, false);
		}

		private static BundleGroup GroupOf(string bundleName)
		{
			if (Regex.IsMatch(bundleName, @"^\d+\.assetBundle$"))
				return BundleGroup.Card;
			if (Regex.IsMatch(bundleName, @"^Z\d+\.assetBundle$"))
				return BundleGroup.CharacPrefab;
			if (bundleName.StartsWith("Voice", StringComparison.Ordinal))
				return BundleGroup.Voice;
			if (bundleName.StartsWith("Prologue", StringComparison.Ordinal) || bundleName.EndsWith("_Low.assetBundle", StringComparison.Ordinal))
				return BundleGroup.Tuto;
			return BundleGroup.Resource;
		}

		// Reads a file of the bundle's folder as an asset of the given type.
		private static UnityEngine.Object ReadAsset(string bundleName, string fileName, Type type)
		{
			string dir = DownloadManager.BundleFolder(bundleName);
			UnityEngine.Object asset = null;

			if (type == typeof(TextAsset))
			{
				string file = FindFile(dir, fileName, textExtensions);
				if (file != null)
					asset = new TextAsset(File.ReadAllBytes(file));
			}
			else if (type == typeof(GameObject))
			{
				string file = FindFile(dir, fileName, new[] { "", ".prefab" });
				if (file != null)
					asset = Prefab.Read(file);
			}
			else if (type == typeof(Texture2D))
			{
				Texture2D texture = new Texture2D();
				string file = FindFile(dir, fileName, new[] { "", ".png", ".jpg" });
				if (file != null)
					texture.LoadImage(File.ReadAllBytes(file));
				asset = texture;
			}
			else
			{
				asset = Resources.Placeholder(type, fileName);
			}

			if (asset != null)
				asset.name = Path.GetFileNameWithoutExtension(fileName);
			else
				Debug.LogWarning("ResourceManager: no " + type.Name + " " + fileName + " in bundle " + bundleName);
			return asset;
		}

		private static string FindFile(string dir, string fileName, string[] extensions)
		{
			foreach (string extension in extensions)
			{
				string file = Path.Combine(dir, fileName + extension);
				if (File.Exists(file))
					return file;
			}
			return null;
		}
	}
}
