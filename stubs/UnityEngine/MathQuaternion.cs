// Stands in for UnityEngine's math types: Quaternion, Matrix4x4.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct Quaternion
	{
		public const float kEpsilon = 1e-6f;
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
		public static float Angle (Quaternion a, Quaternion b) { float d = Math.Min (Math.Abs (Dot (a, b)), 1f); return d > 1f - kEpsilon ? 0f : (float)(Math.Acos (d) * 360.0 / Math.PI); }
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float s = Dot (a, b) < 0f ? -t : t, u = 1f - t;
			return new Quaternion (a.x * u + b.x * s, a.y * u + b.y * s, a.z * u + b.z * s, a.w * u + b.w * s).normalized;
		}
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float d = Dot (a, b);
			if (d < 0f) { b = new Quaternion (-b.x, -b.y, -b.z, -b.w); d = -d; }
			if (d > 0.9995f) return Lerp (a, b, t);
			double th = Math.Acos (d), s = Math.Sin (th);
			float u = (float)(Math.Sin ((1 - t) * th) / s), v = (float)(Math.Sin (t * th) / s);
			return new Quaternion (a.x * u + b.x * v, a.y * u + b.y * v, a.z * u + b.z * v, a.w * u + b.w * v);
		}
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
		public static bool operator == (Quaternion a, Quaternion b) => Dot (a, b) > 1f - kEpsilon;
		public static bool operator != (Quaternion a, Quaternion b) => !(a == b);
		public override bool Equals (object o) => o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
		public override int GetHashCode () => HashCode.Combine (x, y, z, w);
		public override string ToString () => "(" + MathUtil.F (x, "F5") + ", " + MathUtil.F (y, "F5") + ", " + MathUtil.F (z, "F5") + ", " + MathUtil.F (w, "F5") + ")";
	}

	public struct Matrix4x4
	{
		// Column by column, as Unity keeps them: this[i] is row i % 4, column i / 4.
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;
		public Matrix4x4 (Vector4 c0, Vector4 c1, Vector4 c2, Vector4 c3) : this () { SetColumn (0, c0); SetColumn (1, c1); SetColumn (2, c2); SetColumn (3, c3); }
		public float this[int i] {
			get { if ((uint)i > 15) throw new IndexOutOfRangeException ("Invalid matrix index!"); return Unsafe.Add (ref m00, i); }
			set { if ((uint)i > 15) throw new IndexOutOfRangeException ("Invalid matrix index!"); Unsafe.Add (ref m00, i) = value; }
		}
		public float this[int row, int column] { get => this[row + column * 4]; set => this[row + column * 4] = value; }
		public static Matrix4x4 zero => new Matrix4x4 ();
		public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };
		public Vector4 GetColumn (int c) => new Vector4 (this[0, c], this[1, c], this[2, c], this[3, c]);
		public Vector4 GetRow (int r) => new Vector4 (this[r, 0], this[r, 1], this[r, 2], this[r, 3]);
		public void SetColumn (int c, Vector4 v) { for (int r = 0; r < 4; r++) this[r, c] = v[r]; }
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) =>
			new Matrix4x4 (q * new Vector3 (s.x, 0f, 0f), q * new Vector3 (0f, s.y, 0f), q * new Vector3 (0f, 0f, s.z), new Vector4 (pos.x, pos.y, pos.z, 1f));
		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = zero;
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					for (int k = 0; k < 4; k++) m[r, c] += a[r, k] * b[k, c];
			return m;
		}
		public static Vector4 operator * (Matrix4x4 m, Vector4 v) => new Vector4 (Vector4.Dot (m.GetRow (0), v), Vector4.Dot (m.GetRow (1), v), Vector4.Dot (m.GetRow (2), v), Vector4.Dot (m.GetRow (3), v));
		public Vector3 MultiplyPoint (Vector3 p) { Vector4 v = this * new Vector4 (p.x, p.y, p.z, 1f); return (Vector3)v / v.w; }
		public Vector3 MultiplyPoint3x4 (Vector3 p) => this * new Vector4 (p.x, p.y, p.z, 1f);
		public Vector3 MultiplyVector (Vector3 v) => this * new Vector4 (v.x, v.y, v.z, 0f);
		public Matrix4x4 inverse {
			get {
				// Gauss-Jordan on [this | I]; a singular matrix gives zero, as in Unity.
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; r++) { for (int c = 0; c < 4; c++) a[r, c] = this[r, c]; a[r, r + 4] = 1; }
				for (int c = 0; c < 4; c++) {
					int p = c;
					for (int r = c + 1; r < 4; r++) if (Math.Abs (a[r, c]) > Math.Abs (a[p, c])) p = r;
					if (Math.Abs (a[p, c]) < 1e-30) return zero;
					for (int k = 0; k < 8; k++) (a[c, k], a[p, k]) = (a[p, k], a[c, k]);
					double d = a[c, c];
					for (int k = 0; k < 8; k++) a[c, k] /= d;
					for (int r = 0; r < 4; r++) {
						double f = a[r, c];
						if (r != c) for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k];
					}
				}
				Matrix4x4 m = zero;
				for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) m[r, c] = (float)a[r, c + 4];
				return m;
			}
		}
		public override string ToString ()
		{
			string s = "";
			for (int r = 0; r < 4; r++) s += MathUtil.F (this[r, 0], "F5") + "\t" + MathUtil.F (this[r, 1], "F5") + "\t" + MathUtil.F (this[r, 2], "F5") + "\t" + MathUtil.F (this[r, 3], "F5") + "\n";
			return s;
		}
	}
}
