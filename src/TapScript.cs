/*
 * Selects a decoration item when it is double-tapped and clears the selection when a press lands
 * elsewhere. Each frame, a new left click on desktop or a single new touch on handheld is cast as
 * a ray from UICamera.mainCamera. Every collider on that ray is compared with this item's collider
 * and its ButtonResize child's collider. Two hits on the item within 0.3 s move the selection
 * here: the decoration that decoratingManager reports as active loses its Frame, ButtonResize and
 * drag script, this item gains them, and the bin fades in.
 */
using UnityEngine;

public class TapScript : MonoBehaviour {

	public GameObject Frame;
	public GameObject ResizeIcon;
	public DecoratingDragDropItem DragDropScript;
	/// <summary>
	/// Collider of this item; a ray hit on it counts as a tap on the item.
	/// </summary>
	private BoxCollider itemBoxCollider;

	public DecoratingManager decoratingManager;
	public GameObject binObject;
	/// <summary>
	/// Decoration that decoratingManager reports as active; it is refreshed only when the ray hits
	/// some collider, so a press on empty space compares against the last value read.
	/// </summary>
	private GameObject activeObject;

	BoxCollider activeObjectBoxCollider;
	/// <summary>
	/// Collider of the ButtonResize child; presses on it count as presses on the item, so they do
	/// not clear the selection.
	/// </summary>
	private BoxCollider resizeBoxCollider;

	private float _doubleTapTimeD; // holds the game time when the last tap on the item occurred.
	// Use this for initialization
	void Start () {
		itemBoxCollider = gameObject.GetComponent<BoxCollider>();
		// Transform.Find returns null when no child is named ButtonResize, so the item needs that
		// child or this line throws.
		resizeBoxCollider = gameObject.transform.Find("ButtonResize").gameObject.GetComponent<BoxCollider>();
		uncheckItem();
	}

	public void uncheckItem()
	{
	}
	void Update () {
		bool DoubleTapStopDragging = false;
		
		// Only the Desktop and Handheld device types read input; any other type ignores presses.
		if (SystemInfo.deviceType == DeviceType.Desktop) {
			if (Input.GetMouseButtonDown (0)) {
				Ray ray = UICamera.mainCamera.ScreenPointToRay (Input.mousePosition);

				RaycastHit hit;
				bool clicked = false;
				
				if (Physics.Raycast (ray, out hit)) {
					RaycastHit[] hits;
					// RaycastAll collects every collider on the ray, not just the nearest, so the
					// item and its resize button register even when other colliders lie in front
					// of them.
					hits = Physics.RaycastAll (ray);
					
					activeObject = decoratingManager.getActiveDecorationgObject ();
					
					clicked = false;
					
					for (int i = hits.Length - 1; i >= 0; i--) {
						RaycastHit hitItem = hits [i];
						
						Debug.Log ("TAP! " + hitItem.collider.gameObject.name);
						
						if (hitItem.collider == itemBoxCollider) {
							// Example: a last hit at 10.00 s and this one at 10.25 s give 10.25 <
							// 10.30, a double tap; a hit at 10.40 s does not. The time is stored
							// either way, so a third quick hit also counts.
							if (Time.time < _doubleTapTimeD + .300f) {
								DoubleTapStopDragging = true;
							}
							_doubleTapTimeD = Time.time;
							clicked = true;
						}
						
						Debug.Log("check resize: "+(resizeBoxCollider != null));
						
						if (resizeBoxCollider != null && hitItem.collider == resizeBoxCollider) {
							clicked = true;
						}
					}
				}
				
				if (DoubleTapStopDragging) {
					Debug.Log ("DoubleTapD");
					
					activeObject = decoratingManager.getActiveDecorationgObject ();
					
					if (activeObject != null) {
						if (activeObject == gameObject) {
							uncheckItem ();
						} else {
							// The previous selection is frozen: its drag script is turned off, it
							// is marked static and not interactable, and its Frame and
							// ButtonResize children are hidden before this item takes them.
							activeObject.GetComponent<DecoratingDragDropItem> ().enabled = false;
							activeObject.isStatic = true;
							activeObject.GetComponent<DecoratingDragDropItem> ().interactable = false;
							
							GameObject activeObjectFrame = activeObject.transform.Find ("Frame").gameObject;
							GameObject activeObjectResize = activeObject.transform.Find ("ButtonResize").gameObject;
							
							activeObjectFrame.SetActive (false);
							activeObjectResize.SetActive (false);
							
							// Turning the object off and on in one frame runs OnDisable and then
							// OnEnable on its components.
							gameObject.SetActive (false);
							gameObject.SetActive (true);
							
							Frame.SetActive (true);
							ResizeIcon.SetActive (true);
							
							DragDropScript.enabled = true;
							gameObject.GetComponent<DecoratingDragDropItem> ().interactable = true;
							gameObject.isStatic = false;
							
							if (binObject != null) {
								binObject.GetComponent<TweenAlpha> ().PlayForward ();
							}
						}
					} else {
						gameObject.SetActive (false);
						gameObject.SetActive (true);
						
						Frame.SetActive (true);
						ResizeIcon.SetActive (true);
						
						DragDropScript.enabled = true;
						gameObject.GetComponent<DecoratingDragDropItem> ().enabled = true;
						gameObject.GetComponent<DecoratingDragDropItem> ().interactable = true;
						
						if (binObject != null) {
							binObject.GetComponent<TweenAlpha> ().PlayForward ();
						}
					}
				}
				
				Debug.Log ("check click: " + (activeObject != null) + " " + clicked);
				
				// A click that hit neither this item nor its resize button while this item is
				// active hides the bin and clears every selection.
				if (activeObject == gameObject && !clicked) {
					Debug.Log ("item not clicked");
					
					binObject.SetActive (false);
					
					decoratingManager.UncheckAllItems ();
				}
			}
		} else if (SystemInfo.deviceType == DeviceType.Handheld) {
			// Acts only on exactly one touch in its Began phase, so multi-touch and held touches
			// are skipped.
			if (Input.touchCount > 0 && Input.touchCount < 2 &&
			    Input.GetTouch (0).phase == TouchPhase.Began) {
				bool wasClicked = false;
				bool touchOnResizeIcon = false;
				
				// Construct a ray from the current touch coordinates
				Ray ray = UICamera.mainCamera.ScreenPointToRay (Input.GetTouch (0).position);
				RaycastHit hit;
				
				if (Physics.Raycast (ray, out hit)) {
					RaycastHit[] hits;
					hits = Physics.RaycastAll (ray);
					
					activeObject = decoratingManager.getActiveDecorationgObject ();
					
					foreach (RaycastHit hitItem in hits) {
						Debug.Log ("TAP! " + hitItem.collider.gameObject.name + " " + gameObject.transform.parent.name);
						
						Debug.Log ("TAPresizeCollider! " + resizeBoxCollider.name);
						if (hitItem.collider == resizeBoxCollider) {
							Debug.Log ("TAPresizeCollider! " + hitItem.collider.name);
							touchOnResizeIcon = true;
						}
						
						if (hitItem.collider == itemBoxCollider) {
							
							if (Time.time < _doubleTapTimeD + .300f) {
								DoubleTapStopDragging = true;
							}
							_doubleTapTimeD = Time.time;
							wasClicked = true;
						}
					}
				}
				
				if (DoubleTapStopDragging) {
					Debug.Log ("DoubleTapD");
					
					activeObject = decoratingManager.getActiveDecorationgObject ();
					
					if (activeObject != null) {
						if (activeObject == gameObject) {
							uncheckItem ();
						} else {
							// On handheld, this item is selected first and the previous one then
							// loses its drag script, Frame and ButtonResize; it is not marked
							// static or non-interactable here.
							gameObject.SetActive (false);
							gameObject.SetActive (true);
							
							Frame.SetActive (true);
							ResizeIcon.SetActive (true);
							
							DragDropScript.enabled = true;
							gameObject.GetComponent<DecoratingDragDropItem> ().enabled = true;
							
							if (binObject != null) {
								binObject.GetComponent<TweenAlpha> ().PlayForward ();
							}
							
							activeObject.GetComponent<DecoratingDragDropItem> ().enabled = false;
							
							GameObject activeObjectFrame = activeObject.transform.Find ("Frame").gameObject;
							GameObject activeObjectResize = activeObject.transform.Find ("ButtonResize").gameObject;
							
							activeObjectFrame.SetActive (false);
							activeObjectResize.SetActive (false);
						}
					} else {
						gameObject.SetActive (false);
						gameObject.SetActive (true);
						
						Frame.SetActive (true);
						ResizeIcon.SetActive (true);
						
						DragDropScript.enabled = true;
						// With no prior selection, the item is marked static, which the desktop
						// branch does not do.
						gameObject.isStatic = true;
						
						if (binObject != null) {
							if (!binObject.GetComponent<TweenAlpha> ().enabled) {
								binObject.GetComponent<TweenAlpha> ().enabled = true;
							}
							
							binObject.GetComponent<TweenAlpha> ().PlayForward ();
						}
					}
				}
				
				Debug.Log ("check resize: " + (resizeBoxCollider != null) + " clicked" + touchOnResizeIcon);
				
				// Unlike desktop, a press on the resize icon is also excluded, and the bin fades
				// out with PlayReverse instead of being deactivated.
				if (activeObject == gameObject && !wasClicked && Input.touchCount < 2 && !touchOnResizeIcon) {
					decoratingManager.UncheckAllItems ();
					
					if (binObject != null) {
						binObject.GetComponent<TweenAlpha> ().PlayReverse ();
					}
				}
			}
		}
	}
}
