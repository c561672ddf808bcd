// Stands in for UnityEngine's math types: Color.
using System;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1f) { }
		public static Color white => new Color (1f, 1f, 1f);
		public static Color gray => new Color (0.5f, 0.5f, 0.5f);
		public static Color grey => gray;
		public static Color Lerp (Color x, Color y, float t) { t = Mathf.Clamp01 (t); return new Color (x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
		public static Color operator + (Color x, Color y) => new Color (x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator / (Color x, float d) => new Color (x.r / d, x.g / d, x.b / d, x.a / d);
		public static bool operator == (Color x, Color y) => (Vector4)x == (Vector4)y;
		public static bool operator != (Color x, Color y) => !(x == y);
		public static implicit operator Vector4 (Color c) => new Vector4 (c.r, c.g, c.b, c.a);
		public override bool Equals (object o) => o is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
		public override int GetHashCode () => HashCode.Combine (r, g, b, a);
		public override string ToString () => "RGBA(" + MathUtil.F (r, "F3") + ", " + MathUtil.F (g, "F3") + ", " + MathUtil.F (b, "F3") + ", " + MathUtil.F (a, "F3") + ")";
	}
}
