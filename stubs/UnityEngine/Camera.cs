// Stand-in for UnityEngine.Camera: an orthographic projection, no renderer.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? fixedAspect;

		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		public float aspect
		{
			get { Rect p = pixelRect; return fixedAspect ?? p.width / p.height; }
			set { fixedAspect = value; }
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			// Always an orthographic mapping here; a Unity camera can also be perspective, where
			// this mapping no longer holds.
			return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 l = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect p = pixelRect;
			return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

		// The ray starts on the near plane and looks along the camera's forward, as Unity's does.
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			v.z = nearClipPlane;
			return new Ray(ViewportToWorldPoint(v), transform.rotation * Vector3.forward);
		}

		// Nothing is drawn: the target is cleared to the background colour.
		public void Render()
		{
			if (targetTexture == null) return;
			for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = backgroundColor;
		}
	}
}
