using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Downloads the game's asset bundles. The bundles ship with the game: each is a folder of plain files,
// AssetBundles/<BundleName>/<file>, beside the program (or in the folder named by the setting GAME_ASSETBUNDLES_DIR);
// a download reads the folder's list of files (the bundle's "includs") after a frame, as a download takes time.
// A bundle that is not there fails its download: downloadFailed turns true and its waiters go on without it.
public class DownloadManager : MonoBehaviour
{
	// What a downloaded bundle holds: its name and the names of its files.
	public class BundleData
	{
		public string name;
		public List<string> includs = new List<string>();
	}

	private static DownloadManager instance;

	public static DownloadManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<DownloadManager>();
				if (instance == null)
					instance = new GameObject("DownloadManager").AddComponent<DownloadManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	// A download failed since the game last cleared this.
	public bool downloadFailed;
	// Downloads have been asked for since the game last cleared this.
	public bool regDownloadMgr;

	private readonly Dictionary<string, BundleData> downloaded = new Dictionary<string, BundleData>();
	private readonly Dictionary<string, WWW> finishedWWW = new Dictionary<string, WWW>();
	private readonly HashSet<string> downloading = new HashSet<string>();
	// Counts StopAll calls: a download begun before the last StopAll is dropped.
	private int generation;

	// The folder holding the bundles' folders.
	public static string Root
	{
		get
		{
			string dir = Environment.GetEnvironmentVariable("GAME_ASSETBUNDLES_DIR");
			return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "AssetBundles") : dir;
		}
	}

	public static string BundleFolder(string bundleName)
	{
		return Path.Combine(Root, bundleName);
	}

	// Whether the device can reach the network.
	public static bool InternetStatus()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	// Waits until the bundle is downloaded (at once when it already is).
	public IEnumerator WaitDownload(string bundleName)
	{
		regDownloadMgr = true;
		while (!downloaded.ContainsKey(bundleName))
		{
			if (downloading.Contains(bundleName))
			{
				yield return null;
				continue;
			}

			int started = generation;
			downloading.Add(bundleName);
			yield return null;
			downloading.Remove(bundleName);
			if (started != generation)
				yield break;

			BundleData data = ReadBundle(bundleName);
			if (data == null)
			{
				downloadFailed = true;
				Debug.LogWarning("DownloadManager: no asset bundle " + bundleName + " in " + Root);
				yield break;
			}
			downloaded[bundleName] = data;
			finishedWWW[bundleName] = new WWW(new Uri(Path.GetFullPath(BundleFolder(bundleName))).AbsoluteUri);
		}
	}

	// Downloads the bundle, then hands its data to onDownloaded (which is not called when the download fails); at once
	// when it already is downloaded, as the story talk counts on (UI_ScenarioMod shows its speakers right after asking).
	public void WaitDownload(string bundleName, Action<BundleData> onDownloaded)
	{
		BundleData data;
		if (downloaded.TryGetValue(bundleName, out data))
			onDownloaded(data);
		else
			StartCoroutine(WaitThen(bundleName, onDownloaded));
	}

	private IEnumerator WaitThen(string bundleName, Action<BundleData> onDownloaded)
	{
		yield return StartCoroutine(WaitDownload(bundleName));
		BundleData data;
		if (downloaded.TryGetValue(bundleName, out data) && onDownloaded != null)
			onDownloaded(data);
	}

	// The finished download of the bundle, or null when it is not downloaded.
	public WWW GetWWW(string bundleName)
	{
		WWW www;
		return finishedWWW.TryGetValue(bundleName, out www) ? www : null;
	}

	// Stops the downloads under way; bundles already downloaded stay.
	public void StopAll()
	{
		generation++;
		downloading.Clear();
		StopAllCoroutines();
	}

	// The names of the bundles that ship with the game.
	public static List<string> ShippedBundles()
	{
		List<string> names = new List<string>();
		if (Directory.Exists(Root))
			foreach (string dir in Directory.GetDirectories(Root))
				names.Add(Path.GetFileName(dir));
		names.Sort(StringComparer.Ordinal);
		return names;
	}

	private static BundleData ReadBundle(string bundleName)
	{
		string dir = BundleFolder(bundleName);
		if (!Directory.Exists(dir))
			return null;
		BundleData data = new BundleData();
		data.name = bundleName;
		foreach (string file in Directory.GetFiles(dir))
			data.includs.Add(Path.GetFileName(file));
		data.includs.Sort(StringComparer.Ordinal);
		return data;
	}
}
