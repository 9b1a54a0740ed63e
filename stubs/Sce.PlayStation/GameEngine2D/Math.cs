// Stand-in for the PSM host's GameEngine2D.Base.Math (tweening curves, powers of two) and its seeded RandGenerator.
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public static class Math
	{
		public static float Linear(float t)
		{
			return t;
		}

		/// <summary>
		/// t to the power x: starts slowly, ends fast.
		/// </summary>
		public static float PowEaseIn(float t, float x)
		{
			return (float)System.Math.Pow(t, x);
		}

		/// <summary>
		/// 1 - (1 - t) to the power x: starts fast, ends slowly.
		/// </summary>
		public static float PowEaseOut(float t, float x)
		{
			return 1.0f - (float)System.Math.Pow(1.0f - t, x);
		}

		/// <summary>
		/// The smallest power of 2 that is at least value (1 for values below 1).
		/// </summary>
		public static int GreatestOrEqualPowerOf2(int value)
		{
			int result = 1;
			while (result < value)
				result <<= 1;
			return result;
		}

		/// <summary>
		/// Pseudo-random numbers; the same seed gives the same sequence.
		/// </summary>
		public class RandGenerator
		{
			System.Random random;

			public RandGenerator(int seed)
			{
				random = new System.Random(seed);
			}

			/// <summary>
			/// A vector with both components in [-1, 1).
			/// </summary>
			public Vector2 NextVector2Minus1_1()
			{
				float x = (float)(random.NextDouble() * 2.0 - 1.0);
				float y = (float)(random.NextDouble() * 2.0 - 1.0);
				return new Vector2(x, y);
			}
		}
	}
}
