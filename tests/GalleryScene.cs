/*
 * Builds in code the two UI setups the gallery tests need. FinalStage makes an overview camera
 * that renders into an 80×60 RenderTexture, the TexScreenshot frame, the FB share dialog and four
 * ScreenCapture buttons under Container_Stage3. Gallery makes a LocalGalleryManager with a
 * vertical and a horizontal list, four action buttons, a delete dialog, a back button and the item
 * templates. Components are added to inactive objects and activated only after their fields are
 * set, since Unity defers Awake and OnEnable until activation.
 */
using UnityEngine;

/// <summary>The photo parts wired as their inspectors would: the final stage's screenshot buttons
/// (with the overview camera, TexScreenshot and the FB share dialog) and scene_8_LocalGallery.</summary>
public class GalleryScene
{
	public GameObject stage, shot, fbDialog, banner, dialog, label, vertical, horizontal, share, wallpaper, save, delete, deleteDialog, yes, no, back;

	public static GalleryScene FinalStage ()
	{
		SceneHost.Persistent ();
		Transform root = SceneHost.UIRoot ();
		var s = new GalleryScene ();
		Camera ov = SceneHost.Make<Camera> ("OverviewCamera", null);
		ov.tag = "OverviewCamera";
		ov.backgroundColor = new Color (1f, 0.5f, 0f);
		// The 80×60 target is the size GalleryTests expects of a saved photo, and its thumbnail is
		// half that, 40×30.
		ov.targetTexture = new RenderTexture (80, 60, 24);
		s.shot = SceneHost.Sprite ("TexScreenshot", root, "frame").gameObject;
		// Flash starts inactive; the capture test later expects this first child of TexScreenshot
		// to be active.
		SceneHost.Make ("Flash", s.shot.transform).SetActive (false);
		s.shot.AddComponent<TweenAlpha> ().enabled = false;
		s.fbDialog = SceneHost.Make ("FBShareDialog", root);
		SceneHost.Sprite ("ShareImage", s.fbDialog.transform, "frame");
		SceneHost.Button ("ButtonFBShare", s.fbDialog.transform, Vector3.zero, typeof (FBShareButton));
		s.fbDialog.SetActive (false);
		s.banner = SceneHost.Make ("BannerView", root);
		s.dialog = SceneHost.Make ("DialogBack", root);
		GameObject dialogs = SceneHost.Dialogs (root, s.dialog);
		s.stage = SceneHost.Make ("Container_Stage3", root);
		string[] names = { "BtnSaveToGallery", "BtnSaveJPG", "BtnShare", "BtnShareToPublicGallery" };
		for (int i = 0; i < 4; i++)
		{
			// x = 200 * i - 300 places the four buttons at -300, -100, 100 and 300; for example, i
			// = 2 gives 100.
			GameObject b = SceneHost.Button (names[i], s.stage.transform, new Vector3 (200 * i - 300, -500));
			b.SetActive (false);
			ScreenCapture c = b.AddComponent<ScreenCapture> ();
			c.overviewTexture = ov.targetTexture;
			c.destinationPath = "/localGallery";
			// Only BtnSaveJPG, at index 1, saves as JPG.
			c.saveAsJPG = i == 1;
			c.Container_Stage3 = s.stage;
			c.FBShareDialog = s.fbDialog;
			c.dialogsManager = dialogs;
			c.bannerItemView = s.banner;
			b.SetActive (true);
		}
		return s;
	}

	public static GalleryScene Gallery ()
	{
		SceneHost.Persistent ();
		Transform root = SceneHost.UIRoot ();
		var s = new GalleryScene ();
		GameObject go = SceneHost.Make ("LocalGalleryManager", root);
		// The manager stays inactive until the end, so its Awake and Start run with every field
		// already assigned.
		go.SetActive (false);
		LocalGalleryManager m = go.AddComponent<LocalGalleryManager> ();
		GameObject vList = List (root, UIScrollView.Movement.Vertical, 200, 3, new Vector4 (0, 0, 600, 800));
		// The horizontal grid uses cells 300 wide and a perLine of 0, which puts no limit on items
		// per line in NGUI's UIGrid.
		GameObject hList = List (root, UIScrollView.Movement.Horizontal, 300, 0, new Vector4 (0, 0, 300, 400));
		s.vertical = m.verticalGridView = vList.transform.GetChild (0).gameObject;
		s.horizontal = m.horizontalGridView = hList.transform.GetChild (0).gameObject;
		s.horizontal.SetActive (false);
		s.label = m.LabelEmptyGallery = SceneHost.Make<UILabel> ("LabelEmptyGallery", root).gameObject;
		s.back = m.backAndroid = SceneHost.Button ("BackButton", root, new Vector3 (-300, 550), typeof (BackAndroid));
		// BackAndroid on this button messages the gallery manager object and names scene_0_Menu as
		// its parent scene.
		s.back.GetComponent<BackAndroid> ().goPrevPhaseManager = go;
		s.back.GetComponent<BackAndroid> ().ParentLeveleName = "scene_0_Menu";
		s.share = m.buttonShare = Action (root, m, "SharePhoto", -240);
		s.wallpaper = m.buttonSetAsWallpaper = Action (root, m, "SetAsWallpaper", -80);
		s.save = m.buttonSaveAsPhoto = Action (root, m, "SaveAsPhoto", 80);
		s.delete = m.buttonDelete = Action (root, m, "DeleteItem", 240);
		s.deleteDialog = m.deleteDialog = SceneHost.Make ("DeleteDialog", root);
		// Action hides every button it makes, so the yes and no buttons are shown here and the
		// whole delete dialog is hidden instead.
		s.yes = Action (s.deleteDialog.transform, m, "deleteDialogMessage", -100);
		s.no = Action (s.deleteDialog.transform, m, "closeDialogMessage", 100);
		s.yes.SetActive (true);
		s.no.SetActive (true);
		s.deleteDialog.SetActive (false);
		m.templateItemHorizontal = Item (root, "ItemHorizontal");
		GameObject item = m.templateItemVertical = Item (root, "ItemVertical");
		// Only the vertical template gets a ListItemClick, wired to both lists, the four action
		// buttons and the back button.
		ListItemClick click = item.AddComponent<ListItemClick> ();
		click.button = item;
		click.horizontalList = hList;
		click.verticalList = vList;
		click.buttonShare = s.share;
		click.buttonSetAsWallpaper = s.wallpaper;
		click.buttonSaveAsPhoto = s.save;
		click.buttonDelete = s.delete;
		click.backAndroid = s.back;
		go.SetActive (true);
		return s;
	}

	/// <summary>A clipped scroll view holding "Grid Shelf 1".</summary>
	static GameObject List (Transform root, UIScrollView.Movement movement, float cell, int perLine, Vector4 clip)
	{
		// The name comes from the enum value, giving "VerticalList" or "HorizontalList".
		GameObject view = SceneHost.Make (movement + "List", root, typeof (UIPanel), typeof (UIScrollView));
		view.GetComponent<UIPanel> ().baseClipRegion = clip;
		view.GetComponent<UIScrollView> ().movement = movement;
		UIGrid grid = SceneHost.Make<UIGrid> ("Grid Shelf 1", view.transform);
		// The cells are square, so one value sets both width and height.
		grid.cellWidth = grid.cellHeight = cell;
		grid.maxPerLine = perLine;
		return view;
	}

	/// <summary>A hidden button whose click calls the manager's method.</summary>
	static GameObject Action (Transform parent, LocalGalleryManager m, string method, float x)
	{
		GameObject b = SceneHost.Button (method, parent, new Vector3 (x, -550), typeof (UIButton));
		// NGUI's EventDelegate calls the method by name, so method must name a method of
		// LocalGalleryManager.
		b.GetComponent<UIButton> ().onClick.Add (new EventDelegate (m, method));
		b.SetActive (false);
		return b;
	}

	static GameObject Item (Transform root, string name)
	{
		// A template is a hidden button carrying a "placeholder" sprite child.
		GameObject item = SceneHost.Button (name, root, Vector3.zero);
		SceneHost.Sprite ("Sprite", item.transform, "placeholder");
		item.SetActive (false);
		return item;
	}
}
