// Test helper: the game-server stand-in (stubs/gameserver) on a free loopback port, for one test.
using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	public sealed class GameServer : IDisposable
	{
		readonly Process node;
		public readonly string Url;

		// more: another answer file in stubs/gameserver whose entries replace the common ones (notices.json).
		public GameServer(string more = null)
		{
			string dir = Path.Combine(RepoRoot(), "stubs", "gameserver");
			ProcessStartInfo info = new ProcessStartInfo("node", "server.js") { WorkingDirectory = dir, RedirectStandardOutput = true, UseShellExecute = false };
			info.Environment["GAME_SERVER_PORT"] = "0";
			if (more != null) info.Environment["GAME_SERVER_ANSWERS"] = "answers.json" + Path.PathSeparator + more;
			node = Process.Start(info);
			string line = node.StandardOutput.ReadLine() ?? "";
			Url = "http://" + line.Substring(line.LastIndexOf(' ') + 1);
			System.Threading.Tasks.Task.Run(() => node.StandardOutput.ReadToEnd());
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url);
		}

		public static string RepoRoot()
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			if (!node.HasExited) node.Kill();
			node.WaitForExit();
		}
	}
}
