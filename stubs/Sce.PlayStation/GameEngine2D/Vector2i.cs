// Stand-in for the PSM host's GameEngine2D.Base.Vector2i (integer 2D vector, usable as a dictionary key).
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	/// <summary>
	/// Integer 2D vector with value equality.
	/// </summary>
	public struct Vector2i : System.IEquatable<Vector2i>
	{
		public int X;
		public int Y;

		public Vector2i(int x, int y)
		{
			X = x;
			Y = y;
		}

		public Vector2 Vector2()
		{
			return new Vector2(X, Y);
		}

		public bool Equals(Vector2i other)
		{
			return X == other.X && Y == other.Y;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector2i && Equals((Vector2i)obj);
		}

		public override int GetHashCode()
		{
			return System.HashCode.Combine(X, Y);
		}

		public override string ToString()
		{
			return "(" + X + "," + Y + ")";
		}

		public static bool operator ==(Vector2i a, Vector2i b)
		{
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=(Vector2i a, Vector2i b)
		{
			return !(a == b);
		}

		public static Vector2i operator -(Vector2i a, Vector2i b)
		{
			return new Vector2i(a.X - b.X, a.Y - b.Y);
		}
	}
}
