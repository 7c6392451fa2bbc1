// A plain stand-in for the Unity engine: a 4x4 matrix (column vectors, mRC = row R, column C).
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		// Column-major index, as Unity's.
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
					case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
					case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
					case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
				}
				throw new IndexOutOfRangeException("Invalid matrix index!");
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
					case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
					case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
					case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 identity
		{
			get { Matrix4x4 m = new Matrix4x4(); m.m00 = m.m11 = m.m22 = m.m33 = 1f; return m; }
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 c0 = q * new Vector3(s.x, 0f, 0f);
			Vector3 c1 = q * new Vector3(0f, s.y, 0f);
			Vector3 c2 = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = c0.x; m.m10 = c0.y; m.m20 = c0.z;
			m.m01 = c1.x; m.m11 = c1.y; m.m21 = c1.z;
			m.m02 = c2.x; m.m12 = c2.y; m.m22 = c2.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z; m.m33 = 1f;
			return m;
		}

		/// <summary>
		/// Only this affine product exists in the stub; Unity's MultiplyPoint, with its perspective
		/// divide, and MultiplyVector have no counterpart here.
		/// </summary>
		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
				{
					float s = 0f;
					for (int k = 0; k < 4; k++)
						s += a[i, k] * b[k, j];
					r[i, j] = s;
				}
			return r;
		}

		// The inverse by Gauss-Jordan elimination; zero when the matrix has none.
		public Matrix4x4 inverse
		{
			get
			{
				float[,] a = new float[4, 8];
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++)
						a[i, j] = this[i, j];
					a[i, 4 + i] = 1f;
				}
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int r = c + 1; r < 4; r++)
						if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
					if (Math.Abs(a[p, c]) < 1e-12f) return new Matrix4x4();
					for (int j = 0; j < 8; j++) { float t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
					float d = a[c, c];
					for (int j = 0; j < 8; j++) a[c, j] /= d;
					for (int r = 0; r < 4; r++)
					{
						if (r == c) continue;
						float f = a[r, c];
						if (f == 0f) continue;
						for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j];
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int i = 0; i < 4; i++)
					for (int j = 0; j < 4; j++)
						m[i, j] = a[i, 4 + j];
				return m;
			}
		}

		public static bool operator ==(Matrix4x4 a, Matrix4x4 b)
		{
			for (int i = 0; i < 16; i++)
				if (a[i] != b[i]) return false;
			return true;
		}
		public static bool operator !=(Matrix4x4 a, Matrix4x4 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Matrix4x4 && this == (Matrix4x4)other; }
		public override int GetHashCode() { int h = 0; for (int i = 0; i < 16; i++) h = h * 31 + this[i].GetHashCode(); return h; }
	}
}
