/*
 * Decoration item for the muffin scene. It can be dragged through the NGUI drag-drop base, moved
 * with one touch or the mouse, and pinched with two fingers to scale and rotate. Update picks
 * scaleAndRotate or translate each frame by touch count, and both announce the grab to
 * goDragDropManager and end in onDrop. onDrop and OnDragDropRelease ask muffinManager whether the
 * item lies on the muffin, destroy it when it is dropped over binObject, and otherwise send it
 * back with BringToPos. Without muffinManager, release over a CupcakeDragDropSurface hands the
 * item or its prefab to the manager's OnDropItem.
 */
using System;
using UnityEngine;

public class DecoratingDragDropItem : UIDragDropItemCustom
{
	public GameObject prefab;
	public GameObject goDragDropManager;
	public bool bDisableTweener;
	public bool bChangeParent = true;
	public bool bBringBack;
	public bool bSendTagOnStartDrag;
	private BringToPos bringToPos;
	public MuffinManager muffinManager;
	public BoxCollider itemCollider;
	public GameObject binObject;
	private BoxCollider boxCollider;

	/// <summary>
	/// Limits on localScale.x during a pinch. A step that would leave this range is skipped, not
	/// clamped.
	/// </summary>
	public float minScaleValue = 0.8f;
	public float maxScaleValue = 2.0f;

	/// <summary>
	/// Pinch baseline taken when the second finger touches down. isTouched records whether the
	/// current gesture started on itemCollider.
	/// </summary>
	private float initialFingersDistance;
	private Vector3 initialScale;
	private bool isTouched;

	/// <summary>
	/// Rotation at pinch start and the first measured finger angle. A currentRotation of 0 means no
	/// angle has been taken yet.
	/// </summary>
	private Quaternion initialRotation;
	private float currentRotation;

	private Vector3 pos;
	private RaycastHit hit;
	private GameObject ItemFrame;
	private GameObject ButtonResize;

	// Use this for initialization
	protected override void Start()
	{
		// bringToPos is only fetched when bBringBack is set, and onDrop and release later call it
		// directly, so those paths expect bBringBack.
		if (bBringBack)
		{
			bringToPos = this.gameObject.GetComponent<BringToPos>();
			// goNotifyOnEnd is pointed at this object, and BringToPosEnd below has the matching
			// name.
			bringToPos.goNotifyOnEnd = this.gameObject;
		}
		boxCollider = GetComponent<BoxCollider>();
		base.Start();
	}

	protected override void OnDragDropStart()
	{
		if (bDisableTweener)
		{
			UIButton componentButton = gameObject.GetComponent<UIButton>();
			if (componentButton)
			{
				componentButton.disabledColor = Color.white;
			}

			TweenScale tweenScale = gameObject.GetComponentInChildren<TweenScale>();
			if (tweenScale && tweenScale.enabled)
			{
				tweenScale.value = new Vector3(1.0f, 1.0f, 1.0f);
				tweenScale.enabled = false;
			}
		}

		// With a muffin manager, the return point becomes where this drag begins, so a failed drop
		// goes back to the last spot, not the first one.
		if (muffinManager && bBringBack)
		{
			bringToPos.SetStartPosition(transform.position);
		}

		if (goDragDropManager)
		{
			if (bSendTagOnStartDrag)
			{
				goDragDropManager.SendMessage("StartDragAction", gameObject.name , SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				goDragDropManager.SendMessage("DragAndDropAction", false , SendMessageOptions.DontRequireReceiver);
			}
		}

        // An item already in draggedItems, or any multi-touch, skips the base start so a pinch
        // does not also start a drag.
        if (UIDragDropItemCustom.draggedItems.Contains(gameObject.GetComponent<UIDragDropItemCustom>()) || Input.touchCount > 1)
        {
            return;
        }

		if (Input.touchCount < 2) 
		{
			base.OnDragDropStart ();
		}
	}
    

    protected override void OnDragStart()
	{

		// Drag start reaches the base only for a single touch.
		if (Input.touchCount < 2 && !gameObject.transform.parent.Equals("GeneratedItems")) 
		{
			Debug.Log ("check OnDragStart: "+ gameObject.name +" "+ gameObject.GetComponent<DecoratingDragDropItem> ().enabled);
			goDragDropManager.SendMessage ("StartDragAction", gameObject.name, SendMessageOptions.DontRequireReceiver);
			base.OnDragStart ();
		}
	}

	protected override void Update ()
	{
		// Two or more touches go to pinch handling; otherwise the single-pointer move runs.
		if (Input.touchCount > 1)
		{
			scaleAndRotate ();
		}
		else 
		{
			translate ();
		}

	}

	void scaleAndRotate ()
	{
		// Only the second entry in Input.touches drives the gesture, and its phase selects begin,
		// end or update.
		int fingersTouching = 0;
		foreach (Touch touch in Input.touches) 
		{
			++fingersTouching;
			if (fingersTouching == 2) 
			{

				if (touch.phase == TouchPhase.Began) 
				{
				
					Vector2 screenPos0 = Input.touches [0].position;
					Vector2 screenPos1 = Input.touches [1].position;
					Vector3 worldPos0 = UICamera.currentCamera.ScreenToWorldPoint(new Vector3 (screenPos0.x, screenPos0.y, 0));
					Vector3 worldPos1 = UICamera.currentCamera.ScreenToWorldPoint (new Vector3 (screenPos1.x, screenPos1.y, 0));

					if (itemCollider != null) 
					{
						// The pinch counts as on the item when the world-space midpoint between
						// the two fingers, at z 0, lies inside itemCollider's bounds.
						if (itemCollider.bounds.Contains (new Vector3 ((worldPos0.x + worldPos1.x) / 2, (worldPos0.y + worldPos1.y) / 2, 0))) 
						{
							if (goDragDropManager) 
							{
								goDragDropManager.SendMessage ("StartDragAction", gameObject.name, SendMessageOptions.DontRequireReceiver);
							}
							isTouched = true;
							Debug.Log ("ITEM TOUCHED: " + gameObject.name + " itemCollider: " + itemCollider.enabled);
						
						} else 
						{
							isTouched = false;
						}
					}
					else
					{
						isTouched = false;
					}

					// Baselines are recorded on every begin, even when the pinch missed the item.
					initialFingersDistance = Vector2.Distance (Input.touches [0].position, Input.touches [1].position);
					initialRotation = transform.localRotation;
					initialScale = transform.localScale;

				} else if (touch.phase == TouchPhase.Ended) 
				{
					// Lifting the second finger drops the item unless its parent's name contains
					// Grid Shelf 1.
					if (!gameObject.transform.parent.name.Contains("Grid Shelf 1")) 
					{
						onDrop ();
					}

					goDragDropManager.SendMessage ("DragAndDropAction", true, SendMessageOptions.DontRequireReceiver);
					// Clearing currentRotation makes the next pinch measure a fresh starting
					// angle.
					currentRotation = 0;

				}
				
				else 
				{
					float currentFingersDistance = Vector2.Distance (Input.touches [0].position, Input.touches [1].position);
					// Scale follows the ratio of finger distances. For example, 100 to 150 pixels
					// with initial scale 1 gives 1.5, applied only if inside minScaleValue to
					// maxScaleValue.
					float scaleFactor = currentFingersDistance / initialFingersDistance;

					if (isTouched && itemCollider.enabled) 
					{
						if (initialScale.x * scaleFactor >= minScaleValue
						    && initialScale.x * scaleFactor <= maxScaleValue) {
							transform.localScale = initialScale * scaleFactor;
						}
						// Angle in degrees of the line from the first finger to the second.
						float angle = (float)Math.Atan2 (Input.touches [1].position.y - Input.touches [0].position.y, Input.touches [1].position.x - Input.touches [0].position.x) * Mathf.Rad2Deg;

						// The first update only records the angle. Later ones move the item to the
						// finger midpoint and turn it by the change: a start of 30 and now 50
						// gives z minus (30 minus 50), so 20 is added.
						if (currentRotation == 0)
							currentRotation = angle;
						else {
							Vector3 point = UICamera.currentCamera.ScreenToWorldPoint (new Vector3 ((Input.touches [0].position.x + Input.touches [1].position.x) / 2, (Input.touches [0].position.y + Input.touches [1].position.y) / 2, 0));
							transform.SetPositionAndRotation (point, Quaternion.Euler (initialRotation.eulerAngles.x, initialRotation.eulerAngles.y, initialRotation.eulerAngles.z - (currentRotation - angle)));

						}
					}
				}
			}
		}
	}

	public void translate() {
		bool bInTarget = false;

		// Desktop uses mouse button 0. Handheld loops over every touch, but each branch reads the
		// first touch's position.
		if (SystemInfo.deviceType == DeviceType.Desktop) 
		{
			if (Input.GetMouseButtonDown (0) && !bInTarget) 
			{
				Debug.Log ("check parent: "+gameObject.transform.parent);
				bInTarget = true;
				var pos = (Vector2)Input.mousePosition;
				var point = UICamera.currentCamera.ScreenToWorldPoint (new Vector3 (pos.x, pos.y, 0));
				// SetAsLastSibling moves the item to the end of its parent's children.
				gameObject.transform.SetAsLastSibling ();

				if (itemCollider != null) 
				{
					// A press counts as a grab only inside itemCollider's bounds, and the grab is
					// announced as StartDragAction with the object name.
					if (itemCollider.bounds.Contains (point)) 
					{
						if (goDragDropManager) 
						{
							goDragDropManager.SendMessage ("StartDragAction", gameObject.name, SendMessageOptions.DontRequireReceiver);
						}

						isTouched = true;
					} else 
					{
						isTouched = false;
					}
				}
				else
				{
					isTouched = false;
				}

			} else if (Input.GetMouseButtonUp (0) && isTouched) 
			{
				// Releasing the mouse after a grab runs onDrop.
				onDrop ();
			}

			else if (isTouched && itemCollider.enabled && gameObject.transform.parent.Equals("GeneratedItems")) 
			{
				var point = UICamera.mainCamera.ScreenToWorldPoint (new Vector3 (Input.touches [0].position.x, Input.touches [0].position.y, 0));
				transform.position = point;

			}
		} 
		else if (SystemInfo.deviceType == DeviceType.Handheld) 
		{
			foreach (Touch touch in Input.touches) 
			{
			
				if (touch.phase == TouchPhase.Began) 
				{
					var pos = Input.touches [0].position;
					var point = UICamera.currentCamera.ScreenToWorldPoint (new Vector3 (pos.x, pos.y, 0));
					if (itemCollider != null) 
					{
						if (itemCollider.bounds.Contains (point)) 
						{
							if (goDragDropManager) 
							{
								goDragDropManager.SendMessage ("StartDragAction", gameObject.name, SendMessageOptions.DontRequireReceiver);
							}

							isTouched = true;
						} else 
						{
							isTouched = false;
						}
					}
					else
					{
						isTouched = false;
					}
				} 
				else if (touch.phase == TouchPhase.Ended) 
				{
					// Lifting a finger drops the item only if it was grabbed and its parent is not
					// the shelf grid.
					if (isTouched && !gameObject.transform.parent.name.Contains("Grid Shelf 1")) 
					{
						onDrop ();
					}
						
				}

				else if (isTouched && itemCollider.enabled && !gameObject.transform.parent.name.Contains("Grid Shelf 1")) 
				{
					// While grabbed and off the shelf, the item follows the first touch every
					// frame.
					var point = UICamera.currentCamera.ScreenToWorldPoint (new Vector3 (Input.touches [0].position.x, Input.touches [0].position.y, 0));
					transform.position = point;

				}
			}
		}
	}

	public void onDrop()
	{
		bool bInTarget = false;

		if (muffinManager)
		{
			// Colliders are switched back on before the muffin test, which uses only the item's
			// position.
			boxCollider.enabled = true;
			binObject.GetComponent<BoxCollider>().enabled = true;

			bInTarget = muffinManager.IsPointInCollider(transform.position);

			Debug.Log ("bInTarget: "+bInTarget);
		}

		if (binObject != null) 
		{
			Bounds bounds = binObject.GetComponent<BoxCollider> ().bounds;

			// If the item's collider centre lies inside the bin's collider, the item is destroyed
			// and the bin's alpha tween plays in reverse.
			if(bounds.Contains(boxCollider.bounds.center)){
				NGUITools.Destroy(gameObject);
				binObject.GetComponent<TweenAlpha>().PlayReverse();
			}
		}

		// Without muffinManager, bInTarget stays false, so the item always returns through
		// BringToPos.
		if(!bInTarget)
		{
			bringToPos.BringToStartPos(-1f);
		}
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		bool bInTarget = false;

		goDragDropManager.SendMessage("DragAndDropAction", true, SendMessageOptions.DontRequireReceiver);

		if (surface != null)
		{
			if(muffinManager)
			{
				boxCollider.enabled = true;
				binObject.GetComponent<BoxCollider>().enabled = true;
			}
			CupcakeDragDropSurface cDDSurface = surface.GetComponent<CupcakeDragDropSurface>();

			// If the release surface lacks CupcakeDragDropSurface, the muffin manager's own
			// component is used, so any surface qualifies when the manager carries one.
			if (muffinManager && cDDSurface == null) 
			{
				cDDSurface = muffinManager.GetComponent<CupcakeDragDropSurface>();
			}

			if(cDDSurface != null)
			{
				Debug.Log ("----------- OnDragDropRelease surface name "+surface.name);

				// With a muffin manager, being on target depends on position, not the surface.
				// Otherwise the prefab or reparent handoff runs and returns, skipping the base
				// release.
				if(muffinManager)
				{
					bInTarget = muffinManager.IsPointInCollider(transform.position);
				}
				else 
				{
					if (prefab == null)
					{
						if (bChangeParent)
						{
							gameObject.transform.parent = surface.transform;
							NGUITools.MarkParentAsChanged(gameObject);
						}
					
						goDragDropManager.SendMessage ("OnDropItem", gameObject);
			
					}
					else
					{
						goDragDropManager.SendMessage ("OnDropItem", prefab);
						NGUITools.Destroy(gameObject);
					}

					return;
				}

				// Items not on the shelf grid are moved under the Drag and Drop Root found by its
				// path.
				if (!gameObject.transform.parent.name.Equals ("Grid Shelf 1")) 
				{
					GameObject goDragDropRoot = GameObject.Find ("UI Root/Camera/Drag and Drop Root");
					gameObject.transform.parent = goDragDropRoot.transform;
				}
			}

			// An item off target goes back. A null surface skips this and reaches the base
			// directly.
			if(!bInTarget)
			{
				bringToPos.BringToStartPos(-1f);
			}
		}

		base.OnDragDropRelease(surface);
	}

	/// <summary>
	/// When a return move ends, items outside a muffin scene are destroyed; with muffinManager set,
	/// they stay.
	/// </summary>
	public void BringToPosEnd (string sTag)
	{
		if (!muffinManager) {
			NGUITools.Destroy (gameObject);
		}
	}

}
