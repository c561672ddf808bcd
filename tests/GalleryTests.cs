/*
 * Exercises screenshot capture on the final stage and the local gallery scene on a handheld
 * device. The constructor registers a sceneLoaded handler, so each load of scene_8_LocalGallery
 * rebuilds the gallery objects into g. The final-stage tests build theirs directly instead.
 * Results are read back from the persistent folders localGallery and localGalleryThumbs. What went
 * to the phone is read from AndroidDevice's recorded calls and its Gallery map.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GalleryTests : EngineTest
{
	GalleryScene g;

	public GalleryTests ()
	{
		StandIn.DeviceType = DeviceType.Handheld;
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "scene_8_LocalGallery") g = GalleryScene.Gallery (); };
	}

	string Dir (string d) { return Path.Combine (persistent, d); }
	/// <summary>
	/// Paths are sorted by name, so with time-stamped names the older photo comes first.
	/// </summary>
	string[] Files (string d) { return Directory.GetFiles (Dir (d)).OrderBy (f => f).ToArray (); }
	static Texture2D Decode (byte[] b) { var t = new Texture2D (2, 2); t.LoadImage (b); return t; }
	/// <summary>
	/// Takes the last intent extra put under android.intent.extra.STREAM and turns its URI into a
	/// local file path; it throws if no share has happened.
	/// </summary>
	static string Stream () { return new Uri (AndroidDevice.Calls.Last (c => c.Method == "putExtra" && c.Args[0].Equals ("android.intent.extra.STREAM")).Args[1].ToString ()).LocalPath; }

	void Tap (string button)
	{
		// A tap is a single began touch at the button's screen point, followed by one second of
		// run time.
		Vector3 p = UICamera.mainCamera.WorldToScreenPoint (g.stage.transform.Find (button).position);
		StandIn.Touches = new[] { new Touch { position = p, phase = TouchPhase.Began } };
		StandIn.Run (1f);
	}

	void OpenGallery ()
	{
		SceneManager.LoadScene ("scene_8_LocalGallery");
		StandIn.Run (0.1f);
	}

	void Open (int item) { UICamera.Click (g.vertical.transform.Find ("Item" + item).gameObject); }

	// Photo i (1 older, 2 newer) is 20*i pixels wide, its thumbnail too.
	void Photos ()
	{
		for (int i = 1; i <= 2; i++)
			foreach (string d in new[] { "localGallery", "localGalleryThumbs" })
				File.WriteAllBytes (Path.Combine (Directory.CreateDirectory (Dir (d)).FullName, "screen_2024-01-01_10-00-0" + i + ".png"), new Texture2D (20 * i, 10).EncodeToPNG ());
		OpenGallery ();
	}

	[Fact]
	public void TwoScreenshotsAreSavedListedAndOneIsOpenedAndDeleted ()
	{
		g = GalleryScene.FinalStage ();
		StandIn.Step ();
		Tap ("BtnSaveToGallery");
		// The clock second must change between the two saves, or the two files would not be listed
		// as two photos.
		string second = DateTime.Now.ToString ("HHmmss");
		while (DateTime.Now.ToString ("HHmmss") == second)
			Thread.Sleep (20);
		Tap ("BtnSaveToGallery");
		string[] photos = Files ("localGallery"), thumbs = Files ("localGalleryThumbs");
		Assert.Equal (2, photos.Length);
		Assert.Equal (photos.Select (Path.GetFileName), thumbs.Select (Path.GetFileName));
		Texture2D photo = GameManager.LoadPNG (photos[0]), thumb = GameManager.LoadPNG (thumbs[0]);
		// The photo has the render texture's 80×60 size, and the thumbnail is half of it.
		Assert.Equal (new[] { 80, 60, 40, 30 }, new[] { photo.width, photo.height, thumb.width, thumb.height });
		Assert.True (g.shot.transform.GetChild (0).gameObject.activeSelf && g.banner.activeSelf && !g.dialog.activeSelf);
		Assert.Equal (2, g.shot.GetComponentsInChildren<UITexture> ().Length);

		OpenGallery ();
		Assert.False (g.label.activeSelf);
		Assert.Equal (2, g.vertical.transform.childCount);
		// The lists run newest first, so Item1 is the older shot. Deleting it removes photos[0]
		// and its thumbnail and leaves one list item.
		Open (1);
		Assert.True (g.horizontal.activeSelf && g.delete.activeSelf && !g.vertical.activeSelf);
		Assert.True (g.horizontal.GetComponentInParent<UIPanel> ().IsVisible (g.horizontal.transform.Find ("Item1").position));
		UICamera.Click (g.delete);
		UICamera.Click (g.yes);
		StandIn.Run (0.1f);
		Assert.Equal (new[] { photos[1] }, Files ("localGallery"));
		Assert.Equal (new[] { thumbs[1] }, Files ("localGalleryThumbs"));
		Assert.Single (g.vertical.GetComponentsInChildren<ListItemClick> ());
		Assert.Equal (new[] { "Cannot load game data!" }, StandIn.Errors);
	}

	[Fact]
	public void TheOtherButtonsSaveToThePhoneShareAndShareToThePublicGallery ()
	{
		g = GalleryScene.FinalStage ();
		StandIn.Step ();
		Tap ("BtnSaveJPG");
		// Saving as JPG goes only to the phone's gallery and creates no localGallery folder.
		Assert.Equal (80, Decode (AndroidDevice.Gallery.Values.Single ()).width);
		Assert.False (Directory.Exists (Dir ("localGallery")));
		Tap ("BtnShare");
		Assert.Equal (60, GameManager.LoadPNG (Stream ()).height);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "startActivity");
		Tap ("BtnShareToPublicGallery");
		FBShareButton fb = g.fbDialog.GetComponentInChildren<FBShareButton> ();
		// The FB paths are relative to the persistent folder; the full image is 80 wide and the
		// thumbnail 35.
		Assert.Equal (new[] { 80, 35 }, new[] { fb.filePath, fb.thumbPath }.Select (f => GameManager.LoadPNG (persistent + f).width));
		Assert.Equal (80, g.fbDialog.transform.Find ("ShareImage").GetComponentInChildren<UITexture> ().mainTexture.width);
		// Each of the three buttons sends one analytics call, in the order they were tapped.
		Assert.Equal (new[] { "BtnSaveJPG", "BtnShare", "BtnShareToPublicGallery" },
			AndroidDevice.Calls.Where (c => c.Method == "finalSceneSendAnalytics").Select (c => c.Args[0]));
		Assert.Equal (new[] { "Cannot load game data!" }, StandIn.Errors);
	}

	[Fact]
	public void ShareWallpaperAndSaveTakeThePhotoInViewNewestFirst ()
	{
		Photos ();
		// Item0 of the horizontal list shows the newer photo, 40 wide.
		Assert.Equal (40, g.horizontal.transform.Find ("Item0").GetComponentInChildren<UITexture> (true).mainTexture.width);
		Open (0);
		UICamera.Click (g.share);
		UICamera.Click (g.wallpaper);
		UICamera.Click (g.save);
		// The second name in sorted order is the newest photo, which Open (0) shows, so share,
		// wallpaper and save must all use it.
		string newest = Files ("localGallery")[1];
		Assert.Equal (newest, Stream ());
		Assert.Equal (newest, AndroidDevice.Calls.Single (c => c.Method == "setWallpaper").Args[0]);
		Assert.Equal (40, Decode (AndroidDevice.Gallery.Values.Single ()).width);
	}

	[Fact]
	public void AnEmptyGalleryShowsItsLabel ()
	{
		OpenGallery ();
		Assert.True (g.label.activeSelf);
		Assert.Equal (0, g.vertical.transform.childCount + g.horizontal.transform.childCount);
	}

	[Fact]
	public void NoAndBackCloseTheDeleteDialogThenBackClosesThePhoto ()
	{
		Photos ();
		Open (0);
		UICamera.Click (g.delete);
		UICamera.Click (g.no);
		Assert.False (g.deleteDialog.activeSelf);
		UICamera.Click (g.delete);
		// The first back only closes the delete dialog. The second leaves the photo for the
		// vertical list and hides the actions, and no file is deleted.
		UICamera.Click (g.back);
		Assert.True (!g.deleteDialog.activeSelf && g.horizontal.activeSelf);
		UICamera.Click (g.back);
		Assert.True (g.vertical.activeSelf && !g.horizontal.activeSelf && !g.share.activeSelf && !g.delete.activeSelf);
		Assert.False (g.back.GetComponent<BackAndroid> ().bMessageToManager);
		Assert.Equal (2, Files ("localGallery").Length);
	}

	[Fact]
	public void LoadPNGOfAMissingFileIsNull ()
	{
		Assert.Null (GameManager.LoadPNG (Dir ("none.png")));
		Assert.Null (LocalGalleryManager.LoadPNG (Dir ("none.png")));
	}
}
