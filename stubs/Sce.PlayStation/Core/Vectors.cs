// Stand-in for the PSM host's Sce.PlayStation.Core value types (Vector2, Vector3, Vector4) with real maths.
using System;

namespace Sce.PlayStation.Core
{
	/// <summary>
	/// 2D vector; X and Y are fields because callers assign through them.
	/// </summary>
	public struct Vector2 : IEquatable<Vector2>
	{
		public float X;
		public float Y;

		public static readonly Vector2 Zero = new Vector2(0, 0);
		public static readonly Vector2 One = new Vector2(1, 1);
		public static readonly Vector2 UnitX = new Vector2(1, 0);
		public static readonly Vector2 UnitY = new Vector2(0, 1);

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float Length()
		{
			return (float)System.Math.Sqrt(X * X + Y * Y);
		}

		public float LengthSquared()
		{
			return X * X + Y * Y;
		}

		public float Dot(Vector2 v)
		{
			return X * v.X + Y * v.Y;
		}

		public float Distance(Vector2 v)
		{
			return (this - v).Length();
		}

		public Vector2 Normalize()
		{
			float length = Length();
			return length > 0 ? this / length : Zero;
		}

		/// <summary>
		/// Signed angle in radians that turns this vector onto v (positive is counter-clockwise in a
		/// y-up frame), in -PI..PI.
		/// </summary>
		public float Angle(Vector2 v)
		{
			return (float)System.Math.Atan2(X * v.Y - Y * v.X, X * v.X + Y * v.Y);
		}

		public Vector2 Min(Vector2 v)
		{
			return new Vector2(System.Math.Min(X, v.X), System.Math.Min(Y, v.Y));
		}

		public Vector2 Max(Vector2 v)
		{
			return new Vector2(System.Math.Max(X, v.X), System.Math.Max(Y, v.Y));
		}

		public Vector2 Subtract(Vector2 v)
		{
			return this - v;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator +(Vector2 a, float f) { return new Vector2(a.X + f, a.Y + f); }
		public static Vector2 operator +(float f, Vector2 a) { return new Vector2(a.X + f, a.Y + f); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
		public static Vector2 operator -(Vector2 a, float f) { return new Vector2(a.X - f, a.Y - f); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.X, -a.Y); }
		public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.X * b.X, a.Y * b.Y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.X * f, a.Y * f); }
		public static Vector2 operator *(float f, Vector2 a) { return new Vector2(a.X * f, a.Y * f); }
		public static Vector2 operator /(Vector2 a, Vector2 b) { return new Vector2(a.X / b.X, a.Y / b.Y); }
		public static Vector2 operator /(Vector2 a, float f) { return new Vector2(a.X / f, a.Y / f); }
		public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public bool Equals(Vector2 v) { return this == v; }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return HashCode.Combine(X, Y); }
		public override string ToString() { return "(" + X + "," + Y + ")"; }
	}

	/// <summary>
	/// 3D vector; X, Y and Z are fields.
	/// </summary>
	public struct Vector3 : IEquatable<Vector3>
	{
		public float X;
		public float Y;
		public float Z;

		public static readonly Vector3 Zero = new Vector3(0, 0, 0);
		public static readonly Vector3 One = new Vector3(1, 1, 1);

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public float Length()
		{
			return (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.X, -a.Y, -a.Z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.X * f, a.Y * f, a.Z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return new Vector3(a.X * f, a.Y * f, a.Z * f); }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.X / f, a.Y / f, a.Z / f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public bool Equals(Vector3 v) { return this == v; }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return HashCode.Combine(X, Y, Z); }
		public override string ToString() { return "(" + X + "," + Y + "," + Z + ")"; }
	}

	/// <summary>
	/// 4D vector, also used as an RGBA colour (R, G, B, A are aliases of X, Y, Z, W).
	/// </summary>
	public struct Vector4 : IEquatable<Vector4>
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public static readonly Vector4 Zero = new Vector4(0, 0, 0, 0);
		public static readonly Vector4 One = new Vector4(1, 1, 1, 1);

		public Vector4(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public float R { get { return X; } set { X = value; } }
		public float G { get { return Y; } set { Y = value; } }
		public float B { get { return Z; } set { Z = value; } }
		public float A { get { return W; } set { W = value; } }

		public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W); }
		public static Vector4 operator -(Vector4 a, Vector4 b) { return new Vector4(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W); }
		public static Vector4 operator *(Vector4 a, Vector4 b) { return new Vector4(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W); }
		public static Vector4 operator *(Vector4 a, float f) { return new Vector4(a.X * f, a.Y * f, a.Z * f, a.W * f); }
		public static Vector4 operator *(float f, Vector4 a) { return new Vector4(a.X * f, a.Y * f, a.Z * f, a.W * f); }
		public static bool operator ==(Vector4 a, Vector4 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
		public static bool operator !=(Vector4 a, Vector4 b) { return !(a == b); }

		public bool Equals(Vector4 v) { return this == v; }
		public override bool Equals(object o) { return o is Vector4 && this == (Vector4)o; }
		public override int GetHashCode() { return HashCode.Combine(X, Y, Z, W); }
		public override string ToString() { return "(" + X + "," + Y + "," + Z + "," + W + ")"; }
	}
}
