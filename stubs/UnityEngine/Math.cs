// Stands in for UnityEngine's math types: Mathf, Rect, Bounds, Ray.
using System;
using System.Globalization;

namespace UnityEngine
{
	static class MathUtil
	{
		public static string F (float v, string f) => v.ToString (f, CultureInfo.InvariantCulture);
		public static float Angle (float dot, float sqA, float sqB)
		{
			double d = Math.Sqrt ((double)sqA * sqB);
			return d < 1e-15 ? 0f : (float)(Math.Acos (Math.Clamp (dot / d, -1.0, 1.0)) * 180.0 / Math.PI);
		}
	}

	public struct Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Abs (float f) => Math.Abs (f);
		public static float Min (float a, float b) => a < b ? a : b;
		public static float Max (float a, float b) => a > b ? a : b;
		public static int Max (int a, int b) => a > b ? a : b;
		public static float Clamp (float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp (int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01 (float v) => Clamp (v, 0f, 1f);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
		public static float Sin (float f) => (float)Math.Sin (f);
		public static float Cos (float f) => (float)Math.Cos (f);
		public static float Atan2 (float y, float x) => (float)Math.Atan2 (y, x);
		public static float Floor (float f) => (float)Math.Floor (f);
		public static float Ceil (float f) => (float)Math.Ceiling (f);
		public static float Round (float f) => (float)Math.Round (f);
		public static int RoundToInt (float f) => (int)Math.Round (f);
		public static float Sign (float f) => f >= 0f ? 1f : -1f;
	}

	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator == (Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		public static bool operator != (Rect a, Rect b) => !(a == b);
		public override bool Equals (object o) => o is Rect r && this == r;
		public override int GetHashCode () => HashCode.Combine (x, y, width, height);
		public override string ToString () => "(x:" + MathUtil.F (x, "F2") + ", y:" + MathUtil.F (y, "F2") + ", width:" + MathUtil.F (width, "F2") + ", height:" + MathUtil.F (height, "F2") + ")";
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Bounds (Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min { get => center - extents; set => SetMinMax (value, max); }
		public Vector3 max { get => center + extents; set => SetMinMax (min, value); }
		public void SetMinMax (Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
		public bool Contains (Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public bool Intersects (Bounds o) { Vector3 a = min, b = max, c = o.min, d = o.max; return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z; }
		public override string ToString () => "Center: " + center + ", Extents: " + extents;
	}

	public struct Ray
	{
		Vector3 dir;
		public Vector3 origin { get; set; }
		public Vector3 direction { get => dir; set => dir = value.normalized; }
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public override string ToString () => "Origin: " + origin + ", Dir: " + dir;
	}
}
