using UnityEngine;

/// <summary>
/// Sprite animation that steps one frame per frame time and holds on the last frame.
/// </summary>
public class UISpriteAnimationCustom : UISpriteAnimation
{
	public int frameIndex
	{
		get { return mIndex; }
	}

	protected override void Update ()
	{
		if (!mActive || mIndex >= mSpriteNames.Count - 1 || mFPS <= 0)
			return;
		mDelta += Time.deltaTime;
		float fRate = 1f / mFPS;
		if (mDelta >= fRate)
		{
			mDelta -= fRate;
			mSprite.spriteName = mSpriteNames[++mIndex];
		}
	}
}
