// Stand-in for NGUI's UISpriteAnimation: steps a UISprite through its atlas's sprites whose
// names start with namePrefix, in name order, at framesPerSecond.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected int mFPS = 30;
	[SerializeField] protected string mPrefix = "";
	[SerializeField] protected bool mLoop = true;
	protected UISprite mSprite;
	protected float mDelta;
	protected int mIndex;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string> ();

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	public string namePrefix { get { return mPrefix; } set { mPrefix = value ?? ""; RebuildSpriteList (); } }

	protected virtual void Start () { RebuildSpriteList (); }

	// At most one frame a frame; past the last it goes back to the first, or stops when not looping.
	protected virtual void Update ()
	{
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0)
			return;
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		if (mDelta < rate)
			return;
		mDelta -= rate;
		if (++mIndex >= mSpriteNames.Count)
		{
			mIndex = 0;
			mActive = mLoop;
		}
		if (mActive)
			mSprite.spriteName = mSpriteNames[mIndex];
	}

	public void RebuildSpriteList ()
	{
		if (mSprite == null)
			mSprite = GetComponent<UISprite> ();
		mSpriteNames.Clear ();
		if (mSprite != null && mSprite.atlas != null)
			foreach (UISpriteData s in mSprite.atlas.spriteList)
				if (s.name.StartsWith (mPrefix))
					mSpriteNames.Add (s.name);
		mSpriteNames.Sort (string.CompareOrdinal);
	}

	public virtual void Play () { mActive = true; }
	public virtual void Pause () { mActive = false; }
}
