// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
using System;

namespace UnityEngine
{
	// 4x4 matrix acting on column vectors; field mRC is row R, column C.
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		// Column-major order: index = row + column * 4.
		float[] ToArray()
		{
			return new float[] { m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33 };
		}

		static Matrix4x4 FromArray(float[] a)
		{
			Matrix4x4 m;
			m.m00 = a[0]; m.m10 = a[1]; m.m20 = a[2]; m.m30 = a[3];
			m.m01 = a[4]; m.m11 = a[5]; m.m21 = a[6]; m.m31 = a[7];
			m.m02 = a[8]; m.m12 = a[9]; m.m22 = a[10]; m.m32 = a[11];
			m.m03 = a[12]; m.m13 = a[13]; m.m23 = a[14]; m.m33 = a[15];
			return m;
		}

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		public float this[int index]
		{
			get
			{
				if (index < 0 || index > 15)
					throw new IndexOutOfRangeException("Invalid matrix index!");
				return ToArray()[index];
			}
			set
			{
				if (index < 0 || index > 15)
					throw new IndexOutOfRangeException("Invalid matrix index!");
				float[] a = ToArray();
				a[index] = value;
				this = FromArray(a);
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = m.m11 = m.m22 = m.m33 = 1f;
				return m;
			}
		}

		public void SetColumn(int i, Vector4 v)
		{
			this[0, i] = v.x;
			this[1, i] = v.y;
			this[2, i] = v.z;
			this[3, i] = v.w;
		}

		// Translation * rotation * scale.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 c0 = q * new Vector3(s.x, 0f, 0f);
			Vector3 c1 = q * new Vector3(0f, s.y, 0f);
			Vector3 c2 = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = identity;
			m.m00 = c0.x; m.m10 = c0.y; m.m20 = c0.z;
			m.m01 = c1.x; m.m11 = c1.y; m.m21 = c1.z;
			m.m02 = c2.x; m.m12 = c2.y; m.m22 = c2.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			return m;
		}

		// General inverse (Gauss-Jordan with partial pivoting); a singular matrix gives zero.
		public Matrix4x4 inverse
		{
			get
			{
				float[] src = ToArray();
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
						a[r, c] = src[r + c * 4];
					a[r, 4 + r] = 1.0;
				}
				for (int col = 0; col < 4; col++)
				{
					int pivot = col;
					for (int r = col + 1; r < 4; r++)
						if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
							pivot = r;
					if (Math.Abs(a[pivot, col]) < 1e-12)
						return zero;
					for (int c = 0; c < 8; c++)
					{
						double t = a[col, c];
						a[col, c] = a[pivot, c];
						a[pivot, c] = t;
					}
					double p = a[col, col];
					for (int c = 0; c < 8; c++)
						a[col, c] /= p;
					for (int r = 0; r < 4; r++)
					{
						if (r == col || a[r, col] == 0.0)
							continue;
						double f = a[r, col];
						for (int c = 0; c < 8; c++)
							a[r, c] -= f * a[col, c];
					}
				}
				float[] dst = new float[16];
				for (int r = 0; r < 4; r++)
					for (int c = 0; c < 4; c++)
						dst[r + c * 4] = (float)a[r, 4 + c];
				return FromArray(dst);
			}
		}

		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			float[] a = lhs.ToArray(), b = rhs.ToArray(), d = new float[16];
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					d[r + c * 4] = a[r] * b[c * 4] + a[r + 4] * b[1 + c * 4] + a[r + 8] * b[2 + c * 4] + a[r + 12] * b[3 + c * 4];
			return FromArray(d);
		}

		public static Vector4 operator *(Matrix4x4 m, Vector4 v)
		{
			return new Vector4(
				m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w,
				m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
				m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w,
				m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);
		}
	}
}
