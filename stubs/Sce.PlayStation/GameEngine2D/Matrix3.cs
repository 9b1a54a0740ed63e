// Stand-in for the PSM host's GameEngine2D.Base.Matrix3 (2D affine transform of a node; opaque to the game).
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	/// <summary>
	/// 2D affine transform: p' = (A*p.X + C*p.Y + Tx, B*p.X + D*p.Y + Ty).
	/// </summary>
	public struct Matrix3
	{
		internal float A, B, C, D, Tx, Ty;

		internal static readonly Matrix3 Identity = new Matrix3 { A = 1.0f, D = 1.0f };

		/// <summary>
		/// Translate(translation) * Rotate(angle) * Scale(scale).
		/// </summary>
		internal static Matrix3 TRS(Vector2 translation, float angle, Vector2 scale)
		{
			float cos = (float)System.Math.Cos(angle);
			float sin = (float)System.Math.Sin(angle);
			return new Matrix3 { A = cos * scale.X, B = sin * scale.X, C = -sin * scale.Y, D = cos * scale.Y, Tx = translation.X, Ty = translation.Y };
		}

		internal static Matrix3 Translation(Vector2 translation)
		{
			return new Matrix3 { A = 1.0f, D = 1.0f, Tx = translation.X, Ty = translation.Y };
		}

		internal Vector2 TransformPoint(Vector2 p)
		{
			return new Vector2(A * p.X + C * p.Y + Tx, B * p.X + D * p.Y + Ty);
		}

		internal Matrix3 Inverse()
		{
			float det = A * D - B * C;
			float ia = D / det, ib = -B / det, ic = -C / det, id = A / det;
			return new Matrix3 { A = ia, B = ib, C = ic, D = id, Tx = -(ia * Tx + ic * Ty), Ty = -(ib * Tx + id * Ty) };
		}

		/// <summary>
		/// a * b: applies b first, then a.
		/// </summary>
		public static Matrix3 operator *(Matrix3 a, Matrix3 b)
		{
			return new Matrix3
			{
				A = a.A * b.A + a.C * b.B,
				B = a.B * b.A + a.D * b.B,
				C = a.A * b.C + a.C * b.D,
				D = a.B * b.C + a.D * b.D,
				Tx = a.A * b.Tx + a.C * b.Ty + a.Tx,
				Ty = a.B * b.Tx + a.D * b.Ty + a.Ty,
			};
		}
	}
}
