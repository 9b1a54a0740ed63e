// Stand-in for the PSM host's GameEngine2D.Base.GraphicsContextAlpha, DrawHelpers and BlendMode (rendering wrappers; they draw nothing).
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public enum BlendMode
	{
		Normal,
		Additive,
	}

	/// <summary>
	/// Holds the graphics context the engine draws with.
	/// </summary>
	public class GraphicsContextAlpha
	{
		public GraphicsContext Context { get; private set; }

		internal GraphicsContextAlpha(GraphicsContext context)
		{
			Context = context;
		}

		/// <summary>
		/// No drawing in the stand-in: does nothing.
		/// </summary>
		public void SetBlendMode(BlendMode mode)
		{
		}
	}

	/// <summary>
	/// Debug drawing; does nothing in the stand-in.
	/// </summary>
	public class DrawHelpers
	{
		internal DrawHelpers()
		{
		}

		public void SetColor(Vector4 color)
		{
		}

		public void DrawBounds2(Bounds2 bounds)
		{
		}
	}
}
