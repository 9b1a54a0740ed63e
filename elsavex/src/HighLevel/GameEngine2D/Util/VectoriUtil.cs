/*
 * Converts a Vector2 to a Vector2i; the int casts truncate toward zero, so (-1.7, 2.9) becomes
 * (-1, 2).
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace elsavex.HighLevel.GameEngine2D.Util
{
	public static class VectoriUtil
	{
		public static Vector2i ToVector2i(this Vector2 vec)
		{
			return new Vector2i((int) vec.X, (int) vec.Y);
		}
	}
}
