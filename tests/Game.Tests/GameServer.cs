// Test helper: the game-server stand-in (stubs/gameserver) on a free loopback port, for one test; answers given as
// JSON ({"C_NAME": {...}}) replace those of answers.json for this server.
using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	public sealed class GameServer : IDisposable
	{
		readonly Process node;
		public readonly string Url;
		readonly System.Collections.Concurrent.ConcurrentQueue<string> log = new System.Collections.Concurrent.ConcurrentQueue<string>();

		// The requests the server has answered so far, one line each: "C_NAME {request} -> C_NAME_RET {answer}".
		public string[] Requests { get { return log.ToArray(); } }

		// more: another answers file of stubs/gameserver whose entries take the place of answers.json's.
		public GameServer(string answers = null, string more = null)
		{
			string dir = Path.Combine(RepoRoot(), "stubs", "gameserver");
			ProcessStartInfo info = new ProcessStartInfo("node", "server.js") { WorkingDirectory = dir, RedirectStandardOutput = true, UseShellExecute = false };
			info.Environment["GAME_SERVER_PORT"] = "0";
			if (more != null) info.Environment["GAME_SERVER_ANSWERS"] = more;
			info.Environment["GAME_SERVER_LOG"] = "1";
			if (answers != null)
			{
				string file = Path.Combine(Path.GetTempPath(), "answers-" + Guid.NewGuid().ToString("N") + ".json");
				File.WriteAllText(file, answers);
				info.Environment["GAME_SERVER_ANSWERS"] = (more != null ? more + Path.PathSeparator : "") + file;
			}
			node = Process.Start(info);
			string line = node.StandardOutput.ReadLine() ?? "";
			Url = "http://" + line.Substring(line.LastIndexOf(' ') + 1);
			System.Threading.Tasks.Task.Run(() => { string l; while ((l = node.StandardOutput.ReadLine()) != null) log.Enqueue(l); });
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
