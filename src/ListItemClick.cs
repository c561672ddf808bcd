/*
 * Opens the full-size preview for a clicked gallery thumbnail and tracks long presses. The click
 * handler hides the vertical thumbnail grid, shows the horizontal grid with the share, wallpaper,
 * save and delete buttons, and scrolls it to the clicked item. It also sets the back handler's
 * flag, which LocalGalleryManager.PrevPhase clears when the preview closes. Update watches a
 * single touch and flags a press that is held stationary for over one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItemClick : MonoBehaviour {

	public GameObject button;
	public GameObject horizontalList;
	public GameObject verticalList;
	public GameObject buttonShare;
	public GameObject buttonSetAsWallpaper;
	public GameObject buttonSaveAsPhoto;
	public GameObject buttonDelete;
	public GameObject backAndroid;

	bool longPressDetected, newTouch; 
	float touchTime;

	// Use this for initialization
	void Start () {

		Input.simulateMouseWithTouches = true;
		UIEventListener.Get(button).onClick += OnButtonClicked;
	}
	
	// Update is called once per frame
	void Update () {

		
		if (Input.touchCount == 1) 
		{ Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began )
			{
				
				newTouch = true;
				touchTime = Time.time;
			}
			else if(touch.phase == TouchPhase.Stationary)
			{
				// A press that stays Stationary for more than one second after Began sets
				// longPressDetected once. Any other phase, such as Moved or Ended, clears both
				// flags.
				if(newTouch && Time.time - touchTime > 1)
				{
					Debug.Log("longpress detected");
					newTouch = false;
					longPressDetected = true;
				}
				else if(!newTouch && !longPressDetected)
				{
					newTouch = true;
					touchTime = Time.time;
					Debug.Log("touchTime=" + touchTime);
				}
			}
			else
			{
				newTouch = false;
				longPressDetected = false;
			}
		}
	}

	void OnButtonClicked(GameObject goClicked)
	{
		backAndroid.GetComponent<BackAndroid>().bMessageToManager = true;
		GameObject tempVerticalGrid = verticalList.transform.Find("Grid Shelf 1").gameObject;
		GameObject tempHorizontalGrid = horizontalList.transform.Find("Grid Shelf 1").gameObject;

		Debug.Log ("GameObjectName: " + goClicked.name + " gridVerticalSize: " + tempVerticalGrid.transform.childCount);
		Transform tr = null;
		int GameObjectIndex = -1;
		for (int i = 0; i < tempVerticalGrid.transform.childCount; ++i) 
		{
			Transform t = tempVerticalGrid.transform.GetChild(i);
			if(t.name.Equals(goClicked.name))
			{
				GameObjectIndex = i-1;
				tr = t;
				break;
			}
		}

		// Item names are "Item" followed by a number, so Substring(4) yields the index; for
		// example, "Item3" gives 3. A name without that form makes int.Parse throw.
		int iIndex = int.Parse(goClicked.name.Substring(4));
		Debug.Log("GameObjectIndex: " + GameObjectIndex + " " + iIndex);

		tempVerticalGrid.SetActive (false);
		tempHorizontalGrid.SetActive(true);

		buttonShare.SetActive (true);
		buttonSetAsWallpaper.SetActive (true);
		buttonSaveAsPhoto.SetActive (true);
		buttonDelete.SetActive (true);

		UIScrollView sv = horizontalList.GetComponent<UIScrollView> ();

		GameObject goHorizontalItem = tempHorizontalGrid.transform.Find ("Item"+iIndex).gameObject;

		Debug.Log ("check CHild position: " + 300 * iIndex);

		// After the scroll view is reset, each item is treated as 300 units wide, so index 3 moves
		// the content by -900 on x.
		sv.ResetPosition ();
		sv.UpdatePosition ();
		sv.MoveRelative (new Vector3 (-(300 * iIndex), 0f, 0f));
	}
}
