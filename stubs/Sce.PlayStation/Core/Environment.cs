// Stand-in for the PSM host's Sce.PlayStation.Core.Environment: system events driven by the scripted input on standard input.
using System;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Environment
{
	public enum CommonDialogState
	{
		None = 0,
		Running,
		Finished,
	}

	public enum CommonDialogResult
	{
		Ok = 0,
		UserCanceled,
		Aborted,
		Error,
	}

	public class MinimizedEventArgs : EventArgs
	{
	}

	public class RestoredEventArgs : EventArgs
	{
	}

	public static class SystemEvents
	{
		public static event EventHandler<MinimizedEventArgs> OnMinimized;
		public static event EventHandler<RestoredEventArgs> OnRestored;

		/// <summary>
		/// Called once at the top of each frame: takes the next input command (see HostInput), which
		/// sets this frame's touch and pad state or raises OnMinimized/OnRestored. Ends the program
		/// after `quit` or the end of standard input.
		/// </summary>
		public static bool CheckEvents()
		{
			HostInput.NextFrame();
			return true;
		}

		internal static void RaiseMinimized()
		{
			EventHandler<MinimizedEventArgs> handler = OnMinimized;
			if (handler != null)
			{
				handler(null, new MinimizedEventArgs());
			}
		}

		internal static void RaiseRestored()
		{
			EventHandler<RestoredEventArgs> handler = OnRestored;
			if (handler != null)
			{
				handler(null, new RestoredEventArgs());
			}
		}
	}

	public static class SystemMemory
	{
		public static void Dump()
		{
		}
	}
}
