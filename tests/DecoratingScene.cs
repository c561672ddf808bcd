/*
 * Builds the decorating scene in code, with the inactive manager object wired to every part before
 * it is switched on at the end. It makes, in order, the dialogs; the four cups that choose a
 * cupcake; the cupcake with its muffin drop surface and cream panel; the cream tool and hint hand;
 * the bin and navigation buttons; and the stage containers. For each of nine toolbars it then adds
 * a grid, a main button and a shelf item prototype, plus prototypes for placed decorations. The
 * local functions Shelf and Placed capture the scene, dialogs, manager, muffin and bin, so they
 * can only run after those exist.
 */
using System;
using UnityEngine;
using static PurchaseItems;
using static SceneHost;

/// <summary>What scene_6_Decorating holds, wired as its inspector would: cups, cupcake, cream tool, toolbars, prefabs, bin.</summary>
public class DecoratingScene
{
	public DecoratingManager m;
	/// <summary>
	/// These are the nine main toolbar buttons, index matching the toolbar.
	/// </summary>
	public GameObject[] main = new GameObject[9];
	public GameObject unlock;

	// Colliders of the cake are deeper than the items', so a ray meets them first.
	static GameObject Box (string name, Transform parent, float x, float y, float w, float h, float depth, params Type[] c)
	{
		GameObject go = Make (name, parent, c);
		go.transform.localPosition = new Vector3 (x, y);
		go.AddComponent<BoxCollider> ().size = new Vector3 (w, h, depth);
		return go;
	}

	public static DecoratingScene Build ()
	{
		Persistent ();
		// Layer index 8 gets the name "finalStage", so a lookup of that layer by name finds index
		// 8.
		LayerMask.layerNames[8] = "finalStage";
		Transform root = UIRoot ();
		var s = new DecoratingScene ();
		s.unlock = UnlockDialog (root);
		GameObject exit = Make ("ExitDialog", root);
		Button ("ButtonYes", exit.transform, new Vector3 (-100, 0), typeof (DialogButtonYes));
		// Only the No button is given the exit dialog to close.
		Button ("ButtonNo", exit.transform, new Vector3 (100, 0), typeof (DialogButtonNo)).GetComponent<DialogButtonNo> ().exitDialog = exit;
		exit.SetActive (false);
		// The manager object itself carries a 300x200 box, 10 deep; the cream tool's trigger test
		// sends OnTriggerEnter with this collider.
		GameObject dialogs = Dialogs (root, s.unlock, exit), go = Box ("DecoratingManager", root, 0, 50, 300, 200, 10);
		go.SetActive (false);
		DecoratingManager m = s.m = go.AddComponent<DecoratingManager> ();
		// GeneratedItems is where placed decorations end up; the tests read it by name.
		Make ("GeneratedItems", go.transform);
		Make ("ButtonYes", Make ("DialogBackBtn", go.transform).transform, typeof (BackAndroid));
		Make ("FinalStageSound", go.transform, typeof (UIPlaySound)).SetActive (false);
		Make ("Particle", go.transform, typeof (ParticleSystem)).SetActive (false);

		GameObject stage1 = m.Container_Stage1 = Make ("Stage1", root), cake = m.CupcakeObject = Box ("Cupcake", root, 0, 0, 300, 300, 20, typeof (ObjectZoom));
		for (int i = 0; i < 4; i++)
		{
			// The cups sit at x = i*160-240, which gives -240, -80, 80 and 240.
			GameObject cup = Box ("Cup" + i, stage1.transform, i * 160 - 240, 0, 150, 150, 1, typeof (UISprite), typeof (TweenColor), typeof (UIButton));
			cup.GetComponent<TweenColor> ().enabled = false;
			Make ("Cake", cup.transform, typeof (UISprite), typeof (TweenColor)).GetComponent<TweenColor> ().enabled = false;
			// NGUI calls goToDecoratingState by name on click, passing the clicked cup as its
			// parameter.
			cup.GetComponent<UIButton> ().onClick.Add (new EventDelegate (m, "goToDecoratingState") { parameters = new[] { new EventDelegate.Parameter (cup) } });
		}
		// The cupcake stays hidden until a cup is chosen.
		cake.SetActive (false);
		Make<UITexture> ("Cup", cake.transform);
		// The muffin is the drop surface for decoration copies: each shelf item's
		// goDragDropManager is set to it.
		GameObject muffin = m.goMuffinManager = Box ("Muffin", cake.transform, 0, 50, 300, 200, 10, typeof (UISprite), typeof (CupcakeDragDropSurface));
		MuffinManager mm = muffin.AddComponent<MuffinManager> ();
		(mm.decoratingManager, mm.polyColl2d) = (m, muffin.AddComponent<PolygonCollider2D> ());
		// The polygon spans x -100 to 100 and y -60 to 60 in the muffin's local space.
		mm.polyColl2d.points = new[] { new Vector2 (-100, -60), new Vector2 (100, -60), new Vector2 (100, 60), new Vector2 (-100, 60) };
		UIPanel panel = Make<UIPanel> ("CreamPanel", cake.transform, new Vector3 (0, 50));
		// The clip region is 224 wide and 40 high. The pour tween moves it, and the tests read the
		// panel's top corner as the cream level.
		panel.baseClipRegion = new Vector4 (0, 0, 224, 40);
		Make<UITexture> ("Cream", panel.transform);
		TweenPanelClipOffset pour = m.tweenPanelClipOffset = panel.gameObject.AddComponent<TweenPanelClipOffset> ();
		(pour.transTopPos, pour.goNotifyOnEnd) = (Make<UIWidget> ("Top", panel.transform, new Vector3 (0, 40)).transform, go);
		m.spritePlate = Make<UITexture> ("Plate", cake.transform);
		m.spriteTablecloath = Make<UITexture> ("Tablecloth", root);
		m.spriteBackground = Make<UITexture> ("Background", root);

		GameObject tool = Box ("CreamTool", root, -250, -320, 100, 100, 1, typeof (BringToPos), typeof (CupcakeDragDropItem), typeof (ToolTrigger));
		// The chained assignment sends both the tool's drops and its trigger to the manager
		// object.
		tool.GetComponent<CupcakeDragDropItem> ().goDragDropManager = tool.GetComponent<ToolTrigger> ().goNotifyOnTrigger = go;
		Box ("BoxCream", tool.transform, 0, 0, 40, 40, 1);
		m.transCreamTool = tool.transform;
		HandManager hm = m.handManager = Make<HandManager> ("HandManager", root);
		(hm.transFromPos, hm.transToPos) = (tool.transform, muffin.transform);
		hm.goHand = Make ("Hand", hm.transform, typeof (UISprite), typeof (TweenPosition));
		hm.tweenPosition = hm.goHand.GetComponent<TweenPosition> ();

		GameObject bin = m.binObject = Box ("Bin", root, 250, 50, 100, 100, 1, typeof (UISprite), typeof (TweenAlpha));
		// The bin's alpha tween starts from 0.
		bin.GetComponent<TweenAlpha> ().from = 0;
		m.goNext = Button ("Next", root, new Vector3 (250, 0), typeof (ButtonNext));
		m.goPrev = Button ("Prev", root, new Vector3 (-250, 0), typeof (ButtonPrev));
		ButtonPrev prev = m.goPrev.GetComponent<ButtonPrev> ();
		(prev.bMessageToManager, prev.goPrevPhaseManager) = (true, go);
		m.backToMenu = Button ("BackButton", root, new Vector3 (-250, 550), typeof (BackToMenu));
		BackToMenu back = m.backToMenu.GetComponent<BackToMenu> ();
		(back.exitDialog, back.dialogsManager) = (exit, dialogs);
		m.dialogsManager = dialogs;
		(m.bannerItemView = Make ("BannerView", root)).SetActive (false);
		// Find returns null if UIRoot made no such child, and then .gameObject throws, so Build
		// depends on that path.
		m.dragAndDropRoot = root.Find ("Camera/Drag and Drop Root").gameObject;

		// The prototypes live under an inactive object with no parent, so they never show and
		// never receive input.
		GameObject stage2 = m.Container_Stage2 = Make ("Stage2", root), prefabs = Make ("Prefabs", null);
		stage2.SetActive (false);
		prefabs.SetActive (false);
		(m.Container_Stage3 = Make ("Stage3", root)).SetActive (false);
		// The purchase types are indexed by toolbar number, from 0 to 8; Shelf picks buy[i].
		PurchaseItems[] buy = { buy_creams, buy_topping, buy_candy, buy_cookies, buy_fruits, buy_premium, buy_plates, buy_tablecloth, buy_backgrounds };
		// An item of toolbar i: decorations (1 to 5) drag a copy, the others are buttons.
		GameObject Shelf (int i, Transform parent, string name, string sprite)
		{
			GameObject p = Box (name, parent, 0, 0, 80, 80, 1, typeof (UIButtonCustom));
			Sprite ("Sprite", p.transform, sprite);
			ShowUnlockDialog show = p.AddComponent<ShowUnlockDialog> ();
			(show.unlockDialog, show.dialogsManager, show.itemType) = (s.unlock, dialogs, buy[i]);
			if (i > 0 && i < 6)
			{
				p.AddComponent<BringToPos> ();
				DecoratingDragDropItem d = p.AddComponent<DecoratingDragDropItem> ();
				// Copies are dragged off the shelf and brought back if dropped off the muffin.
				d.cloneOnDrag = d.bBringBack = true;
				d.goDragDropManager = muffin;
			}
			else
				p.AddComponent<ItemButton> ().decoratingManager = m;
			return p;
		}
		// A placed decoration with its frame and resize handle.
		GameObject Placed ()
		{
			// The placed prototype has a 60x60 collider and a disabled drag item; the tests expect
			// dragging to turn on only once the item is selected.
			GameObject p = Box ("Placed", prefabs.transform, 0, 0, 60, 60, 1, typeof (UISprite), typeof (BringToPos), typeof (DecoratingDragDropItem), typeof (TapScript));
			DecoratingDragDropItem d = p.GetComponent<DecoratingDragDropItem> ();
			(d.bBringBack, d.itemCollider, d.binObject, d.enabled) = (true, p.GetComponent<BoxCollider> (), bin, false);
			// The resize handle sits at the item's corner, (45,45), with a 20x20 box.
			GameObject resize = Box ("ButtonResize", p.transform, 45, 45, 20, 20, 1, typeof (ButtonScale));
			ButtonScale scale = resize.GetComponent<ButtonScale> ();
			(scale.boxCollider, scale.scaleObject) = (resize.GetComponent<BoxCollider> (), p);
			TapScript tap = p.GetComponent<TapScript> ();
			(tap.Frame, tap.ResizeIcon, tap.DragDropScript, tap.decoratingManager, tap.binObject) = (Make ("Frame", p.transform, typeof (UISprite)), resize, d, m, bin);
			// The frame and handle stay hidden until the item is selected.
			tap.Frame.SetActive (false);
			resize.SetActive (false);
			return p;
		}
		var g = new GameObject[9];
		var shelf = new GameObject[8];
		m.arrTransToolbars = new Transform[9];
		// Each toolbar's panel sits at y -420 with its grid at x -320 and 80-wide cells. The main
		// buttons run from x -320 for toolbar 0 to 320 for toolbar 8, at y -560.
		for (int i = 0; i < 9; i++)
		{
			m.arrTransToolbars[i] = Make<UIPanel> ("Toolbar" + i, stage2.transform, new Vector3 (0, -420)).transform;
			g[i] = Make<UIGrid> ("Grid Shelf 1", m.arrTransToolbars[i], new Vector3 (-320, 0)).gameObject;
			g[i].GetComponent<UIGrid> ().cellWidth = 80;
			s.main[i] = Button ("Item0" + (i + 1), stage2.transform, new Vector3 (i * 80 - 320, -560), typeof (ItemButton));
			ItemButton ib = s.main[i].GetComponent<ItemButton> ();
			(ib.bMainItem, ib.decoratingManager) = (true, m);
			Sprite ("Sprite", s.main[i].transform, "tool_" + i);
			// Toolbars 0 to 7 get one prototype each, with an empty sprite, under prefabs. Toolbar
			// 8 instead gets six background items built straight into its grid, and items 4 to 6
			// start locked.
			if (i < 8)
				shelf[i] = Shelf (i, prefabs.transform, "Item", "");
			else
				for (int b = 1; b < 7; b++)
					Shelf (8, g[8].transform, "Item0" + b, "background_0" + b).GetComponent<UIButtonCustom> ().isLocked = b > 3;
		}
		(m.ContainterCreams, m.ContainterTopping, m.ContainterCandies, m.ContainterCookies, m.ContainterFruits) = (g[0], g[1], g[2], g[3], g[4]);
		(m.ContainterCandles, m.ContainterPlates, m.ContainterTablecloth, m.ContainterBackgrounds) = (g[5], g[6], g[7], g[8]);
		(m.creamPrefab, m.toppingPrefab, m.candyPrefab, m.cookiePrefab) = (shelf[0], shelf[1], shelf[2], shelf[3]);
		(m.fruitPrefab, m.candlePrefab, m.platesPrefab, m.tableclothPrefab) = (shelf[4], shelf[5], shelf[6], shelf[7]);
		(m.goPrefab1Topping, m.goPrefab2Candy, m.goPrefab3Cookie, m.goPrefab4Fruit, m.goPrefab5Candle) = (Placed (), Placed (), Placed (), Placed (), Placed ());
		// Switching the manager on last means it starts with every reference set.
		go.SetActive (true);
		return s;
	}
}
