// Test helper: a fresh engine with the host's scene table, and frames stepped at 60 per second.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public static class Engine
	{
		// Set for a game started again on the same device: Load keeps this data folder.
		public static string SameData;

		// A fresh engine and a fresh data folder (PlayerPrefs, saved files), then the scene.
		public static void Load(string scene)
		{
			EngineLoop.Reset();
			string data = SameData ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
			PlayerPrefs.Reload();
			Host.Scenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
			Run(1);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) EngineLoop.Step(1f / 60f);
		}

		// Runs frames until the condition holds, at most the given seconds of game time.
		public static bool RunUntil(System.Func<bool> done, float seconds)
		{
			for (int i = 0; i < seconds * 60; i++)
			{
				if (done()) return true;
				EngineLoop.Step(1f / 60f);
			}
			return done();
		}

		// Waits in real time too, for answers that come from another process.
		public static bool WaitUntil(System.Func<bool> done, float seconds)
		{
			System.DateTime end = System.DateTime.UtcNow.AddSeconds(seconds);
			while (System.DateTime.UtcNow < end)
			{
				if (done()) return true;
				EngineLoop.Step(1f / 60f);
				System.Threading.Thread.Sleep(2);
			}
			return done();
		}

		// Waits in real time for the answer to the game's last request: while it is on its way (NetServiceMgr's state
		// SENDED, or RECVED) GetPopupSet, the talks and the touch popups refuse every click and touch.
		public static void WaitForAnswer()
		{
			NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
			Assert.True(WaitUntil(() => net.state != NET_STATE.SENDED && net.state != NET_STATE.RECVED, 10), "no answer to " + net.currProtocol);
		}

		public static T Find<T>(string name) where T : Component
		{
			foreach (T c in Object.FindObjectsOfType<T>()) if (c.name == name) return c;
			return null;
		}
	}
}
