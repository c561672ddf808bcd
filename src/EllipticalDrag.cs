/**Script to rotate an object out of a circular area*/

using UnityEngine;
/**
	
		1. Click on a button which is the draggable objectClick on the draggable button
		2. Rotate the draggable button in a circular area
		3. After a few rotations the object will slide out of the circular area
	*/
public class EllipticalDrag : MonoBehaviour
{
	// radius A
	public float fRadiusA = 0.5f;
	// radius B
	public float fRadiusB = 1.0f;
	// which point to use as the centre for the ellipse (the point from which it is drawn from)
	public Transform transDragCenter;
	/// <summary>
	/// Turns are summed in degrees in either direction: 5 means 1800 degrees of movement.
	/// </summary>
	public int iRotationsMax = 5;
	public float fRotMin;
	public float fRotMax = 45;
	// Whether the object is currently being rotated around the centre
	private bool bIsRotating;
	private float fLastDragAngle;
	private Vector3 v3DragCenterPos;
	public GameObject goNotifyRotEnded;
	private float fRotationSum;
	// V3 to store the position of the draggable object
	private Vector3 v3Offset;
	// Reference to the drag to drop manager
	public GameObject goDragDropManager;

	void Start ()
	{
		fRotationSum = 0;
	}

	void Update ()
	{
	
		if (bIsRotating) {
			Vector3 v3MousePos = UICamera.lastEventPosition;
			
			float mouseAngle = My2DMath.AngleBetweenVectors360 (v3DragCenterPos, v3MousePos);
			// Changes under 0.01 degrees leave fLastDragAngle alone, so small steps add up until
			// they pass the threshold.
			if (Mathf.Abs (mouseAngle - fLastDragAngle) > 0.01) {
				float fAngleDiff = My2DMath.GetSmallerDiffBetweenAngles360 (fLastDragAngle, mouseAngle);
				Debug.Log ("fAngleDiff " + fAngleDiff);

				// Absolute value, so moving back and forth also counts toward the total.
				fRotationSum += Mathf.Abs (fAngleDiff);
				Debug.Log ("fRotationSum " + fRotationSum);
				// On reaching the total the object is not moved this frame, and the script
				// disables itself.
				if (fRotationSum >= (iRotationsMax * 360)) {

					Debug.Log ("Rotation ended");
                    
					if (goNotifyRotEnded) {
						goNotifyRotEnded.SendMessage ("DragRotationEnded", this.gameObject);
					}

					// Disable the script as rotation is stopped
					enabled = false;
				}
			
				else {
					// Mathf functions take the angle in radians so first we convert it to radians
					float radianAngle = mouseAngle * Mathf.Deg2Rad;  // Degree to radian conversion
                                         
					// Then we snap it to the ellipse
					float x = fRadiusA * Mathf.Cos (radianAngle);  
					// fRadiusA scales x and fRadiusB scales y. At 90 degrees the object sits at
					// the centre plus (0, fRadiusB).
					float y = fRadiusB * Mathf.Sin (radianAngle);  
                                         
					// Finally set the point using this method
					transform.position = transDragCenter.position + new Vector3 (x, y, 0.0f);
				}
			
				fLastDragAngle = mouseAngle;
			}
			
		}
	}

	void OnPress (bool isPressed)
	{
		// After rotation ends, presses neither notify the manager nor restart dragging.
		if (!enabled)
			return;
        
		Debug.Log ("On Press");
		if (goDragDropManager) {
			// The manager gets false on press and true on release.
			goDragDropManager.SendMessage ("DragAndDropAction", !isPressed);
		}

		if (isPressed) {
			
			if (bIsRotating == false) {
				Debug.Log ("========== Elliptical drag =============");
                
				bIsRotating = true;
                
				// get the screen coordinates
				v3DragCenterPos = UICamera.currentCamera.WorldToScreenPoint (transDragCenter.position);
                
				// set drag start angle
				fLastDragAngle = My2DMath.AngleBetweenVectors360 (v3DragCenterPos, UICamera.lastEventPosition);

				Debug.Log ("Elliptical drag fDragStartAngle " + fLastDragAngle);
			}
		}
    
		else {
			// Implies it was not pressed, maybe it was pressed and let off or released without a press
			bIsRotating = false;
           
		}
    
	}
}
