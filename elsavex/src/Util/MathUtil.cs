/*
 * Snaps a value to a multiple of roundOn by dividing, rounding, then multiplying. For example, 7
 * with roundOn 5 rounds to 5, floors to 5 and ceils to 10.
 */
using Sce.PlayStation.Core;

namespace elsavex.Util
{
	public static class MathUtil
	{
		public static float RoundToNearest(float val, float roundOn)
		{
			return FMath.Round(val / roundOn) * roundOn;
		}
		
		public static float FloorToNearest(float val, float roundOn)
		{
			return FMath.Floor(val / roundOn) * roundOn;
		}
		
		public static float CeilToNearest(float val, float roundOn)
		{
			return FMath.Ceiling(val / roundOn) * roundOn;
		}
	}
}
