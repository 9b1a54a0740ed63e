/*
 * Holds an integer rectangle as two corners; Size is Max minus Min, and IsEmpty is true only when
 * both corners are equal.
 */
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace elsavex.HighLevel.GameEngine2D.Base
{
	public struct Bounds2i
	{
		public Vector2i Min;
		public Vector2i Max;

		public Vector2i Size
		{
			get { return Max - Min; }
		}

		public Bounds2i(Vector2i min, Vector2i max)
		{
			Min = min;
			Max = max;
		}

		public bool IsEmpty()
		{
			return Max == Min;
		}
	}
}
