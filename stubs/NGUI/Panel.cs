// Stand-in for NGUI's UIPanel (a clip rectangle), UIScrollView, SpringPanel and UIGrid.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	// Clip rectangle in the panel's space: x, y its centre, z, w its size; a zero size clips nothing.
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	// Here the top anchor's absolute offset moves the top edge of baseClipRegion; the bottom stays.
	public AnchorPoint topAnchor = new AnchorPoint ();
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01 (value); } }
	bool clipped { get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; } }

	public Vector4 finalClipRegion
	{
		get
		{
			if (!clipped)
				return new Vector4 (0f, 0f, Screen.width, Screen.height);
			Vector4 r = baseClipRegion;
			float top = r.y + r.w * 0.5f + topAnchor.absolute, bottom = r.y - r.w * 0.5f;
			return new Vector4 (r.x + clipOffset.x, (top + bottom) * 0.5f + clipOffset.y, r.z, top - bottom);
		}
	}
	public float width { get { return finalClipRegion.z; } }
	public float height { get { return finalClipRegion.w; } }

	public Vector3[] localCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			return Corners (r.x - r.z * 0.5f, r.y - r.w * 0.5f, r.x + r.z * 0.5f, r.y + r.w * 0.5f);
		}
	}

	public bool IsVisible (Vector3 worldPos)
	{
		if (mAlpha < 0.001f)
			return false;
		if (!clipped)
			return true;
		Vector3 p = transform.InverseTransformPoint (worldPos);
		Vector4 r = finalClipRegion;
		return Mathf.Abs (p.x - r.x) <= r.z * 0.5f && Mathf.Abs (p.y - r.y) <= r.w * 0.5f;
	}
}

// Moves the panel's transform and shifts its clip offset the other way, so the clip area stays put.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	public UIPanel panel { get { return GetComponent<UIPanel> (); } }

	// Puts the top left of the content's widgets at the top left of the clip area.
	public void ResetPosition ()
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget> ())
			if (w.enabled)
				foreach (Vector3 c in w.worldCorners)
				{
					Vector3 p = transform.InverseTransformPoint (c);
					min = any ? Vector3.Min (min, p) : p;
					max = any ? Vector3.Max (max, p) : p;
					any = true;
				}
		if (!any)
			return;
		Vector4 clip = panel.finalClipRegion;
		float x = movement != Movement.Vertical ? clip.x - clip.z * 0.5f - min.x : 0f;
		float y = movement != Movement.Horizontal ? clip.y + clip.w * 0.5f - max.y : 0f;
		MoveRelative (new Vector3 (x, y, 0f));
	}

	// NGUI lays the content out again here from its scroll bars; without any there is nothing to do.
	public void UpdatePosition () { }

	public void MoveRelative (Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		p.clipOffset = new Vector2 (p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished ();

	public static SpringPanel current;
	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel> ();
		if (sp == null)
			sp = go.AddComponent<SpringPanel> ();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update ()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp (before, target, 1f - (float)System.Math.Exp (-strength * Time.deltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel> ();
		if (p != null)
			p.clipOffset = new Vector2 (p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
		if (done && onFinished != null)
		{
			current = this;
			onFinished ();
			current = null;
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	protected virtual void Start () { Reposition (); }

	public List<Transform> GetChildList ()
	{
		var list = new List<Transform> ();
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf)
				list.Add (t);
		return list;
	}

	public int GetIndex (Transform t) { return GetChildList ().IndexOf (t); }

	// Active children in rows (or columns), maxPerLine to a line; 0 puts them all in one line.
	public virtual void Reposition ()
	{
		int x = 0, y = 0;
		foreach (Transform t in GetChildList ())
		{
			t.localPosition = new Vector3 (x * cellWidth, -y * cellHeight, t.localPosition.z);
			if (arrangement == Arrangement.Horizontal && ++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
			else if (arrangement == Arrangement.Vertical && ++y >= maxPerLine && maxPerLine > 0)
			{
				y = 0;
				++x;
			}
		}
	}
}
