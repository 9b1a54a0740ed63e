using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TikiTerror.Tests
{
	/// <summary>
	/// Runs the built program as a user would: an input script on standard input, the printed lines back.
	/// The program is the copy beside the tests, so its Documents folder is the one these tests read.
	/// </summary>
	public static class GameRun
	{
		public static string Documents { get { return Path.Combine(AppContext.BaseDirectory, "Documents"); } }

		public static void ClearDocuments()
		{
			if (Directory.Exists(Documents))
				Directory.Delete(Documents, true);
			Directory.CreateDirectory(Documents);
		}

		/// <summary>
		/// Runs the program with the script (';' or new lines between commands) and returns what it printed.
		/// A null parseServerUrl keeps the test's own PARSE_SERVER_URL.
		/// </summary>
		public static string Run(string script, int timeoutSeconds = 180, string parseServerUrl = null)
		{
			var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "TikiTerror.dll"))
			{
				WorkingDirectory = AppContext.BaseDirectory,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			if (parseServerUrl != null)
				info.Environment["PARSE_SERVER_URL"] = parseServerUrl;
			using (var process = Process.Start(info))
			{
				var error = process.StandardError.ReadToEndAsync();
				var output = process.StandardOutput.ReadToEndAsync();
				process.StandardInput.Write(script.Replace(";", "\n") + "\nquit\n");
				process.StandardInput.Close();
				if (!process.WaitForExit(timeoutSeconds * 1000))
				{
					process.Kill(true);
					throw new TimeoutException("the program did not end:\n" + output.Result + error.Result);
				}
				string text = output.Result;
				File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "last-run.txt"), text + "\n--- stderr ---\n" + error.Result);
				return text;
			}
		}

		/// <summary>
		/// Plays a round from the main menu on startSegment (laid twice) then the given pieces, with the copy of
		/// the packaged game config beside the program changed for the run (levels, then `change`).
		/// </summary>
		public static string PlayRound(string startSegment, string pieces, string script, Func<string, string> change = null)
		{
			ParseServer.Clear("GameConfig");
			string configPath = Path.Combine(AppContext.BaseDirectory, "Application", "assets", "config", "GameConfig.xml");
			string config = File.ReadAllText(configPath);
			try
			{
				string levelPieces = string.Concat(pieces.Split(',').Select(p => "<LevelPiece>" + p + ".xml</LevelPiece>"));
				string changed = Regex.Replace(config, "<LevelPieces path=\"levels/\" startSegment=\"start.xml\"(.*?)>.*?</LevelPieces>",
					"<LevelPieces path=\"levels/\" startSegment=\"" + startSegment + ".xml\"$1>" + levelPieces + "</LevelPieces>", RegexOptions.Singleline);
				File.WriteAllText(configPath, change == null ? changed : change(changed));
				return Run("wait 200;tap playBtn;wait 300;" + script);
			}
			finally
			{
				File.WriteAllText(configPath, config);
			}
		}

		/// <summary>The text of each visible widget of that name printed by `show`, in order.</summary>
		public static string[] Shown(string output, string name)
		{
			return Regex.Matches(output, "\\[show\\] " + name + " \\w+ \\S+ \\S+ \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
		}
	}
}
