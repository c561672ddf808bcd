/*
 * Lets a two-finger gesture scale, rotate and move this object when either finger starts on its
 * box collider. Each frame Update acts only on the second touch. When that touch begins, it stores
 * the starting finger distance, scale and z rotation, and sets isTouched from a hit test. On later
 * frames it compares the current touches with those stored values, so the private fields carry the
 * gesture from frame to frame.
 */
using System;
using UnityEngine;

public class ObjectZoom : MonoBehaviour
{
    public float minScaleValue = 0.8f;
    public float maxScaleValue = 2F;

    private float initialFingersDistance;
    private Vector3 initialScale;

    /// <summary>
    /// Its bounds are in world space, so they are tested against touch points mapped through
    /// UICamera.currentCamera at depth 0.
    /// </summary>
    BoxCollider itemBoxCollider;

    private bool isTouched = false;

    private float initialRotation;
    private float currentRotation;

    void Start()
    {
        itemBoxCollider = this.GetComponent<BoxCollider>();
        Debug.Log("check boxCollider: " + itemBoxCollider.bounds.max);
    }

    // Update is called once per frame
    void Update()
    {
        int i = 0;

        Vector3 fingerPosition_1 = new Vector3(0,0,0);
        Vector3 fingerPosition_2 = new Vector3(0,0,0);
        // Only the pass with i == 2 does any work, so a third or later finger is ignored and both
        // fingers are always read as touches 0 and 1.
        foreach (Touch touch in Input.touches)
        {
            i++;
            if (i == 2)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    Vector2 touchPosition_1 = Input.touches[0].position;
                    Vector2 touchPosition_2 = Input.touches[1].position;

                    fingerPosition_1 = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(touchPosition_1.x,touchPosition_1.y,0));
                    fingerPosition_2 = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(touchPosition_2.x,touchPosition_2.y,0));

                    if (itemBoxCollider.bounds.Contains(fingerPosition_1) || itemBoxCollider.bounds.Contains(fingerPosition_2))
                    {
                        isTouched = true;
                    } else {
                        isTouched = false;
                    }

                    //calculate initial distance/scale/rotation for zoom&rotation
                    initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    initialScale = this.transform.localScale;
                    initialRotation = this.transform.rotation.eulerAngles.z;
                    currentRotation = 0;

                }
                else
                {
                    //scale
                    var currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    // Example: fingers 100 px apart at the start and 150 px now give 1.5; with an
                    // initial x scale of 1 the result 1.5 lies inside (0.8, 2) and is applied,
                    // while 2.5 would be skipped and the last accepted scale kept.
                    var scaleFactor = currentFingersDistance / initialFingersDistance;
                    if (isTouched)
                    {
                        Debug.Log("CHANGING POSITION");
                        if (initialScale.x * scaleFactor > minScaleValue && initialScale.x * scaleFactor < maxScaleValue) {
                            this.transform.localScale = initialScale * scaleFactor;
                        }

                        //rotation
                        var touchDeltaPosition = Input.touches[1].position - Input.touches[0].position;
                        var angle = Mathf.Atan2(touchDeltaPosition.y, touchDeltaPosition.x) * Mathf.Rad2Deg;

                        // The first moved frame only records its angle as the baseline, and an
                        // angle of exactly 0 leaves it unset so the next frame's angle is taken.
                        // After that z = initialRotation + (angle - baseline), e.g. 10 + (45 - 30)
                        // = 25 degrees, and the object moves to the world point under the fingers'
                        // midpoint.
                        if (currentRotation == 0)
                        {
                            currentRotation = angle;
                        }
                        else
                        {
                            Vector3 fingersPosition = UICamera.currentCamera.ScreenToWorldPoint(new Vector3((Input.touches[0].position.x + Input.touches[1].position.x) / 2, (Input.touches[0].position.y + Input.touches[1].position.y) / 2, 0));
                            this.transform.SetPositionAndRotation(fingersPosition, Quaternion.Euler(0f, 0f, initialRotation - (currentRotation - angle)));
                        }
                    }
                }
            }
        }
        
    }
}
