/*
 * Builds the filling scene in code and returns its FillingManager with every reference set. The
 * whole UI root stays inactive until the end, so no component starts before it is wired. The scene
 * holds the dialogs with the back dialog's Yes button, a cups shelf of scroll view and grid with
 * arrows, and a cup prefab that drags copies and opens the unlock dialog when locked. It also
 * holds four drop targets with cups and hidden cakes, and a bowl that moves, tilts 60 degrees and
 * pours. A hint hand and the Next, Prev and back buttons complete it.
 */
using UnityEngine;

/// <summary>What scene_4_Filling holds, wired as its inspector would: the cups shelf with its scroll
/// arrows and cup prefab, Target0..3 (drop surfaces) holding Cup0..3 with their Cake, the bowl with its
/// tilt and pour, the hint hand, Next, Prev, the back buttons and the dialogs. All hang off the manager.</summary>
public static class FillingScene
{
	public static FillingManager Build ()
	{
		SceneHost.Persistent ();
		Transform root = SceneHost.UIRoot ();
		root.gameObject.SetActive (false);
		GameObject goManager = SceneHost.Make ("FillingManager", root);
		FillingManager m = goManager.AddComponent<FillingManager> ();
		SceneHost.Make ("InTargetSound", goManager.transform, typeof (UIPlaySound)).SetActive (false);
		SceneHost.Make ("PerfectSound", goManager.transform, typeof (UIPlaySound)).SetActive (false);
		SceneHost.Make ("Particle", goManager.transform, typeof (ParticleSystem)).SetActive (false);

		Transform panel = SceneHost.Make ("DialogsPanel", root).transform;
		m.unlockDialog = SceneHost.UnlockDialog (panel);
		GameObject back = SceneHost.Make ("DialogBackBtn", panel);
		back.SetActive (false);
		// The Yes button of the back dialog reports to the manager object and knows the dialog it
		// belongs to.
		BackAndroid yes = SceneHost.Button ("ButtonYes", back.transform, Vector3.zero, typeof (BackAndroid)).GetComponent<BackAndroid> ();
		yes.goPrevPhaseManager = goManager;
		yes.dialogBack = back;
		m.dialogsManager = SceneHost.Dialogs (panel, m.unlockDialog, back);

		// The shelf sits at y 400 with a 600x200 clip region and a collider of the same size for
		// scrolling.
		GameObject shelf = m.goShelf = SceneHost.Make ("Shelf", root, typeof (UIPanel), typeof (UIScrollView), typeof (BoxCollider));
		shelf.transform.localPosition = new Vector3 (0, 400);
		shelf.GetComponent<UIPanel> ().baseClipRegion = new Vector4 (0, 0, 600, 200);
		shelf.GetComponent<BoxCollider> ().size = new Vector3 (600, 200, 1);
		// Cells at -225, -75, 75 and 225 fall within the 600-wide clip.
		UIGrid grid = SceneHost.Make<UIGrid> ("Grid", shelf.transform, new Vector3 (-225, 0));
		grid.cellWidth = 150;
		m.ContainterCups = grid.gameObject;
		// The cup prefab is inactive. Dragging clones it and drops go to the manager object, and
		// its unlock dialog is for shape purchases.
		GameObject item = m.cupPrefab = SceneHost.Button ("Item", root, Vector3.zero, typeof (UIButtonCustom), typeof (CupcakeDragDropItem), typeof (ShowUnlockDialog));
		item.SetActive (false);
		item.GetComponent<CupcakeDragDropItem> ().cloneOnDrag = true;
		item.GetComponent<CupcakeDragDropItem> ().goDragDropManager = goManager;
		ShowUnlockDialog show = item.GetComponent<ShowUnlockDialog> ();
		show.unlockDialog = m.unlockDialog;
		show.dialogsManager = m.dialogsManager;
		show.itemType = PurchaseItems.buy_shape;
		SceneHost.Sprite ("Sprite", item.transform, "");
		// The true argument includes inactive children, so every purchase script in the unlock
		// dialog gets the grid.
		foreach (PurchaseScript buy in m.unlockDialog.GetComponentsInChildren<PurchaseScript> (true))
			buy.gridItemsToUnlock = new[] { grid.gameObject };
		m.goButtonLeft = Arrow (root, shelf, -1);
		m.goButtonRight = Arrow (root, shelf, 1);

		m.arrSpriteTarget = new UISprite[4];
		for (int i = 0; i < 4; i++)
		{
			// The targets sit at x = i*180-270, which gives -270, -90, 90 and 270, at y -300; each
			// one knows its slot index i.
			GameObject target = SceneHost.Button ("Target" + i, goManager.transform, new Vector3 (i * 180 - 270, -300), typeof (FillingDragDropSurface));
			target.GetComponent<FillingDragDropSurface> ().fillingManager = m;
			target.GetComponent<FillingDragDropSurface> ().iCupSlot = i;
			GameObject cup = SceneHost.Button ("Cup" + i, target.transform, Vector3.zero, typeof (UISprite), typeof (CupButton));
			// The cup's own click collider starts disabled.
			cup.GetComponent<BoxCollider> ().enabled = false;
			m.arrSpriteTarget[i] = cup.GetComponent<UISprite> ();
			Transform bowlPos = cup.GetComponent<CupButton> ().transBowlPos = SceneHost.Make ("BowlPos", cup.transform).transform;
			// The bowl's spot is 250 above each cup.
			bowlPos.localPosition = new Vector3 (0, 250);
			SceneHost.Sprite ("Cake", cup.transform, "filling_ciasto").enabled = false;
			cup.transform.Find ("Cake").gameObject.AddComponent<SetSizeAndAlpha> ();
		}

		m.bowlRemovePos = SceneHost.Make ("BowlRemovePos", root).transform;
		m.bowlRemovePos.localPosition = new Vector3 (800, 0);
		// The bowl starts at the remove position, (800,0).
		m.goBowl = SceneHost.Sprite ("Bowl", root, "bowl", m.bowlRemovePos.localPosition).gameObject;
		BringToPos bring = m.goBowl.AddComponent<BringToPos> ();
		bring.transBringBackStartPos = SceneHost.Make ("BowlStartPos", root).transform;
		bring.goNotifyOnEnd = goManager;
		TweenRotation tilt = m.goBowl.AddComponent<TweenRotation> ();
		// The tilt turns to 60 degrees over 0.5 and starts disabled; when it finishes, NGUI calls
		// RotationFinish on the manager by name.
		tilt.to = new Vector3 (0, 0, 60);
		tilt.duration = 0.5f;
		tilt.enabled = false;
		tilt.onFinished.Add (new EventDelegate (m, "RotationFinish"));
		SceneHost.Make ("Pour", m.goBowl.transform, typeof (ParticleSystem), typeof (ParticleSystemRenderer));

		GameObject goHand = SceneHost.Make ("HandManager", root);
		HandManager hand = m.handManager = goHand.AddComponent<HandManager> ();
		hand.transFromPos = SceneHost.Make ("From", goHand.transform).transform;
		// The hint starts at the first shelf cell, x -225 at shelf height 400, and ends on Target0
		// at (-270,-300).
		hand.transFromPos.localPosition = new Vector3 (-225, 400);
		hand.transToPos = SceneHost.Make ("To", goHand.transform).transform;
		hand.transToPos.localPosition = new Vector3 (-270, -300);
		hand.goHand = SceneHost.Sprite ("Hand", goHand.transform, "hand").gameObject;
		hand.tweenPosition = SceneHost.Tween<TweenPosition> (hand.goHand);
		hand.tweenAlpha = SceneHost.Tween<TweenAlpha> (hand.goHand);

		m.goNext = SceneHost.Button ("Next", root, new Vector3 (250, -550), typeof (ButtonNext));
		m.goNext.GetComponent<ButtonNext> ().goNextPhaseManager = goManager;
		m.goNext.GetComponent<ButtonNext> ().bMessageToManager = true;
		m.goPrev = SceneHost.Button ("Prev", root, new Vector3 (-250, -550), typeof (ButtonPrev));
		m.goPrev.GetComponent<ButtonPrev> ().goPrevPhaseManager = goManager;
		m.goPrev.GetComponent<ButtonPrev> ().bMessageToManager = true;
		m.backAndroid = SceneHost.Button ("BackAndroid", root, new Vector3 (-300, 580), typeof (BackButton));
		m.backToMenu = SceneHost.Button ("BackToMenu", root, new Vector3 (300, 580), typeof (BackToMenu));
		(m.bannerItemView = SceneHost.Make ("BannerView", root)).SetActive (false);
		root.gameObject.SetActive (true);
		return m;
	}

	static GameObject Arrow (Transform root, GameObject shelf, int side)
	{
		// The arrows sit at x -340 and 340, level with the shelf.
		GameObject arrow = SceneHost.Button (side < 0 ? "Left" : "Right", root, new Vector3 (side * 340, 400));
		MoveScrollView move = arrow.AddComponent<MoveScrollView> ();
		move.goScrollView = shelf;
		// The manager is found by name among the shelf parent's children, so it has to be made
		// under the root before the arrows.
		move.basketManager = shelf.transform.parent.Find ("FillingManager").gameObject;
		move.fScrollDist = 2000;
		// The step factor is 0.3 for the left arrow and -0.3 for the right one.
		move.fStepFactor = -0.3f * side;
		return arrow;
	}
}
