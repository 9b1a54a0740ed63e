using System.Collections.Generic;
using elsavex.Core;
using Sce.PlayStation.Core.Graphics;

namespace elsavex.Debug
{
	/// <summary>
	/// Lines of debug text for an overlay; Render hands the current lines to the debug output.
	/// </summary>
	public class DebugString : BaseDisposable
	{
		private GraphicsContext graphics;
		private List<string> lines = new List<string>();

		public DebugString(GraphicsContext graphics)
		{
			this.graphics = graphics;
		}

		public void WriteLine(string line)
		{
			lines.Add(line);
		}

		public void Clear()
		{
			lines.Clear();
		}

		public void Render()
		{
			System.Diagnostics.Debug.WriteLine(string.Join("\n", lines));
		}

		protected override void disposeManaged()
		{
			lines.Clear();
			base.disposeManaged();
		}
	}
}
