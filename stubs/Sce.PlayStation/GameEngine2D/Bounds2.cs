// Stand-in for the PSM host's GameEngine2D.Base.Bounds2 (axis-aligned box used for collisions, culling and camera views).
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	/// <summary>
	/// Axis-aligned box from Min to Max. Min and Max are fields so callers can assign through them.
	/// </summary>
	public struct Bounds2
	{
		public Vector2 Min;
		public Vector2 Max;

		public static readonly Bounds2 Zero = new Bounds2(new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f));
		public static readonly Bounds2 QuadMinus1_1 = new Bounds2(new Vector2(-1.0f, -1.0f), new Vector2(1.0f, 1.0f));

		public Bounds2(Vector2 min, Vector2 max)
		{
			Min = min;
			Max = max;
		}

		/// <summary>
		/// A zero-size box at a point.
		/// </summary>
		public Bounds2(Vector2 point)
		{
			Min = point;
			Max = point;
		}

		public Vector2 Size
		{
			get { return new Vector2(Max.X - Min.X, Max.Y - Min.Y); }
		}

		public Vector2 Center
		{
			get { return new Vector2((Min.X + Max.X) * 0.5f, (Min.Y + Max.Y) * 0.5f); }
		}

		/// <summary>
		/// Width over height.
		/// </summary>
		public float Aspect
		{
			get
			{
				Vector2 size = Size;
				return size.X / size.Y;
			}
		}

		public Vector2 Point00
		{
			get { return Min; }
		}

		public Vector2 Point10
		{
			get { return new Vector2(Max.X, Min.Y); }
		}

		/// <summary>
		/// True when the boxes share any point; boxes that only touch at an edge overlap.
		/// </summary>
		public bool Overlaps(Bounds2 other)
		{
			return Min.X <= other.Max.X && other.Min.X <= Max.X
				&& Min.Y <= other.Max.Y && other.Min.Y <= Max.Y;
		}

		/// <summary>
		/// Grows the box so that it contains the point.
		/// </summary>
		public void Add(Vector2 point)
		{
			Min = new Vector2(System.Math.Min(Min.X, point.X), System.Math.Min(Min.Y, point.Y));
			Max = new Vector2(System.Math.Max(Max.X, point.X), System.Math.Max(Max.Y, point.Y));
		}

		/// <summary>
		/// Grows the box so that it contains the other box.
		/// </summary>
		public void Add(Bounds2 other)
		{
			Add(other.Min);
			Add(other.Max);
		}

		/// <summary>
		/// The box scaled by scale about center.
		/// </summary>
		public Bounds2 Scale(Vector2 scale, Vector2 center)
		{
			return new Bounds2(
				new Vector2((Min.X - center.X) * scale.X + center.X, (Min.Y - center.Y) * scale.Y + center.Y),
				new Vector2((Max.X - center.X) * scale.X + center.X, (Max.Y - center.Y) * scale.Y + center.Y));
		}

		public static Bounds2 operator +(Bounds2 bounds, Vector2 value)
		{
			return new Bounds2(new Vector2(bounds.Min.X + value.X, bounds.Min.Y + value.Y), new Vector2(bounds.Max.X + value.X, bounds.Max.Y + value.Y));
		}

		public static Bounds2 operator -(Bounds2 bounds, Vector2 value)
		{
			return new Bounds2(new Vector2(bounds.Min.X - value.X, bounds.Min.Y - value.Y), new Vector2(bounds.Max.X - value.X, bounds.Max.Y - value.Y));
		}

		public override string ToString()
		{
			return "[" + Min + " " + Max + "]";
		}
	}
}
