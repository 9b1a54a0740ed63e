// Stand-in for the PSM host's Sce.PlayStation.Core Matrix4, Quaternion and FMath, with real maths.
using System;

namespace Sce.PlayStation.Core
{
	/// <summary>
	/// 4x4 matrix acting on column vectors. Mcr is column c, row r: (M11, M12, M13, M14) is the X
	/// column and (M41, M42, M43) the translation. a * b applies b first, then a.
	/// </summary>
	public struct Matrix4
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public static readonly Matrix4 Identity = Scale(new Vector3(1, 1, 1));

		public static Matrix4 Translation(Vector3 t)
		{
			Matrix4 m = Identity;
			m.M41 = t.X;
			m.M42 = t.Y;
			m.M43 = t.Z;
			return m;
		}

		public static Matrix4 Scale(Vector3 s)
		{
			Matrix4 m = new Matrix4();
			m.M11 = s.X;
			m.M22 = s.Y;
			m.M33 = s.Z;
			m.M44 = 1;
			return m;
		}

		public static Matrix4 RotationZ(float radians)
		{
			float c = (float)System.Math.Cos(radians);
			float s = (float)System.Math.Sin(radians);
			Matrix4 m = Identity;
			m.M11 = c;
			m.M12 = s;
			m.M21 = -s;
			m.M22 = c;
			return m;
		}

		/// <summary>
		/// result = this * m.
		/// </summary>
		public void Multiply(ref Matrix4 m, out Matrix4 result)
		{
			float[] a = toArray(this);
			float[] b = toArray(m);
			float[] c = new float[16];
			for (int col = 0; col < 4; col++)
			{
				for (int row = 0; row < 4; row++)
				{
					float sum = 0;
					for (int k = 0; k < 4; k++)
					{
						sum += a[k * 4 + row] * b[col * 4 + k];
					}
					c[col * 4 + row] = sum;
				}
			}
			result = fromArray(c);
		}

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			Matrix4 result;
			a.Multiply(ref b, out result);
			return result;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return new Vector3(
				M11 * p.X + M21 * p.Y + M31 * p.Z + M41,
				M12 * p.X + M22 * p.Y + M32 * p.Z + M42,
				M13 * p.X + M23 * p.Y + M33 * p.Z + M43);
		}

		/// <summary>
		/// Inverse by Gauss-Jordan elimination; a singular matrix gives the zero matrix.
		/// </summary>
		public Matrix4 Inverse()
		{
			float[] a = toArray(this);
			float[] inv = toArray(Identity);
			// Work on rows of the row-major view: element (row, col) is at col * 4 + row.
			for (int col = 0; col < 4; col++)
			{
				int pivot = col;
				for (int row = col + 1; row < 4; row++)
				{
					if (System.Math.Abs(a[col * 4 + row]) > System.Math.Abs(a[col * 4 + pivot]))
					{
						pivot = row;
					}
				}
				if (a[col * 4 + pivot] == 0)
				{
					return new Matrix4();
				}
				swapRows(a, col, pivot);
				swapRows(inv, col, pivot);
				float d = a[col * 4 + col];
				for (int c = 0; c < 4; c++)
				{
					a[c * 4 + col] /= d;
					inv[c * 4 + col] /= d;
				}
				for (int row = 0; row < 4; row++)
				{
					float f = a[col * 4 + row];
					if (row == col || f == 0)
					{
						continue;
					}
					for (int c = 0; c < 4; c++)
					{
						a[c * 4 + row] -= f * a[c * 4 + col];
						inv[c * 4 + row] -= f * inv[c * 4 + col];
					}
				}
			}
			return fromArray(inv);
		}

		static void swapRows(float[] m, int r1, int r2)
		{
			if (r1 == r2)
			{
				return;
			}
			for (int c = 0; c < 4; c++)
			{
				float t = m[c * 4 + r1];
				m[c * 4 + r1] = m[c * 4 + r2];
				m[c * 4 + r2] = t;
			}
		}

		static float[] toArray(Matrix4 m)
		{
			return new float[] { m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44 };
		}

		static Matrix4 fromArray(float[] a)
		{
			Matrix4 m;
			m.M11 = a[0]; m.M12 = a[1]; m.M13 = a[2]; m.M14 = a[3];
			m.M21 = a[4]; m.M22 = a[5]; m.M23 = a[6]; m.M24 = a[7];
			m.M31 = a[8]; m.M32 = a[9]; m.M33 = a[10]; m.M34 = a[11];
			m.M41 = a[12]; m.M42 = a[13]; m.M43 = a[14]; m.M44 = a[15];
			return m;
		}
	}

	/// <summary>
	/// Rotation quaternion (X, Y, Z vector part, W scalar part).
	/// </summary>
	public struct Quaternion
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Quaternion(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		/// <summary>
		/// The rotation of the matrix's upper 3x3 part; scaling is divided out of each column first.
		/// </summary>
		public static Quaternion FromMatrix4(Matrix4 m)
		{
			Vector3 cx = normalize(new Vector3(m.M11, m.M12, m.M13));
			Vector3 cy = normalize(new Vector3(m.M21, m.M22, m.M23));
			Vector3 cz = normalize(new Vector3(m.M31, m.M32, m.M33));
			// r{row}{col}
			float r00 = cx.X, r10 = cx.Y, r20 = cx.Z;
			float r01 = cy.X, r11 = cy.Y, r21 = cy.Z;
			float r02 = cz.X, r12 = cz.Y, r22 = cz.Z;
			float trace = r00 + r11 + r22;
			float s;
			if (trace > 0)
			{
				s = (float)System.Math.Sqrt(trace + 1) * 2;
				return new Quaternion((r21 - r12) / s, (r02 - r20) / s, (r10 - r01) / s, 0.25f * s);
			}
			if (r00 > r11 && r00 > r22)
			{
				s = (float)System.Math.Sqrt(1 + r00 - r11 - r22) * 2;
				return new Quaternion(0.25f * s, (r01 + r10) / s, (r02 + r20) / s, (r21 - r12) / s);
			}
			if (r11 > r22)
			{
				s = (float)System.Math.Sqrt(1 + r11 - r00 - r22) * 2;
				return new Quaternion((r01 + r10) / s, 0.25f * s, (r12 + r21) / s, (r02 - r20) / s);
			}
			s = (float)System.Math.Sqrt(1 + r22 - r00 - r11) * 2;
			return new Quaternion((r02 + r20) / s, (r12 + r21) / s, 0.25f * s, (r10 - r01) / s);
		}

		/// <summary>
		/// Axis and angle (0..2 PI radians); with no rotation the axis is Z.
		/// </summary>
		public void ToAxisAngle(out Vector3 axis, out float angle)
		{
			float length = (float)System.Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
			float w = length > 0 ? W / length : 1;
			w = System.Math.Clamp(w, -1f, 1f);
			angle = 2 * (float)System.Math.Acos(w);
			float s = (float)System.Math.Sqrt(1 - w * w);
			if (s < 1e-6f)
			{
				axis = new Vector3(0, 0, 1);
				return;
			}
			axis = new Vector3(X / length / s, Y / length / s, Z / length / s);
		}

		static Vector3 normalize(Vector3 v)
		{
			float length = v.Length();
			return length > 0 ? v / length : v;
		}
	}

	/// <summary>
	/// Float maths helpers.
	/// </summary>
	public static class FMath
	{
		public const float PI = (float)System.Math.PI;

		public static float Abs(float x) { return System.Math.Abs(x); }
		public static float Ceiling(float x) { return (float)System.Math.Ceiling(x); }
		public static float Floor(float x) { return (float)System.Math.Floor(x); }
		public static float Round(float x) { return (float)System.Math.Round(x); }
		public static float Max(float a, float b) { return System.Math.Max(a, b); }
		public static float Min(float a, float b) { return System.Math.Min(a, b); }
		public static float Clamp(float x, float min, float max) { return x < min ? min : (x > max ? max : x); }
		public static float Sqrt(float x) { return (float)System.Math.Sqrt(x); }
		public static float Sin(float x) { return (float)System.Math.Sin(x); }
		public static float Cos(float x) { return (float)System.Math.Cos(x); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		public static float Radians(float degrees) { return degrees * PI / 180f; }
	}
}
