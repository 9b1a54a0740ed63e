// Stand-in for the PSM host's GameEngine2D.Base.TRS (a sprite quad or UV rectangle: rotation, size, translation) and its anchor constants.
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	/// <summary>
	/// An oriented rectangle: T is the bottom-left corner, R the unit direction of its X side, S its size.
	/// R, S and T are fields so callers can assign through them.
	/// </summary>
	public struct TRS
	{
		public Vector2 R;
		public Vector2 S;
		public Vector2 T;

		/// <summary>
		/// The unit quad: no rotation, size 1, at the origin.
		/// </summary>
		internal static readonly TRS Quad0_1 = new TRS { R = new Vector2(1.0f, 0.0f), S = new Vector2(1.0f, 1.0f), T = new Vector2(0.0f, 0.0f) };

		/// <summary>
		/// Anchor points as fractions of a quad's size, (0,0) being the bottom-left corner.
		/// </summary>
		public static class Local
		{
			public static readonly Vector2 BottomLeft = new Vector2(0.0f, 0.0f);
			public static readonly Vector2 BottomCenter = new Vector2(0.5f, 0.0f);
			public static readonly Vector2 BottomRight = new Vector2(1.0f, 0.0f);
			public static readonly Vector2 Center = new Vector2(0.5f, 0.5f);
		}

		/// <summary>
		/// The X side of the rectangle (R scaled by S.X).
		/// </summary>
		internal Vector2 AxisX
		{
			get { return new Vector2(R.X * S.X, R.Y * S.X); }
		}

		/// <summary>
		/// The Y side of the rectangle (R turned a quarter left, scaled by S.Y).
		/// </summary>
		internal Vector2 AxisY
		{
			get { return new Vector2(-R.Y * S.Y, R.X * S.Y); }
		}

		public Vector2 Center
		{
			get
			{
				Vector2 x = AxisX;
				Vector2 y = AxisY;
				return new Vector2(T.X + (x.X + y.X) * 0.5f, T.Y + (x.Y + y.Y) * 0.5f);
			}
		}

		/// <summary>
		/// The axis-aligned box around the four corners.
		/// </summary>
		internal Bounds2 Bounds2()
		{
			Vector2 x = AxisX;
			Vector2 y = AxisY;
			Bounds2 b = new Bounds2(T);
			b.Add(new Vector2(T.X + x.X, T.Y + x.Y));
			b.Add(new Vector2(T.X + y.X, T.Y + y.Y));
			b.Add(new Vector2(T.X + x.X + y.X, T.Y + x.Y + y.Y));
			return b;
		}
	}
}
