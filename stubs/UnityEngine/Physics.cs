// Stand-in for UnityEngine's 3D and 2D physics queries: box colliders hit by rays, 2D polygons
// tested against points. No simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		/// <summary>
		/// This always gives the collider's transform. Unity gives the transform of the attached
		/// rigidbody when there is one.
		/// </summary>
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		// Nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			// Only box colliders are searched, so any other kind of 3D collider is never hit,
			// unlike in Unity.
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				float d;
				if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0 && box.Hit(ray, out d) && d <= maxDistance)
					hits.Add(new RaycastHit { collider = box, point = ray.origin + ray.direction * d, distance = d });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public abstract class Collider : Behaviour
	{
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 min = Vector3.one * float.PositiveInfinity, max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
					min = Vector3.Min(min, c);
					max = Vector3.Max(max, c);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// Slab test in the box's own space; the distance is along the world ray. A ray that starts
		// inside the box does not hit it, as in Unity.
		internal bool Hit(Ray ray, out float dist)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int k = 0; k < 3; k++)
			{
				float h = Math.Abs(size[k]) * 0.5f, lo = center[k] - h, hi = center[k] + h;
				if (Math.Abs(d[k]) < 1e-9f)
				{
					if (o[k] < lo || o[k] > hi) { dist = 0f; return false; }
					continue;
				}
				float t1 = (lo - o[k]) / d[k], t2 = (hi - o[k]) / d[k];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			dist = tMin;
			return tMin <= tMax && tMin >= 0f;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		internal abstract Vector2[] LocalShape();

		Vector2[] WorldShape()
		{
			Vector2[] s = LocalShape(), w = new Vector2[s.Length];
			for (int i = 0; i < s.Length; i++) w[i] = transform.TransformPoint(s[i] + offset);
			return w;
		}

		public Bounds bounds
		{
			get
			{
				Vector2[] w = WorldShape();
				if (w.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Vector2 min = w[0], max = w[0];
				foreach (Vector2 p in w) { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
				Vector2 c = (min + max) * 0.5f;
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), max - min);
			}
		}

		// Even-odd test of the point against the shape in world x,y.
		public bool OverlapPoint(Vector2 point)
		{
			Vector2[] w = WorldShape();
			bool inside = false;
			for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
				if ((w[i].y > point.y) != (w[j].y > point.y)
					&& point.x < (w[j].x - w[i].x) * (point.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
					inside = !inside;
			return inside;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override Vector2[] LocalShape()
		{
			Vector2 h = size * 0.5f;
			return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];
		internal override Vector2[] LocalShape() { return points; }
	}

	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1 }

	// No simulation: the host moves falling bodies.
	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; }
	}

	public struct LayerMask
	{
		// The project's layer names; the host may name the user layers (8 to 31).
		public static readonly string[] layerNames = new string[32];
		static LayerMask() { layerNames[0] = "Default"; layerNames[1] = "TransparentFX"; layerNames[2] = "Ignore Raycast"; layerNames[4] = "Water"; layerNames[5] = "UI"; }

		public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(layerNames, layerName); }
	}
}
