// Stands in for UnityEngine's math types: Vector2, Vector3, Vector4.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0f, 0f);
		public static Vector2 one => new Vector2 (1f, 1f);
		public static Vector2 right => new Vector2 (1f, 0f);
		public float sqrMagnitude => x * x + y * y;
		public float magnitude => (float)Math.Sqrt (sqrMagnitude);
		public static float Dot (Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
		public static float Distance (Vector2 a, Vector2 b) => (a - b).magnitude;
		public static float Angle (Vector2 a, Vector2 b) => MathUtil.Angle (Dot (a, b), a.sqrMagnitude, b.sqrMagnitude);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static Vector2 operator * (float d, Vector2 a) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);
		public override bool Equals (object o) => o is Vector2 v && x == v.x && y == v.y;
		public override int GetHashCode () => HashCode.Combine (x, y);
		public override string ToString () => ToString ("F2");
		public string ToString (string f) => "(" + MathUtil.F (x, f) + ", " + MathUtil.F (y, f) + ")";
	}

	public struct Vector3
	{
		public const float kEpsilon = 1e-5f;
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) { this.x = x; this.y = y; z = 0f; }
		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : i == 2 ? z : throw new IndexOutOfRangeException ("Invalid Vector3 index!"); }
			set { if (i == 0) x = value; else if (i == 1) y = value; else if (i == 2) z = value; else throw new IndexOutOfRangeException ("Invalid Vector3 index!"); }
		}
		public static Vector3 zero => new Vector3 (0f, 0f, 0f);
		public static Vector3 one => new Vector3 (1f, 1f, 1f);
		public static Vector3 up => new Vector3 (0f, 1f, 0f);
		public static Vector3 down => new Vector3 (0f, -1f, 0f);
		public static Vector3 right => new Vector3 (1f, 0f, 0f);
		public static Vector3 forward => new Vector3 (0f, 0f, 1f);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt (sqrMagnitude);
		public Vector3 normalized => Normalize (this);
		public static Vector3 Normalize (Vector3 v) { float m = v.magnitude; return m > kEpsilon ? v / m : zero; }
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Min (Vector3 a, Vector3 b) => new Vector3 (Math.Min (a.x, b.x), Math.Min (a.y, b.y), Math.Min (a.z, b.z));
		public static Vector3 Max (Vector3 a, Vector3 b) => new Vector3 (Math.Max (a.x, b.x), Math.Max (a.y, b.y), Math.Max (a.z, b.z));
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01 (t);
		public static Vector3 MoveTowards (Vector3 c, Vector3 t, float d) { Vector3 v = t - c; float m = v.magnitude; return m == 0f || (d >= 0f && m <= d) ? t : c + v / m * d; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).sqrMagnitude < kEpsilon * kEpsilon;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
		public override int GetHashCode () => HashCode.Combine (x, y, z);
		public override string ToString () => ToString ("F2");
		public string ToString (string f) => "(" + MathUtil.F (x, f) + ", " + MathUtil.F (y, f) + ", " + MathUtil.F (z, f) + ")";
	}

	public struct Vector4
	{
		public const float kEpsilon = 1e-5f;
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public float sqrMagnitude => Dot (this, this);
		public static float Dot (Vector4 a, Vector4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public static Vector4 operator - (Vector4 a, Vector4 b) => new Vector4 (a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
		public static bool operator == (Vector4 a, Vector4 b) => (a - b).sqrMagnitude < kEpsilon * kEpsilon;
		public static bool operator != (Vector4 a, Vector4 b) => !(a == b);
		public override bool Equals (object o) => o is Vector4 v && x == v.x && y == v.y && z == v.z && w == v.w;
		public override int GetHashCode () => HashCode.Combine (x, y, z, w);
		public override string ToString () => ToString ("F2");
		public string ToString (string f) => "(" + MathUtil.F (x, f) + ", " + MathUtil.F (y, f) + ", " + MathUtil.F (z, f) + ", " + MathUtil.F (w, f) + ")";
	}
}
