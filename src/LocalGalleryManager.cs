/*
 * Builds the local gallery screen from images stored under persistentDataPath, with full images in
 * localGallery and thumbnails in localGalleryThumbs. Start fills a vertical grid of thumbnails and
 * a horizontal grid of full images, caches their scroll views and panels, and shows a banner
 * unless the premium or no-ads preference is set. Share, wallpaper, save and delete each act on
 * the first horizontal item that its panel reports as visible, and map that item's grid index back
 * to a file path. Deleting removes both files and reloads the scene, so the grids are rebuilt from
 * disk.
 */
using UnityEngine;
using System.IO;

public class LocalGalleryManager : MonoBehaviour {

	public GameObject verticalGridView;
	private UIPanel panelVerticalGrid;

	public GameObject horizontalGridView;

	private UIPanel panelHorizontalGrid;

	public GameObject templateItemVertical;
	public GameObject templateItemHorizontal;

	public GameObject buttonShare;
	public GameObject buttonSetAsWallpaper;
	public GameObject buttonSaveAsPhoto;
	public GameObject buttonDelete;

	public GameObject deleteDialog;

	bool longPressDetected, newTouch; 
	float touchTime;


	public GameObject backAndroid;

	public GameObject LabelEmptyGallery;


	UIScrollView verticalScroll;
	UIScrollView horizontalScroll;

	/// <summary>
	/// Full-image and thumbnail paths, each sorted ascending; the grids show them in reverse order,
	/// so grid index 0 holds the last path.
	/// </summary>
	private string[] savedFiles;
	private string[] savedFilesThumbs;

	RaycastHit hit;

	private AndroidJavaClass unityPlayer;
	private AndroidJavaObject activity;
	private AndroidJavaClass overridenClass;
	private AndroidJavaObject context; 

	private CCAdsManager adsManager;

	string toastString; 

	// Use this for initialization
	void Start () {

		Input.simulateMouseWithTouches = true;

		backAndroid.GetComponent<BackAndroid> ().bMessageToManager = false;
		initGalleryList ();

		verticalScroll = verticalGridView.GetComponentInParent<UIScrollView> ();
		horizontalScroll = horizontalGridView.GetComponentInParent<UIScrollView> ();

		panelVerticalGrid = verticalGridView.GetComponentInParent<UIPanel> ();
		panelHorizontalGrid = horizontalGridView.GetComponentInParent<UIPanel> ();

		//Show Banner
		bool bPremiumDisabledAds = Preferences.GetBool (GameManager.PremiumKey);
		bool bNoAds = Preferences.GetBool (GameManager.NoAdsKey);

		if (!bPremiumDisabledAds && !bNoAds) 
		{
			// The ads manager is looked up only when a banner is shown here, so OnDestroy hides a
			// banner only if one was requested.
			adsManager = GameObject.FindGameObjectWithTag ("cc_ads_manager").GetComponent<CCAdsManager> ();
			adsManager.ShowBannerAd (this.gameObject);
		}
		//End of show banner
	}

	public static Texture2D LoadPNG(string filePath) { 
		
		Texture2D tex = null;
		
		if (File.Exists(filePath)) {
			byte[] fileData = File.ReadAllBytes(filePath);
			tex = new Texture2D(2, 2);
			tex.LoadImage(fileData);
		} 
		return tex; 
	}

	// Update is called once per frame
	void Update () {

		// While the delete dialog is open, the vertical grid object is marked static on every
		// frame.
		if (deleteDialog.activeSelf) {
			verticalGridView.isStatic = true;
		}
	}

	void OnDestroy()
	{
		if(adsManager != null)
		{
			adsManager.HideBanner ();
			Debug.Log("AdViewTest was destroyed!");
		}
	}

	public void SharePhoto()
	{
		if (SystemInfo.deviceType == DeviceType.Handheld) 
		{
			foreach (Transform tr in horizontalGridView.transform) {
				
				if (panelHorizontalGrid.IsVisible (tr.position)) {
					int index = horizontalGridView.GetComponent<UIGrid> ().GetIndex (tr);
					// Grid children were added from the last path to the first, so grid index k
					// maps to savedFiles[childCount - k - 1]; with three items, index 0 maps to
					// savedFiles[2].
					string photoPath = savedFiles [horizontalGridView.transform.childCount - index - 1];
					
					GameManager.ShareImage (photoPath, "Share photo", "Share photo", "Share photo");
					break;
				}
				
			}
		}
	}

	public void SetAsWallpaper()
	{
		if(SystemInfo.deviceType == DeviceType.Handheld)
		{
			foreach(Transform tr in horizontalGridView.transform) 
			{
				
				if(panelHorizontalGrid.IsVisible(tr.position))
				{
					int index = horizontalGridView.GetComponent<UIGrid>().GetIndex(tr); 
					string photoPath = savedFiles[horizontalGridView.transform.childCount - index-1]; 
					
					
					unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					// setWallpaper is called by name on the current Unity activity, and the C#
					// side passes only the file path.
					activity.Call("setWallpaper", photoPath);
					
					break;
				}
				
			}
		}
	}

	/// <summary>
	/// Only opens the confirmation dialog; the deletion itself runs in deleteDialogMessage.
	/// </summary>
	public void DeleteItem()
	{
		if(SystemInfo.deviceType == DeviceType.Handheld)
		{
			deleteDialog.SetActive(true);
		}
	}

	public void deleteDialogMessage()
	{
		foreach(Transform tr in horizontalGridView.transform) 
		{
			
			if(panelHorizontalGrid.IsVisible(tr.position))
			{
				int index = horizontalGridView.GetComponent<UIGrid>().GetIndex(tr); 
				string photoPath = savedFiles[horizontalGridView.transform.childCount - index-1]; 
				// The thumbnail path uses the vertical grid's child count with the same horizontal
				// index, so it relies on both grids holding one item per file in the same order.
				string photoPathThumb = savedFilesThumbs[verticalGridView.transform.childCount - index-1]; 

				deleteFile(photoPath,photoPathThumb);
				// Reloading the current scene rebuilds both grids from the files left on disk.
				Application.LoadLevel(Application.loadedLevel);

				break;
			}
			
		}
	}

	public void closeDialogMessage()
	{
		deleteDialog.SetActive(false);
	}

	public void SaveAsPhoto()
	{

		if (SystemInfo.deviceType == DeviceType.Handheld) 
		{
			foreach (Transform tr in horizontalGridView.transform) {
				
				if (panelHorizontalGrid.IsVisible (tr.position)) {

					showToastOnUiThread("Saved in the phone gallery."); 
					
					int index = horizontalGridView.GetComponent<UIGrid> ().GetIndex (tr);
					string photoPath = savedFiles [horizontalGridView.transform.childCount - index - 1];
					
					Texture2D tex = LocalGalleryManager.LoadPNG (photoPath);

					// The name is screen_ followed by the local time in
					// year-month-day_hour-minute-second form, and it is passed to the media store
					// as the image title.
					string imageName = string.Format("screen_{0}.jpg", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
					Debug.Log("check file name: " + imageName + " " + tex.width);
					string imageUrl = GameManager.SaveImageToGallery(tex,imageName,"test CupCakeImage");
                    
					break;
				}
			}
		}

	}

	/// <summary>
	/// Handles the back action. An open delete dialog is closed first and vertical scrolling is
	/// enabled again. Otherwise, if the vertical grid is hidden, the preview is closed and the back
	/// handler flag set by ListItemClick is cleared. When neither case applies, nothing happens.
	/// </summary>
	public void PrevPhase(string sTag)
	{
		Debug.Log ("prevphase" + sTag);
		if (deleteDialog.activeSelf) {
			deleteDialog.SetActive (false);
			verticalScroll.enabled = true;
		} else if (!verticalGridView.activeSelf) {

			closeItemPreview ();
			backAndroid.GetComponent<BackAndroid> ().bMessageToManager = false;
		}
	}

	public void initGalleryList()
	{
		string folderPath = Application.persistentDataPath + "/localGallery/";
		string folderPathThumbs = Application.persistentDataPath + "/localGalleryThumbs/";

		// A missing folder leaves its array null and shows the empty label; the check on
		// savedFiles at the end decides the label's final state.
		if (Directory.Exists (folderPath)) {
						savedFiles = Directory.GetFiles (folderPath);
						System.Array.Sort (savedFiles);
		} else {
						LabelEmptyGallery.SetActive(true);
				}
		
		if (Directory.Exists (folderPathThumbs)) {
						savedFilesThumbs = Directory.GetFiles (folderPathThumbs);
						System.Array.Sort (savedFilesThumbs);
		} else {
			LabelEmptyGallery.SetActive(true);
				}

		if (savedFilesThumbs != null) 
		{
			// Walking from the last path down names the items Item0, Item1 and so on; with three
			// files, i = 2 becomes Item0. ListItemClick parses this number to find the matching
			// horizontal item.
			for (int i = savedFilesThumbs.Length - 1; i >= 0; i--) 
			{
				//ITEM VERTICAL LIST
				GameObject verticalItem = NGUITools.AddChild (verticalGridView, templateItemVertical);
				verticalItem.transform.Find ("Sprite").gameObject.SetActive (false);
				verticalItem.name = "Item" + (savedFiles.Length - i - 1);
				verticalItem.SetActive (true);

				// Depth int.MaxValue draws the texture above the template's widgets. Its size is
				// then forced to the grid cell, 10 units shorter in the vertical grid.
				UITexture tempTextureVertical = NGUITools.AddWidget<UITexture> (verticalItem, int.MaxValue);

				tempTextureVertical.material = new Material (Shader.Find ("Unlit/Transparent Colored"));
				tempTextureVertical.material.mainTexture = LocalGalleryManager.LoadPNG (savedFilesThumbs [i]);
				tempTextureVertical.MakePixelPerfect ();
				tempTextureVertical.width = (int)verticalGridView.GetComponent<UIGrid> ().cellWidth;
				tempTextureVertical.height = (int)verticalGridView.GetComponent<UIGrid> ().cellHeight - 10;

				verticalGridView.GetComponent<UIGrid> ().Reposition ();
			}


			for (int i = savedFiles.Length - 1; i >= 0; i--) {
					//ITEM HORIZONTAL LIST
					GameObject horizontalItem = NGUITools.AddChild (horizontalGridView, templateItemHorizontal);
					horizontalItem.transform.Find ("Sprite").gameObject.SetActive (false);
					horizontalItem.name = "Item" + (savedFiles.Length - i - 1);
					horizontalItem.SetActive (true);

					UITexture tempTextureHorizontal = NGUITools.AddWidget<UITexture> (horizontalItem, int.MaxValue);

					tempTextureHorizontal.material = new Material (Shader.Find ("Unlit/Transparent Colored"));
					tempTextureHorizontal.material.mainTexture = LocalGalleryManager.LoadPNG (savedFiles [i]);
					tempTextureHorizontal.MakePixelPerfect ();
					tempTextureHorizontal.width = (int)horizontalGridView.GetComponent<UIGrid> ().cellWidth;
					tempTextureHorizontal.height = (int)horizontalGridView.GetComponent<UIGrid> ().cellHeight;

					horizontalGridView.GetComponent<UIGrid> ().Reposition ();
				}
		
		} else {
						LabelEmptyGallery.SetActive(true);
				}

		// The empty label ends up hidden only when at least one full image exists, whatever the
		// thumbnail folder held.
		if (savedFiles != null && savedFiles.Length != 0) 
		{
			LabelEmptyGallery.SetActive(false);
		}
		else
		{
			LabelEmptyGallery.SetActive (true);
		}

	}

	public void closeItemPreview()
	{
		horizontalGridView.SetActive (false);
		verticalGridView.SetActive (true);
		buttonShare.SetActive (false);
		buttonSaveAsPhoto.SetActive (false);
		buttonSetAsWallpaper.SetActive (false);
		buttonDelete.SetActive (false);
	}
	
	/// <summary>
	/// Deletes both files; File.Delete does nothing for a path that does not exist.
	/// </summary>
	public void deleteFile(string path,string pathThumb)
	{
		File.Delete (path);
		File.Delete (pathThumb);
	}

	/// <summary>
	/// On Android only, this fetches a fresh activity and application context, stores the text in
	/// toastString and posts showToast to the UI thread, because the runnable takes no arguments.
	/// </summary>
	public void showToastOnUiThread(string toastString)
	{
		this.toastString = toastString; 
		
		if(Application.platform == RuntimePlatform.Android) 
		{
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			context = activity.Call<AndroidJavaObject>("getApplicationContext");
			activity.Call("runOnUiThread", new AndroidJavaRunnable(showToast)); 
		}
	} 
	
	/// <summary>
	/// Builds a short-length Toast from the context and text stored by showToastOnUiThread and
	/// shows it, so it must run after that method has set them.
	/// </summary>
	void showToast() 
	{ 
			AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast"); 
			AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString); 
			AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", context, javaString, toastClass.GetStatic<int>("LENGTH_SHORT")); 
			toast.Call("show"); 
	} 

}
