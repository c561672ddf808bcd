/*
 * Lets the player twist an object about z by holding it and circling the pointer around it, in one
 * direction only, until a limit angle ends the rotation. OnPress saves the object's screen
 * position and the starting pointer angle. Update turns each new pointer angle into a change and
 * applies it when the change goes the allowed way. Reaching the limit disables the script, so the
 * rotation happens once per enable.
 */
using UnityEngine;

public class RotateOnDrag : MonoBehaviour {

	public float fRotMin;
	public float fRotMax = 45f;
    public bool bClockwise = true;
    public float fSmoothFactor = 1f;
	public GameObject goNotifyRotEnded;
    public GameObject goDragDropManager;

	private Vector3 v3Offset;
	private bool bIsRotating;
	private float fLastDragAngle;
    private Vector3 v3TransPos;

    void Start()
    {
    }

	void Update () 
	{
		if (bIsRotating)
		{
            Vector3 v3MousePos = UICamera.lastEventPosition;
			float fAngle = My2DMath.AngleBetweenVectors360(v3TransPos, v3MousePos);

			// Changes of 0.01 degrees or less are skipped and leave fLastDragAngle as it was, so
			// small moves add up until they pass the threshold.
			if (Mathf.Abs(fAngle - fLastDragAngle) > 0.01)
			{
				float fDif = My2DMath.GetSmallerDiffBetweenAngles360(fLastDragAngle, fAngle);
                fDif *= fSmoothFactor;
            
                // Clockwise mode takes only negative changes, and counterclockwise mode only zero
                // or positive ones. fLastDragAngle is still updated below, so motion in the wrong
                // direction is dropped rather than stored up.
                if( (fDif < 0 && bClockwise) || (fDif >= 0 && !bClockwise) )
				{
					transform.eulerAngles = new Vector3(0,0, transform.eulerAngles.z + fDif);
                    bool bLimitReached = false;

                    if (bClockwise)
                    {
                        // eulerAngles reads back in the range 0 to 360. A negative turn from 0
                        // therefore wraps to near 360 and then counts down toward fRotMax.
                        if (this.transform.rotation.eulerAngles.z < fRotMax)
                        {
                            bLimitReached = true;
                        }
                    }
                    else
                    {
                        if (transform.eulerAngles.z < fRotMin)
                        {
                            transform.eulerAngles = new Vector3(0, 0, fRotMin);
                        }
                        else if (this.transform.rotation.eulerAngles.z > fRotMax)
                        {
                            bLimitReached = true;
                        }
                    }

                    if (bLimitReached)
					{
						// Snaps exactly to the limit, notifies the listener, and disables the
						// script so Update and later presses stop acting; the release still
						// switches drag and drop back on.
						transform.eulerAngles = new Vector3(0,0, fRotMax);
						if (goNotifyRotEnded)
						{
							goNotifyRotEnded.SendMessage("DragRotationEnded", gameObject);
						}
                        this.enabled = false;
                    }
				}

				fLastDragAngle = fAngle;
			}
		}
	}

	void OnPress (bool isPressed) 
	{
        // A disabled script still handles the release of a rotation in progress, so drag and drop
        // is switched back on.
        if (!this.enabled && !bIsRotating)
            return;

        if (goDragDropManager)
        {
            // Drag and drop is turned off while the object is pressed and turned back on at
            // release.
            goDragDropManager.SendMessage("DragAndDropAction", !isPressed);
        }

		if (isPressed)
		{
			if (!bIsRotating)
			{
            bIsRotating = true;
            v3TransPos = UICamera.currentCamera.WorldToScreenPoint(transform.position);
            fLastDragAngle = My2DMath.AngleBetweenVectors360(v3TransPos, UICamera.lastEventPosition);
            }
		}
		else
		{
			bIsRotating = false;
		}
	}

}
