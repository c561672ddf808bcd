// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture,
// UIFont and UIAtlas (the sprite sizes and names a host gives an atlas), plus UnityEngine.Font,
// which the engine stand-in lacks and UILabel.trueTypeFont needs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
	public class Font : Object { }
}

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		/// <summary>
		/// Just the pixel offset; NGUI's AnchorPoint also holds the target it follows and a
		/// relative position on that target.
		/// </summary>
		public int absolute;
	}

	public abstract float alpha { get; set; }

	// Corners in NGUI's order: bottom left, top left, top right, bottom right.
	protected static Vector3[] Corners (float x0, float y0, float x1, float y1)
	{
		return new[] { new Vector3 (x0, y0), new Vector3 (x0, y1), new Vector3 (x1, y1), new Vector3 (x1, y0) };
	}

	protected Vector3[] ToWorld (Vector3[] corners)
	{
		for (int i = 0; i < corners.Length; i++)
			corners[i] = transform.TransformPoint (corners[i]);
		return corners;
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	/// <summary>
	/// Plain fields: NGUI's width and height setters keep a minimum size, so zero or negative
	/// values are stored here but not there.
	/// </summary>
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha { get { return color.a; } set { color.a = Mathf.Clamp01 (value); } }
	public Vector2 pivotOffset { get { int i = (int)pivot; return new Vector2 (i % 3 * 0.5f, 1f - i / 3 * 0.5f); } }

	public Vector3[] localCorners
	{
		get
		{
			Vector2 p = pivotOffset;
			float x0 = -p.x * width, y0 = -p.y * height;
			return Corners (x0, y0, x0 + width, y0 + height);
		}
	}
	public Vector3[] worldCorners { get { return ToWorld (localCorners); } }

	// Snaps the position to whole pixels and the scale to +-1, as NGUI does.
	public virtual void MakePixelPerfect ()
	{
		Vector3 p = transform.localPosition, s = transform.localScale;
		transform.localPosition = new Vector3 (Mathf.Round (p.x), Mathf.Round (p.y), Mathf.Round (p.z));
		transform.localScale = new Vector3 (Mathf.Sign (s.x), Mathf.Sign (s.y), 1f);
	}

	protected void SetSize (int w, int h)
	{
		width = w + (w & 1);
		height = h + (h & 1);
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally }

	public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName { get; set; }

	public override void MakePixelPerfect ()
	{
		base.MakePixelPerfect ();
		UISpriteData sprite = atlas != null ? atlas.GetSprite (spriteName) : null;
		if (sprite != null)
			SetSize (sprite.width, sprite.height);
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont bitmapFont;
	public Font trueTypeFont;
	public UIFont font { get { return bitmapFont; } set { bitmapFont = value; } }
}

public class UITexture : UIWidget
{
	Texture mTexture;

	public Material material;
	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : material != null ? material.mainTexture : null; }
		set { mTexture = value; }
	}

	public override void MakePixelPerfect ()
	{
		base.MakePixelPerfect ();
		Texture tex = mainTexture;
		if (tex != null)
			SetSize (tex.width, tex.height);
	}
}

/// <summary>
/// Empty; NGUI's UIFont holds the glyphs and material a label draws with.
/// </summary>
public class UIFont : MonoBehaviour { }

[Serializable]
public class UISpriteData
{
	public string name;
	public int width, height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData> ();

	public UISpriteData GetSprite (string name) { return spriteList.Find (s => s.name == name); }
}
