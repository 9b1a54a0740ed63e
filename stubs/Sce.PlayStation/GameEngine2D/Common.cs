// Stand-in for the PSM host's GameEngine2D.Base.Common (assertions, index wrapping and clamping, dispose helper).
namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public static class Common
	{
		/// <summary>
		/// Thrown by Assert when its condition is false.
		/// </summary>
		public class AssertFailed : System.Exception
		{
			public AssertFailed(string message) : base(message)
			{
			}
		}

		public static void Assert(bool condition)
		{
			Assert(condition, "Assertion failed");
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
				throw new AssertFailed(message);
		}

		/// <summary>
		/// Index modulo count, always in [0, count).
		/// </summary>
		public static int WrapIndex(int index, int count)
		{
			int result = index % count;
			return result < 0 ? result + count : result;
		}

		/// <summary>
		/// Index clamped to [0, count - 1].
		/// </summary>
		public static int ClampIndex(int index, int count)
		{
			return Clamp(index, 0, count - 1);
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		/// <summary>
		/// Disposes the object if it is not null, then sets the reference to null.
		/// </summary>
		public static void DisposeAndNullify<T>(ref T obj) where T : class, System.IDisposable
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}
	}
}
