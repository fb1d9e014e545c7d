// Test helper: a fresh engine with the host's scene table, and frames stepped at 60 per second.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public static class Engine
	{
		public static void Load(string scene)
		{
			EngineLoop.Reset();
			Host.Scenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
			Run(1);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) EngineLoop.Step(1f / 60f);
		}

		public static T Find<T>(string name) where T : Component
		{
			foreach (T c in Object.FindObjectsOfType<T>()) if (c.name == name) return c;
			return null;
		}
	}
}
