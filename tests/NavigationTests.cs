/*
 * Drives the navigation buttons and dialogs, plus the play, camera, sound and mask components, in
 * small scenes that NavigationScene builds on a desktop or a handheld. Every button is created
 * inactive and wired by the Button helper before it wakes. Results are read from the active
 * scene's name, the dialogs' active flags, PhaseManager.last, and AndroidDevice's recorded calls,
 * which show interstitial requests and analytics.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static NavigationScene;

public class NavigationTests : EngineTest
{
	static string Scene => SceneManager.GetActiveScene ().name;
	/// <summary>
	/// With no arg, any call of the method matches; with one, some argument must equal it.
	/// </summary>
	static bool Called (string method, string arg = null) => AndroidDevice.Calls.Any (c => c.Method == method && (arg == null || c.Args.Contains (arg)));
	static void Click (Component c) => UICamera.Click (c.gameObject);
	/// <summary>
	/// The key is pressed and released with a step each, so every Escape is one press.
	/// </summary>
	static void Escape () { StandIn.SetKey (KeyCode.Escape, true); StandIn.Step (); StandIn.SetKey (KeyCode.Escape, false); StandIn.Step (); }
	// True when the scene loads only after the ads side sent InterstitialEnded.
	static bool[] LoadsAfterInterstitial () { var after = new bool[1]; SceneManager.sceneLoaded += (s, m) => after[0] = Called ("UnitySendMessage", "InterstitialEnded"); return after; }

	[Fact]
	public void NextLoadsTheNextSceneSkipsCuttingWithoutAFruitOrMessagesItsManager ()
	{
		// With no fruit chosen, Next from the shop skips to scene_3_Cake; with apples it goes to
		// scene_2_Cutting.
		Load ("scene_1_Shop");
		Click (Button<ButtonNext> ("ButtonNext"));
		Assert.Equal ("scene_3_Cake", Scene);
		Load ("scene_1_Shop");
		GameManager.Instance.SetFruitsType (FruitsType.fruits_1_apples);
		Click (Button<ButtonNext> ("ButtonNext"));
		Assert.Equal ("scene_2_Cutting", Scene);
		Load ("scene_6_Decorating");
		var manager = Button<PhaseManager> ("DecoratingManager");
		// With bMessageToManager set, Next sends NextPhase with the button's tag, "Untagged", to
		// the manager and leaves the scene unchanged.
		Click (Button<ButtonNext> ("ButtonNext", b => { b.bMessageToManager = true; b.goNextPhaseManager = manager.gameObject; }));
		Assert.Equal (("Next Untagged", "scene_6_Decorating"), (manager.last, Scene));
	}

	[Fact]
	public void PrevOnAHandheldGoesBackWhenTheInterstitialEndsAndOnADesktopOnlyOutsideDecoratingAndFilling ()
	{
		foreach (var device in new[] { DeviceType.Desktop, DeviceType.Handheld })
		{
			bool handheld = device == DeviceType.Handheld;
			PhaseManager manager = null;
			// Each call reloads the scene on the current device and replaces the manager the
			// assertions read.
			ButtonPrev Prev (string scene, bool message)
			{
				Load (scene, device);
				manager = Button<PhaseManager> ("Manager");
				return Button<ButtonPrev> ("ButtonPrev", b => { b.ParentLeveleName = "scene_1_Shop"; b.bMessageToManager = message; b.goPrevPhaseManager = manager.gameObject; });
			}
			Click (Prev ("scene_5_Baking", true));
			Assert.Equal ("Prev Untagged", manager.last);
			Click (Prev ("scene_4_Filling", true));
			// From filling, only the handheld messages the manager, after requesting an
			// interstitial; on a desktop last stays null.
			Assert.Equal (handheld ? "Prev Untagged" : null, manager.last);
			Assert.Equal (handheld, Called ("showInterstitial"));
			var prev = Prev ("scene_3_Cake", false);
			GameManager.Instance.SetFruitsType (FruitsType.fruits_8_plum);
			var after = LoadsAfterInterstitial ();
			Click (prev);
			// Plum is fruit 8, which can be cut. On a handheld the load to scene_2_Cutting happens
			// only after InterstitialEnded, while the desktop click leaves scene_3_Cake active.
			Assert.Equal ((handheld ? "scene_2_Cutting" : "scene_3_Cake", handheld), (Scene, after[0]));
			GameManager.Instance.SetFruitsType (FruitsType.fruits_0_not_chosen);
		}
	}

	[Fact]
	public void NoInterstitialAndNoSceneChangeBeforeTheAdsAreInitialized ()
	{
		Load ("scene_3_Cake", DeviceType.Handheld);
		// Once CCAdsManager reports AdsInitFailed, neither ButtonPrev nor BackAndroid changes the
		// scene or asks for an interstitial.
		AndroidDevice.Send ("AdsInitFailed", "no network", "CCAdsManager");
		Click (Button<ButtonPrev> ("ButtonPrev", b => b.ParentLeveleName = "scene_1_Shop"));
		Click (Button<BackAndroid> ("ButtonYes", b => b.ParentLeveleName = "scene_1_Shop"));
		Assert.Equal (("scene_3_Cake", false), (Scene, Called ("showInterstitial")));
	}

	[Fact]
	public void BackClosesPurchaseThenFBDialogThenOpensTheExitDialogElseLoadsTheMenu ()
	{
		Load ("scene_5_Baking");
		GameObject purchase = Dialog ("PurchaseDialog", true), fb = Dialog ("FBDialog", true), exit = Dialog ("ExitDialog"), other = Dialog ("UnlockDialog", true);
		var back = Button<BackButton> ("BackButton", b => { b.purchaseDialog = purchase; b.fbDialog = fb; b.exitDialog = exit; b.dialogsManager = SceneHost.Dialogs (ui, exit, other); });
		Click (back);
		// The first back closes only the purchase dialog. The second closes FB. The third opens
		// the exit dialog and hides the other managed dialog, and with no exit dialog back loads
		// the menu.
		Assert.Equal ((false, true, false, true), (purchase.activeSelf, fb.activeSelf, exit.activeSelf, other.activeSelf));
		Click (back);
		Assert.Equal ((false, false, true), (fb.activeSelf, exit.activeSelf, other.activeSelf));
		Click (back);
		Assert.Equal ((true, false), (exit.activeSelf, other.activeSelf));
		back.exitDialog = null;
		Click (back);
		Assert.Equal ("Scene_0_Menu", Scene);
	}

	[Fact]
	public void EscapeActsOnlyOnTheBackButtonNamedBackAndroidAndNeverLoadsTheMenu ()
	{
		Load ("scene_4_Filling");
		GameObject exitA = Dialog ("ExitA"), exitB = Dialog ("ExitB"), manager = SceneHost.Dialogs (ui);
		var android = Button<BackButton> ("BackAndroid", b => { b.exitDialog = exitA; b.dialogsManager = manager; });
		Button<BackButton> ("BackButton", b => { b.exitDialog = exitB; b.dialogsManager = manager; });
		// Both buttons get the key, but only the one named BackAndroid opens its exit dialog.
		// Without an exit dialog it stays in scene_4_Filling.
		Escape ();
		Assert.Equal ((true, false), (exitA.activeSelf, exitB.activeSelf));
		android.exitDialog = null;
		Escape ();
		Assert.Equal ("scene_4_Filling", Scene);
	}

	[Fact]
	public void BackToMenuOpensTheExitDialogElseLoadsTheMenu ()
	{
		Load ("scene_7");
		GameObject exit = Dialog ("ExitDialog"), other = Dialog ("UnlockDialog", true);
		var back = Button<BackToMenu> ("BackButton", b => { b.exitDialog = exit; b.dialogsManager = SceneHost.Dialogs (ui, other); });
		Click (back);
		// BackToMenu opens the exit dialog, hides the other managed dialog and stays in the scene.
		Assert.Equal ((true, false, "scene_7"), (exit.activeSelf, other.activeSelf, Scene));
		back.exitDialog = null;
		Click (back);
		Assert.Equal ("Scene_0_Menu", Scene);
	}

	[Fact]
	public void ExitDialogNoHidesItAndYesLoadsTheMenuWithTheFinalSceneAnalyticsOnlyInTheFinalScene ()
	{
		foreach (bool final in new[] { false, true })
		{
			Load ("scene_6_Decorating");
			GameObject exit = Dialog ("ExitDialog", true);
			// The scene is reloaded on each pass, so the final-scene flag is the only difference
			// between the two runs.
			Button<BackToMenu> ("BackButton", b => b.isFinalScene = final);
			Click (Button<DialogButtonNo> ("ButtonNo", b => b.exitDialog = exit, exit.transform));
			Assert.False (exit.activeSelf);
			exit.SetActive (true);
			Click (Button<DialogButtonYes> ("ButtonYes", null, exit.transform));
			Assert.Equal (("Scene_0_Menu", final), (Scene, Called ("finalSceneSendAnalytics", "BtnBackToMenu")));
		}
	}

	[Fact]
	public void BackAndroidClosesItsDialogsFirstThenHidesDialogBackAndSendsPrevPhaseOrQuitsOrLoadsItsParent ()
	{
		Load ("scene_5_Baking");
		GameObject dialog = Dialog ("UnlockDialog", true), fb = Dialog ("FBDialog", true), dialogBack = Dialog ("DialogBack", true);
		var manager = Button<PhaseManager> ("Manager");
		var yes = Button<BackAndroid> ("ButtonYes", b => { b.dialog = dialog; b.dialogFB = fb; b.dialogBack = dialogBack; b.bMessageToManager = true; b.goPrevPhaseManager = manager.gameObject; b.ParentLeveleName = "Quit"; }, dialogBack.transform);
		Click (yes);
		// Each click closes the next open dialog in order: the unlock dialog, then FB. The third
		// hides DialogBack and sends PrevPhase.
		Assert.Equal ((false, true, true), (dialog.activeSelf, fb.activeSelf, dialogBack.activeSelf));
		Click (yes);
		Assert.Equal ((false, true, null), (fb.activeSelf, dialogBack.activeSelf, manager.last));
		Click (yes);
		Assert.Equal ((false, "Prev Untagged"), (dialogBack.activeSelf, manager.last));
		yes.bMessageToManager = false;
		dialogBack.SetActive (true);
		Click (yes);
		// Without a manager message, the parent name "Quit" quits the application.
		Assert.True (StandIn.QuitCalled);
		yes.ParentLeveleName = "scene_4_Filling";
		dialogBack.SetActive (true);
		Click (yes);
		Assert.Equal ("scene_4_Filling", Scene);
	}

	[Fact]
	public void BackAndroidOnAHandheldShowsAnInterstitialFirstExceptToTheMenu ()
	{
		Load ("scene_6_Decorating", DeviceType.Handheld);
		var manager = Button<PhaseManager> ("DecoratingManager");
		var yes = Button<BackAndroid> ("ButtonYes", b => { b.bMessageToManager = true; b.goPrevPhaseManager = manager.gameObject; b.ParentLeveleName = "scene_0_Menu"; });
		Click (yes);
		// On a handheld, messaging the manager also requests an interstitial, but going back to
		// the menu does not.
		Assert.Equal (("Prev Untagged", true), (manager.last, Called ("showInterstitial")));
		AndroidDevice.Calls.Clear ();
		yes.bMessageToManager = false;
		Click (yes);
		Assert.Equal ((0, "Scene_0_Menu", false), (SceneManager.GetActiveScene ().buildIndex, Scene, Called ("showInterstitial")));
		// Load runs as the parent argument, before the button is made, so the scene is loaded and
		// ui points at its root first.
		yes = Button<BackAndroid> ("ButtonYes", b => b.ParentLeveleName = "scene_3_Cake", Load ("scene_4_Filling", DeviceType.Handheld));
		var after = LoadsAfterInterstitial ();
		Click (yes);
		Assert.Equal (("scene_3_Cake", true), (Scene, after[0]));
		Click (Button<BackAndroid> ("ButtonYes", b => b.ParentLeveleName = "scene_9_Nowhere", Load ("scene_4_Filling", DeviceType.Handheld)));
		// An unknown scene leaves the current one active and logs an error naming it.
		Assert.Equal (("scene_4_Filling", true), (Scene, StandIn.Errors.Exists (e => e.Contains ("scene_9_Nowhere"))));
	}

	[Fact]
	public void EscapeRunsBackAndroidOnlyInTheLocalGallery ()
	{
		foreach (string scene in new[] { "scene_7", "scene_8_LocalGallery" })
		{
			Load (scene);
			GameObject dialog = Dialog ("Dialog", true);
			Button<BackAndroid> ("BackAndroid", b => { b.dialog = dialog; b.ParentLeveleName = "Quit"; });
			Escape ();
			Escape ();
			// In scene_7 Escape leaves the dialog open and does not quit. In the local gallery the
			// first Escape closes the dialog and the second quits.
			Assert.Equal ((scene == "scene_7", scene != "scene_7"), (dialog.activeSelf, StandIn.QuitCalled));
		}
	}

	[Fact]
	public void PlayStartsItsAnimatorAndCameraSetupMakesThePortraitCameraStayAwake ()
	{
		StandIn.SetScreen (800, 1280);
		Load ("Scene_0_Menu");
		Animator animator = SceneHost.Make<Animator> ("Cupcake", ui);
		animator.enabled = false;
		Click (Button<PlayButton> ("PlayButton", b => b.animator = animator));
		SceneHost.Make ("CameraSetup", null, typeof (CameraSetup));
		// Before a step the aspect is the screen's 800/1280 = 0.625. After one step the animator
		// runs, the aspect is 0.5625 and the screen never sleeps.
		Assert.Equal ((0.625f, SleepTimeout.SystemSetting), (Camera.main.aspect, Screen.sleepTimeout));
		StandIn.Step ();
		Assert.Equal ((true, 0.5625f, SleepTimeout.NeverSleep), (animator.enabled, Camera.main.aspect, Screen.sleepTimeout));
	}

	[Fact]
	public void SoundButtonMutesAndUnmutesAndStartsMutedAfterARestart ()
	{
		UISprite sprite = null;
		AudioController Menu () { Load ("Scene_0_Menu"); sprite = SceneHost.Sprite ("Sprite", ui, ""); return Button<AudioController> ("ButtonSound", a => a.buttonSprite = sprite); }
		AudioController sound = Menu ();
		Assert.Equal ((1f, "button_sound_on"), (AudioListener.volume, sprite.spriteName));
		Click (sound);
		Assert.Equal ((0f, "button_sound_off"), (AudioListener.volume, sprite.spriteName));
		// The reset acts as a restart, so the persistent path is set again before the menu is
		// rebuilt, and the mute must still be in force.
		StandIn.Reset ();
		StandIn.PersistentDataPath = persistent;
		sound = Menu ();
		Assert.Equal ((0f, "button_sound_off"), (AudioListener.volume, sprite.spriteName));
		Click (sound);
		Assert.Equal ((1f, "button_sound_on", 0), (AudioListener.volume, sprite.spriteName, PlayerPrefs.GetInt ("Mute")));
	}

	[Fact]
	public void PanelMaskHidesOnAMouseReleaseOutsideItAndShowShowsItThroughTheNextFrame ()
	{
		Load ("scene_8_LocalGallery");
		var mask = SceneHost.Make<PanelMaskScript> ("PanelMask", ui);
		void Release (bool show = false) { StandIn.SetMouseButton (0, true); StandIn.Step (); if (show) mask.Show (); StandIn.SetMouseButton (0, false); StandIn.Step (); }
		mask.OnPointerEnter (null);
		Release ();
		mask.OnPointerExit (null);
		// A release outside the panel hides it, unless Show is called during that press; releasing
		// after the pointer entered keeps it shown.
		Release (true);
		Assert.True (mask.gameObject.activeSelf);
		Release ();
		Assert.False (mask.gameObject.activeSelf);
		Release (true);
		Assert.True (mask.gameObject.activeSelf);
	}
}
