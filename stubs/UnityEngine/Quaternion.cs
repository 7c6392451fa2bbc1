// A plain stand-in for the Unity engine: a rotation as a unit quaternion (Unity's Euler order: Z, then X, then Y).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			double h = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				float m01 = 2f * (x * y - w * z), m02 = 2f * (x * z + w * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - w * x);
				float m00 = 1f - 2f * (y * y + z * z), m20 = 2f * (x * z - w * y), m22 = 1f - 2f * (x * x + y * y);
				float ex, ey, ez;
				float sx = Mathf.Clamp(-m12, -1f, 1f);
				ex = (float)Math.Asin(sx);
				if (Math.Abs(sx) < 0.9999f)
				{
					ey = (float)Math.Atan2(m02, m22);
					ez = (float)Math.Atan2(m10, m11);
				}
				else
				{
					ey = (float)Math.Atan2(-m20, m00);
					ez = 0f;
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		static float Wrap(float a)
		{
			a %= 360f;
			if (a < 0f) a += 360f;
			return a + 0f;	// no -0
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1e-12f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		/// <summary>
		/// For two nearly equal rotations this gives a small nonzero angle, where Unity returns 0
		/// once the dot product passes its equality threshold.
		/// </summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		// Rotation whose forward (z) is along forward and whose up is as near upwards as it can be.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity silently in this stub; Unity also returns identity but
			// logs a message.
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r == Vector3.zero)
				r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.right, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}
		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		// From a rotation matrix given as its three columns.
		internal static Quaternion FromAxes(Vector3 c0, Vector3 c1, Vector3 c2)
		{
			float m00 = c0.x, m10 = c0.y, m20 = c0.z, m01 = c1.x, m11 = c1.y, m21 = c1.z, m02 = c2.x, m12 = c2.y, m22 = c2.z;
			float tr = m00 + m11 + m22;
			Quaternion q;
			if (tr > 0f)
			{
				float s = (float)Math.Sqrt(tr + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float n = (float)Math.Sqrt(Dot(q, q));
			return n < 1e-12f ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u×v) + 2u×(u×v), u the vector part
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(Dot(a, b)) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		/// <summary>
		/// Equals here uses the same approximate dot-product test as ==, so a quaternion and its
		/// negation count as equal, whereas Unity's Equals compares the four components exactly.
		/// </summary>
		public override bool Equals(object other) { return other is Quaternion && this == (Quaternion)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
