/*
 * Shows a hint hand after a period with no player action. StartChecking records the time, Update
 * shows the hand once more than fCheckingTimeMax seconds have passed, and StopChecking hides it.
 * ShowHand(true) places the hand at the start point and tweens it toward the end point. Those
 * points come from the transforms captured in Start unless SetFromAndTo replaces them.
 */
using UnityEngine;

public class HandManager : MonoBehaviour {

	public Transform transFromPos;
	public Transform transToPos;
	public GameObject goHand;
	public TweenPosition tweenPosition;
	public TweenAlpha tweenAlpha;

	private Vector3 m_v3From;
	private Vector3 m_v3To;

	private bool bShowingHand;

	private bool bChecking;
	private float fNoActionStartTime;
	public float fCheckingTimeMax = 3.0f;

	// Use this for initialization
	void Awake () 
	{
		bChecking = false;
	}

	void Start()
	{
		m_v3From = transFromPos.position;
		m_v3To = transToPos.position;

		ShowHand (false);
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if (bChecking && !bShowingHand)
		{
			float fTimeFromNoAction = Time.time - fNoActionStartTime;
			// With the default of 3, the hand appears on the first frame after 3 seconds;
			// bShowingHand then blocks repeated calls until ShowHand(false) runs.
			if (fTimeFromNoAction > fCheckingTimeMax)
			{
				ShowHand(true);
			}
		}
	}

	public void ShowHand(bool bShow)
	{
		bool bHandShowIsEnabled = true;

		if (bShow)
		{
			bShowingHand	= bHandShowIsEnabled;
			goHand.SetActive(bHandShowIsEnabled);
			if(bHandShowIsEnabled)
			{
				goHand.transform.position = m_v3From;
				// The world positions are converted into this object's local space before they are
				// handed to the tween.
				tweenPosition.from = this.gameObject.transform.InverseTransformPoint(m_v3From);
				tweenPosition.to = this.gameObject.transform.InverseTransformPoint(m_v3To);
				tweenPosition.ResetToBeginning();
				tweenPosition.enabled = true;

				// When the start and end points coincide the hand does not travel, so the optional
				// alpha tween is restarted as well.
				if(m_v3From == m_v3To && tweenAlpha != null)
				{
					tweenAlpha.ResetToBeginning();
					tweenAlpha.enabled = true;
				}
			}
		}
		else
		{
			bShowingHand = false;

			tweenPosition.enabled = false;
			
			if(tweenAlpha != null)
			{
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = false;
			}

			goHand.SetActive (false);
		}
	}

	public void StartChecking()
	{
		fNoActionStartTime = Time.time;
		bChecking = true;
	}

	public void StopChecking()
	{
		bChecking = false;

		if (bShowingHand)
		{
			ShowHand(false);
		}
	}

	public bool IsChecking()
	{
		return bChecking;
	}

	public void SetFromAndTo(Vector3 v3From,Vector3 v3To)
	{
		m_v3From = v3From;
		m_v3To = v3To;
	}
}
