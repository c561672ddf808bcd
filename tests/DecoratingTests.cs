/*
 * Runs xUnit tests of the decorating scene on the EngineTest harness. Build sets the device type,
 * loads the scene name, builds the objects and steps one frame. Helpers choose Cup1, reach shelf
 * items by toolbar and index, turn muffin-local points into world and screen points, feed touches,
 * and drag candy copies onto the muffin. The tests cover choosing, creaming, decorating, binning
 * and finishing a cupcake; locking by range; the unlock dialog; toolbar toggles; scaling and
 * turning placed items; tap selection; and pinching the cupcake.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.TouchPhase;

public class DecoratingTests : EngineTest
{
	DecoratingScene s;
	DecoratingManager m => s.m;
	/// <summary>
	/// The placed decorations are children of this object, in order.
	/// </summary>
	Transform Items => m.transform.Find ("GeneratedItems");

	void Build (DeviceType device = DeviceType.Desktop)
	{
		// The device type is set before Build, so the scene sees it when it starts; the Handheld
		// tests drive it with touches and the Desktop tests with the mouse.
		StandIn.DeviceType = device;
		SceneManager.LoadScene ("scene_6_Decorating");
		s = DecoratingScene.Build ();
		StandIn.Step ();
	}

	void Choose ()
	{
		UICamera.Click (m.Container_Stage1.transform.Find ("Cup1").gameObject);
		StandIn.Step ();
	}

	/// <summary>
	/// Child 0 of a toolbar panel is its grid, and child i of the grid is the i-th shelf item.
	/// </summary>
	Transform Shelf (int bar, int i) => m.arrTransToolbars[bar].GetChild (0).GetChild (i);
	Vector3 OnMuffin (float x, float y) => m.goMuffinManager.transform.TransformPoint (new Vector3 (x, y));
	static Vector2 Px (Vector3 world) => Camera.main.WorldToScreenPoint (world);

	static void Touch (TouchPhase phase, params Vector2[] px)
	{
		// Every finger gets the same phase, and one step makes the scene read them.
		StandIn.Touches = px.Select (p => new Touch { position = p, phase = phase }).ToArray ();
		StandIn.Step ();
	}

	// Drags a copy of candy i over the muffin and lets go at (x, y) of it.
	void Decorate (int i, float x, float y)
	{
		// While the drag is held, one step lets the copy appear, and the first child of the drag
		// root, taken as the dragged copy, is then moved to the muffin point.
		UICamera.DragAndDrop (Shelf (2, i).gameObject, m.goMuffinManager, () =>
		{
			StandIn.Step ();
			m.dragAndDropRoot.transform.GetChild (0).position = OnMuffin (x, y);
		});
		StandIn.Step ();
	}

	/// <summary>
	/// This helper opens the candy toolbar, places candy 0 at the muffin's centre and returns that
	/// placed item.
	/// </summary>
	Transform Placed (DeviceType device)
	{
		Build (device);
		Choose ();
		UICamera.Click (s.main[2]);
		Decorate (0, 0, 0);
		return Items.GetChild (0);
	}

	[Fact]
	public void ACupcakeIsChosenCreamedDecoratedFinishedAndTakenBack ()
	{
		Build (DeviceType.Handheld);
		Transform cup = m.Container_Stage1.transform.Find ("Cup1");
		Assert.Equal ("Foremka_03", cup.GetComponent<UISprite> ().spriteName);
		Assert.Equal ("decorating_muffin_01_zwykly", cup.Find ("Cake").GetComponent<UISprite> ().spriteName);
		Choose ();
		Assert.True (m.Container_Stage2.activeSelf && m.CupcakeObject.activeSelf && m.goNext.activeSelf);

		UICamera.Click (s.main[0]);
		UICamera.Click (Shelf (0, 1).gameObject);
		GameObject tool = m.transCreamTool.gameObject;
		UIPanel cream = m.tweenPanelClipOffset.GetComponent<UIPanel> ();
		// Corner 1 of the panel is its top-left, and its y is taken as the cream level.
		float Top () => cream.localCorners[1].y;
		float held = 0, paused = 0;
		void Hold (int frames)
		{
			for (int i = 0; i < frames; i++)
				Touch (Moved, Px (tool.transform.position));
		}
		UICamera.DragAndDrop (tool, m.gameObject, () =>
		{
			// Telling the tool it touched the manager's box starts the pour.
			tool.SendMessage ("OnTriggerEnter", m.GetComponent<BoxCollider> ());
			Hold (10);
			held = Top ();
			StandIn.Run (0.2f);
			paused = Top ();
			Hold (40);
		});
		// The level rises past 20 after 10 held frames and does not move during 0.2 units with no
		// touch, so pouring advances only while the touch continues; 40 more frames end it at 41.
		Assert.True (held > 20 && held == paused);
		Assert.Equal (41, Top ());

		UICamera.Click (s.main[2]);
		Decorate (0, 0, 0);
		// x 130 lies outside the muffin polygon's -100 to 100. Only two copies are kept, and the
		// second carries the sprite asserted below.
		Decorate (1, 130, 0);
		Decorate (2, 60, 0);
		StandIn.Run (1);
		// Kept copies end under GeneratedItems, so none remain on the muffin.
		Assert.Equal (0, m.goMuffinManager.transform.childCount);
		Assert.Equal (new[] { "ClonedCandy0(Clone)", "ClonedCandy1(Clone)" }, Items.Cast<Transform> ().Select (t => t.name));
		Assert.Equal ("decorating_cukierek003", Items.GetChild (1).GetComponent<UISprite> ().spriteName);
		Assert.Equal (1, m.binObject.GetComponent<UISprite> ().alpha);
		Vector2 bin = Px (m.binObject.transform.position);
		Touch (Began, Px (Items.GetChild (1).position));
		Touch (Moved, bin);
		Touch (Ended, bin);
		// Dragging the second item onto the bin removes it, which leaves one item.
		Assert.Equal (1, Items.childCount);

		UICamera.Click (m.goNext);
		Transform placed = Items.GetChild (0);
		// Next shows stage 3 and turns off the placed items' colliders. Each Prev goes back one
		// stage and turns them on again.
		Assert.True (m.Container_Stage3.activeSelf && !m.Container_Stage2.activeSelf && !placed.GetComponent<BoxCollider> ().enabled);
		Assert.True (m.transform.Find ("Particle").GetComponent<ParticleSystem> ().isPlaying);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "gameFlowSendAnalytics" && (string)c.Args[0] == "scene_6_Decorating-Final Scene");
		UICamera.Click (m.goPrev);
		Assert.True (m.Container_Stage2.activeSelf && placed.GetComponent<BoxCollider> ().enabled);
		UICamera.Click (m.goPrev);
		Assert.True (m.Container_Stage1.activeSelf && !m.CupcakeObject.activeSelf);

		// The flow is chosen again and finished so the back button leaves from the final stage;
		// Yes in the exit dialog returns to the menu scene.
		Choose ();
		UICamera.Click (m.goNext);
		GameObject exit = m.backToMenu.GetComponent<BackToMenu> ().exitDialog;
		UICamera.Click (m.backToMenu);
		Assert.True (exit.activeSelf);
		UICamera.Click (exit.transform.Find ("ButtonYes").gameObject);
		StandIn.Step ();
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "finalSceneSendAnalytics" && (string)c.Args[0] == "BtnBackToMenu");
		Assert.Equal ("Scene_0_Menu", SceneManager.GetActiveScene ().name);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void ItemsLockByRangeUnlessPremiumTheCategoryOrSavedDataOpenThem (bool premium)
	{
		PlayerPrefs.SetInt (GameManager.PremiumKey, premium ? 1 : 0);
		PlayerPrefs.SetInt (GameManager.CreamsUnlocked, 1);
		SceneHost.Persistent ();
		StandIn.Step ();
		DataController data = Object.FindObjectOfType<DataController> ();
		// These sprites are stored as unlocked before the scene is built, so the shelves read them
		// when they fill.
		foreach (string sprite in new[] { "decorating_cukierek011", "background_04" })
			data.addObjectAsUnlocked (new LockedItemsDataCollection.ArrayEntry { sceneName = "scene_6_Decorating", spriteName = sprite });
		Build ();
		bool Locked (int bar, int i) => Shelf (bar, i).GetComponent<UIButtonCustom> ().isLocked;
		Assert.False (Locked (0, 5) || Locked (2, 10) || Locked (5, 16) || Locked (6, 9) || Locked (8, 3));
		// The first item past each open range stays locked unless premium is set.
		Assert.Equal (!premium, Locked (2, 11));
		Assert.Equal (!premium, Locked (6, 10));
		Assert.Equal (!premium, Locked (8, 4));
	}

	[Fact]
	public void ALockedItemDoesNothingButOpenTheUnlockDialog ()
	{
		Build ();
		Choose ();
		UICamera.Click (s.main[0]);
		UICamera.Click (Shelf (0, 5).gameObject);
		// A click on a locked cream neither shows the tool nor does anything but open the dialog
		// for the creams purchase.
		Assert.False (m.transCreamTool.gameObject.activeSelf);
		Assert.True (s.unlock.activeSelf);
		Assert.Equal (PurchaseItems.buy_creams, s.unlock.GetComponent<XmlLanguagesReader> ().itemsType);
	}

	[Fact]
	public void CupsPulseWhenIdleAndMainButtonsOpenAndCloseTheirToolbars ()
	{
		Build ();
		TweenColor pulse = m.Container_Stage1.transform.Find ("Cup3/Cake").GetComponent<TweenColor> ();
		// The idle pulse on a cup's cake starts between 2.9 and 3.1 units.
		StandIn.Run (2.9f);
		Assert.False (pulse.enabled);
		StandIn.Run (0.2f);
		Assert.True (pulse.enabled);
		Choose ();
		int[] Open () => Enumerable.Range (0, 9).Where (i => m.arrTransToolbars[i].gameObject.activeSelf).ToArray ();
		UICamera.Click (s.main[6]);
		Assert.Equal (new[] { 6 }, Open ());
		// With a toolbar open, Next moves up to y -94.
		Assert.Equal (-94, m.goNext.transform.localPosition.y);
		UICamera.Click (Shelf (6, 2).gameObject);
		Assert.NotNull (m.spritePlate.material);
		// The chosen plate gets a material but no main texture.
		Assert.Null (m.spritePlate.mainTexture);
		UICamera.Click (s.main[4]);
		Assert.Equal (new[] { 4 }, Open ());
		// A second click on an open toolbar's main button closes it, so none stays open.
		UICamera.Click (s.main[4]);
		Assert.Empty (Open ());
	}

	[Fact]
	public void APlacedItemScalesWithin08To2TurnsAndGoesBackOffTheMuffin ()
	{
		Transform item = Placed (DeviceType.Handheld);
		Vector3 c = item.position;
		Vector2 p = Px (c);
		void Pinch (float x, float y, TouchPhase phase = Moved) => Touch (phase, p - new Vector2 (x, y), p + new Vector2 (x, y));
		// Half-spreads go from 40 to 60, since (36,48) has length 60, a ratio of 1.5 seen on the
		// cupcake. At (0,80) the item reaches 2, turned by 90 - 53.13 = 36.87 degrees. A spread of
		// 100 stays capped at 2, and 32 then 28 stop at 0.8.
		Pinch (40, 0, Began);
		Pinch (36, 48);
		Assert.Equal (1.5f, m.CupcakeObject.transform.localScale.x);
		Pinch (0, 80);
		Assert.Equal (2, item.localScale.x);
		Assert.Equal (36.87f, item.localEulerAngles.z, 1);
		Pinch (0, 100);
		Assert.Equal (2, item.localScale.x);
		Pinch (0, 32);
		Pinch (0, 28);
		Assert.Equal (0.8f, item.localScale.x);
		Assert.Equal (1.5f, m.CupcakeObject.transform.localScale.x);
		// Dragging the resize handle to 1.5, 2 and 0.5 times its offset from the centre is each
		// expected to give scale 1.2.
		foreach (var (at, scale) in new[] { (1.5f, 1.2f), (2f, 1.2f), (0.5f, 1.2f) })
		{
			Vector3 r = item.Find ("ButtonResize").position;
			Touch (Began, Px (r));
			Touch (Moved, Px (c + (r - c) * at));
			Assert.Equal (scale, item.localScale.x, 3);
		}
		Touch (Began, Px (c));
		Touch (Moved, Px (OnMuffin (-200, 0)));
		Assert.NotEqual (c, item.position);
		// Dropped at muffin (-200,0), outside its polygon, the item is carried back to where it
		// was within 1 unit.
		Touch (Ended, Px (OnMuffin (-200, 0)));
		StandIn.Run (1);
		Assert.Equal (c, item.position);
	}

	[Fact]
	public void ADoubleTapSelectsAPlacedItemAndATapElsewhereClearsItAndKeepsTheShelf ()
	{
		Transform item = Placed (DeviceType.Desktop), shelf = Shelf (2, 0).parent;
		int shelved = shelf.childCount;
		GameObject frame = item.Find ("Frame").gameObject;
		void Tap (Vector3 at)
		{
			StandIn.MousePosition = Px (at);
			StandIn.SetMouseButton (0, true);
			StandIn.Step ();
			StandIn.SetMouseButton (0, false);
			StandIn.Step ();
		}
		// A tap on an empty spot selects nothing and, after 0.5 units, has added or removed no
		// shelf items.
		Tap (OnMuffin (-80, 0));
		Assert.False (frame.activeSelf);
		StandIn.Run (0.5f);
		Assert.Equal (shelved, shelf.childCount);
		UICamera.Click (s.main[2]);
		Tap (item.position);
		Assert.False (frame.activeSelf);
		// The first tap alone does not select. A second one does, showing the frame and enabling
		// dragging.
		Tap (item.position);
		Assert.True (frame.activeSelf && item.GetComponent<DecoratingDragDropItem> ().enabled);
	}

	[Fact]
	public void ATouchOnTheSelectedItemKeepsItSelectedWhateverLiesBehindIt ()
	{
		Transform item = Placed (DeviceType.Handheld);
		// A second item overlaps it, a little behind, so a ray meets it after the selected one.
		Decorate (1, 20, 0);
		// The second item is pushed 0.1 further away in z.
		Items.GetChild (1).position += new Vector3 (0, 0, 0.1f);
		StandIn.Run (0.5f);
		Touch (Began, Px (item.position));
		Assert.True (item.Find ("Frame").gameObject.activeSelf);
	}

	[Fact]
	public void APinchMovesTheCupcakeAloneAndTheNextStartsFromItsOwnAngle ()
	{
		Transform item = Placed (DeviceType.Handheld);
		Touch (Began, Px (item.position));
		Touch (Moved, Px (OnMuffin (50, 0)));
		Touch (Ended, Px (OnMuffin (50, 0)));
		// The item, moved on the muffin, is not touched by a pinch that moves the cupcake from under it
		// and ends a finger at a time; the next pinch, at another angle, turns nothing at its start.
		Vector3 at = item.position;
		// The pinch is centred on muffin point (-60,-80), away from the moved item, with fingers
		// 30 each way on a diagonal.
		Vector2 p = Px (OnMuffin (-60, -80)), d = new Vector2 (30, 30);
		Touch (Began, p - d, p + d);
		Touch (Moved, p - d, p + d);
		Touch (Moved, p - d, p + d);
		// One finger lifts while the other stays, so the pinch ends a finger at a time.
		StandIn.Touches = new[] { new Touch { position = p - d, phase = Ended }, new Touch { position = p + d, phase = Stationary } };
		StandIn.Step ();
		Touch (Ended, p + d);
		StandIn.Run (1);
		Assert.NotEqual (Vector3.zero, m.CupcakeObject.transform.localPosition);
		Assert.Equal (at, item.position);
		// The new pinch lies on the other diagonal, and its first move must leave the cupcake's z
		// angle at 0.
		d = new Vector2 (30, -30);
		Touch (Began, p - d, p + d);
		Touch (Moved, p - d, p + d);
		Assert.Equal (0, m.CupcakeObject.transform.eulerAngles.z, 2);
	}
}
