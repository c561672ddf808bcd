/*
 * Maps a progress value onto a sprite's scale and alpha. The first SetSprite after a reset shows
 * the sprite and stores its colour, and ResetSprite hides it again.
 */
using UnityEngine;

public class SetSizeAndAlpha : MonoBehaviour
{
	private bool					bStarted;
	private UISprite				uiSprite;
	private Color					colorStart;
	public float					fMaxSize = 1.0f;
	public float					fMinSize = 0.5f;
	public float					fMinAlpha = 0.4f;
	public float					fMaxAlpha = 1.0f;

	// Use this for initialization
	void Start ()
	{
		bStarted = false;
		uiSprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetSprite(float fValue, float fValueMax, bool bOnlyAlpha = false)
	{
		if(!bStarted)
		{
			bStarted = true;
			uiSprite.enabled = true;
			colorStart = uiSprite.color;
		}

		// Values above fValueMax are clamped. With the defaults, half of max gives scale 0.75 and
		// alpha 0.7.
		if(fValue > fValueMax)
		{
			fValue = fValueMax;
		}

		if(!bOnlyAlpha)
		{
			float fSizeValue = fMinSize + ( fValue / fValueMax * (fMaxSize - fMinSize) );
			transform.localScale = new Vector3(fSizeValue, fSizeValue, 1.0f);
		}


		float fAlpha = fMinAlpha + ( fValue / fValueMax * (fMaxAlpha - fMinAlpha) );
		uiSprite.color = new Color(colorStart.r, colorStart.g, colorStart.b, fAlpha);
	}

	public void ResetSprite()
	{
		uiSprite.color = new Color(uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, 0.0f);

		bStarted = false;
		uiSprite.enabled = false;
		// Reset scale is fixed at 0.5, whatever fMinSize holds.
		transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
	}
}
