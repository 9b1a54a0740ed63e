// Stand-in for the PSM runtime's file-system mapping: /Application and /Documents point beside the running program.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Sce.PlayStation.Core
{
	/// <summary>
	/// Maps /Application to the Application folder beside the running program and /Documents to a
	/// Documents folder beside it (created if missing), as symbolic links at the file-system root.
	/// Runs when the stand-in assembly is first touched, before the game's first file access. Each
	/// run re-points the links; a new link is renamed over the old one, so the swap is atomic.
	/// </summary>
	internal static class HostPaths
	{
		[DllImport("libc", SetLastError = true)]
		static extern int rename(string oldPath, string newPath);

#pragma warning disable CA2255 // a module initializer is what maps the paths before the game's first file access
		[ModuleInitializer]
#pragma warning restore CA2255
		internal static void Map()
		{
			string baseDirectory = AppContext.BaseDirectory;
			link("/Application", Path.Combine(baseDirectory, "Application"), false);
			link("/Documents", Path.Combine(baseDirectory, "Documents"), true);
		}

		static void link(string linkPath, string target, bool create)
		{
			target = Path.TrimEndingDirectorySeparator(target);
			try
			{
				if (create)
				{
					Directory.CreateDirectory(target);
				}
				FileInfo current = new FileInfo(linkPath);
				if (current.LinkTarget == target)
				{
					return;
				}
				string temporary = linkPath + ".link-" + System.Environment.ProcessId;
				File.Delete(temporary);
				File.CreateSymbolicLink(temporary, target);
				if (rename(temporary, linkPath) != 0)
				{
					int error = Marshal.GetLastPInvokeError();
					File.Delete(temporary);
					Console.Error.WriteLine("[host] cannot map " + linkPath + " to " + target + ": " + Marshal.GetPInvokeErrorMessage(error));
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[host] cannot map " + linkPath + " to " + target + ": " + e.Message);
			}
		}
	}
}
