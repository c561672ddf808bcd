// Stands in for UnityEngine's math types: Quaternion.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0f, 0f, 0f, 1f);
		public static float Dot (Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public Quaternion normalized { get { float m = (float)Math.Sqrt (Dot (this, this)); return m < 1e-30f ? identity : new Quaternion (x / m, y / m, z / m, w / m); } }
		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f) return identity;
			double h = angle * Math.PI / 360.0;
			float s = (float)Math.Sin (h);
			return new Quaternion (n.x * s, n.y * s, n.z * s, (float)Math.Cos (h));
		}
		// Unity's order: z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) => AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);
		public Vector3 eulerAngles {
			get {
				Quaternion q = normalized;
				double X = q.x, Y = q.y, Z = q.z, W = q.w, m12 = 2 * (Y * Z - W * X), ex, ey, ez = 0;
				if (Math.Abs (m12) < 0.999999) {
					ex = Math.Asin (-m12);
					ey = Math.Atan2 (2 * (X * Z + W * Y), 1 - 2 * (X * X + Y * Y));
					ez = Math.Atan2 (2 * (X * Y + W * Z), 1 - 2 * (X * X + Z * Z));
				} else {
					ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ey = Math.Atan2 (-2 * (X * Z - W * Y), 1 - 2 * (Y * Y + Z * Z));
				}
				return new Vector3 (Deg (ex), Deg (ey), Deg (ez));
			}
			set { this = Euler (value); }
		}
		static float Deg (double rad) { float d = (float)(rad * 180.0 / Math.PI) % 360f; if (d < 0f) d += 360f; return d >= 360f || d == 0f ? 0f : d; }
		public static Quaternion Inverse (Quaternion q) { float n = Dot (q, q); return new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n); }
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z), t = 2f * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}
		public override bool Equals (object o) => o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
		public override int GetHashCode () => HashCode.Combine (x, y, z, w);
		public override string ToString () => "(" + MathUtil.F (x, "F5") + ", " + MathUtil.F (y, "F5") + ", " + MathUtil.F (z, "F5") + ", " + MathUtil.F (w, "F5") + ")";
	}
}
