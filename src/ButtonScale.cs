/*
 * Lets a touch that starts on boxCollider resize scaleObject in proportion to how far the finger
 * is from the object's centre. When a touch begins, it raycasts through the UI camera. If
 * boxCollider is among the hits, it records the starting distance and the starting scale. Later
 * touch phases, other than Ended, rescale relative to those values. On desktop a mouse press only
 * raycasts and logs the hits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonScale : MonoBehaviour {
    private bool dragging = false;
	public BoxCollider boxCollider;
	public GameObject scaleObject;
    private Vector3 initialScale;
    private float initialDst;
    private bool itemClicked = false;
    private float minScaleValue = 0.8f;
    private float maxScaleValue = 2f;

    void Update () {
		if(SystemInfo.deviceType == DeviceType.Desktop) 
		{
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					RaycastHit[] hits = Physics.RaycastAll(ray);

					for (int i = hits.Length - 1; i >= 0; i--) {
						RaycastHit hitItem = hits[i];
						Debug.Log("TAP! " + hitItem.collider.gameObject.name);
						if (hitItem.collider == boxCollider) {
							Debug.Log("HIT HIT!");
						}
					}
				}
			}
		}
		else if(SystemInfo.deviceType == DeviceType.Handheld)
		{
			Vector2 initialTouchPos;
			Vector3 initialWorldPos = new Vector3(0f, 0f, 0f);

			foreach (Touch receivedTouch in Input.touches)
			{
				if (receivedTouch.phase == TouchPhase.Began)
				{
					Ray ray = UICamera.mainCamera.ScreenPointToRay(receivedTouch.position);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit))
					{
						RaycastHit[] hits = Physics.RaycastAll(ray);

						foreach (RaycastHit hitItem in hits) {

							// Reset for each hit and left true only when the loop breaks on
							// boxCollider. A touch that begins elsewhere therefore turns scaling
							// off until the next matching begin.
							itemClicked = false;

							if (hitItem.collider == boxCollider) {
								Debug.Log("HIT HIT!");
								// Positions are always read from the first touch, whichever touch
								// is being iterated.
								initialTouchPos = Input.touches[0].position;
								initialWorldPos = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(initialTouchPos.x, initialTouchPos.y, 0f));   
								itemClicked = true;

								initialDst = Vector2.Distance(scaleObject.GetComponent<BoxCollider>().bounds.center, initialWorldPos);

								break;
							}
						}
						Debug.Log ("CHECK SCALE SCRIPT 1: itemClicked: " + itemClicked + " " + initialWorldPos + " " + scaleObject.GetComponent<BoxCollider>().bounds.max);
						// Captured on every begin that hits any collider, even when boxCollider
						// was not hit.
						initialScale = scaleObject.transform.localScale;
					}
				}
				else if(receivedTouch.phase ==  TouchPhase.Ended)
				{
					continue;
				}

				else
				{
					Debug.Log ("CHECK SCALE SCRIPT: itemClicked: " + itemClicked);
					if (itemClicked) {
						Vector2 touchPos = Input.touches[0].position;
						Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0f));   

						var dst = Vector2.Distance(scaleObject.GetComponent<BoxCollider>().bounds.center, worldPos);
						// Example: starting 2 units from the centre at scale 1 and dragging to 3
						// units gives a factor of 1.5 and a scale of 1.5. Dragging to 5 units
						// gives 2.5, which is above the maximum, so the scale stays at its last
						// value.
						var scaleFactor = Math.Abs(dst)/Math.Abs(initialDst);
						Debug.Log("Sacling " + worldPos + " " + scaleObject.GetComponent<BoxCollider>().bounds.center);
						Debug.Log("Scaling Scaling " + dst + " " + initialDst  + " " + scaleFactor);

						// Scaling is accepted only while the new x scale stays within 0.8 to 2
						// inclusive.
						if(initialScale.x * scaleFactor >= minScaleValue && initialScale.x * scaleFactor <=maxScaleValue)
						{
							scaleObject.transform.localScale = initialScale * scaleFactor;
						}
					}
				}
			}

		}
	}


	private void ScaleBy(GameObject goTarget, float scaleFactor)
	{
		goTarget.transform.localScale = new Vector3(
			goTarget.transform.localScale.x * scaleFactor,
			goTarget.transform.localScale.y * scaleFactor,
			goTarget.transform.localScale.z * scaleFactor);
	}

}
