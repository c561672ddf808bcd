/*
 * Builds the shop scene's objects in code, filling each component's fields before it is switched
 * on. Build first makes the cross-scene objects and the UI root, then the unlock dialog and its
 * DialogsManager. Next comes an inactive basket whose fields are filled from the three item grids,
 * their scroll arrows, the hint hand, the banner and Next. Grid makes each row of draggable items,
 * and adds the unlock wiring for the flour row alone. Pulse and Arrow read from or sit beside a
 * finished grid, so they run after it, and the basket goes active last, once every reference it
 * holds is set.
 */
using UnityEngine;

/// <summary>What scene_1_Shop holds, wired as its inspector would: the basket, the flour, products
/// and fruits grids with their scroll buttons, the hint hand, the unlock dialog and Next.</summary>
public class ShopScene
{
	public BasketManager basket;
	public GameObject flourGrid, productsGrid, fruitsGrid, next, unlockDialog, banner, flourRight;
	public HandManager hand;

	public static ShopScene Build ()
	{
		// Persistent returns at once when a data_controller-tagged object already exists, so a
		// second build reuses the cross-scene objects.
		SceneHost.Persistent ();
		Transform root = SceneHost.UIRoot ();
		var scene = new ShopScene ();
		// The dialog is made before the manager so the manager can hold it, and before the grids,
		// whose item and buy buttons point at it.
		scene.unlockDialog = SceneHost.UnlockDialog (root);
		GameObject dialogs = SceneHost.Dialogs (root, scene.unlockDialog);

		GameObject goBasket = SceneHost.Button ("Basket", root, new Vector3 (0, -450), typeof (CupcakeDragDropSurface));
		// Kept inactive so BasketManager and the drop surface are not awoken until every field
		// below is set.
		goBasket.SetActive (false);
		BasketManager basket = scene.basket = goBasket.AddComponent<BasketManager> ();
		SceneHost.Make ("Particle", goBasket.transform, typeof (ParticleSystem));
		SceneHost.Make ("Sound", goBasket.transform, typeof (UIPlaySound));
		basket.transProductPos = SceneHost.Make ("ProductPos", goBasket.transform).transform;
		basket.spriteLineFlour = SceneHost.Sprite ("LineFlour", goBasket.transform, "line");
		basket.spriteLineEggs = SceneHost.Sprite ("LineEggs", goBasket.transform, "line");
		basket.spriteLineMilk = SceneHost.Sprite ("LineMilk", goBasket.transform, "line");
		basket.spriteLineButter = SceneHost.Sprite ("LineButter", goBasket.transform, "line");
		basket.spriteLineSugar = SceneHost.Sprite ("LineSugar", goBasket.transform, "line");
		basket.spriteLineSalt = SceneHost.Sprite ("LineSalt", goBasket.transform, "line");
		basket.spriteLineFruits = SceneHost.Sprite ("LineFruits", goBasket.transform, "line");

		// Grid reads scene.basket for each item's drag manager, so the basket must be assigned
		// first. Rows sit at y 400 (flour), 150 (products) and -100 (fruits); only flour gets an
		// unlock item type.
		scene.flourGrid = basket.goFlourGrid = Grid (scene, root, "Flour", 9, 400, "maka_", dialogs, PurchaseItems.buy_flour);
		scene.productsGrid = basket.goProductsGrid = Grid (scene, root, "Product", 5, 150, "produkt_", dialogs, null);
		scene.fruitsGrid = basket.goFruitsGrid = Grid (scene, root, "Fruits", 13, -100, "owoce_", dialogs, null);
		// The colliders are those on each scroll view, which is the grid object's parent.
		basket.boxColliderFlourGrid = scene.flourGrid.transform.parent.GetComponent<BoxCollider> ();
		basket.boxColliderProductsGrid = scene.productsGrid.transform.parent.GetComponent<BoxCollider> ();
		basket.boxColliderFruitsGrid = scene.fruitsGrid.transform.parent.GetComponent<BoxCollider> ();
		basket.tweenScaleFlour = Pulse (scene.flourGrid, 1);
		// Products 1 to 5 are taken as eggs, milk, butter, sugar and salt, the order of the basket
		// lines above.
		basket.tweenScaleEggs = Pulse (scene.productsGrid, 1);
		basket.tweenScaleMilk = Pulse (scene.productsGrid, 2);
		basket.tweenScaleButter = Pulse (scene.productsGrid, 3);
		basket.tweenScaleSugar = Pulse (scene.productsGrid, 4);
		basket.tweenScaleSalt = Pulse (scene.productsGrid, 5);
		// Each arrow's TweenScale is the one SceneHost.Tween added inside Arrow.
		basket.tweenScaleFlourButtonLeft = Arrow (root, scene.flourGrid, goBasket, -1).GetComponent<TweenScale> ();
		basket.tweenScaleFlourButtonRight = Arrow (root, scene.flourGrid, goBasket, 1).GetComponent<TweenScale> ();
		basket.tweenScaleProductsButtonLeft = Arrow (root, scene.productsGrid, goBasket, -1).GetComponent<TweenScale> ();
		basket.tweenScaleProductsButtonRight = Arrow (root, scene.productsGrid, goBasket, 1).GetComponent<TweenScale> ();
		scene.flourRight = basket.tweenScaleFlourButtonRight.gameObject;

		GameObject goHand = SceneHost.Make ("HandManager", root);
		goHand.SetActive (false);
		HandManager hand = scene.hand = basket.handManager = goHand.AddComponent<HandManager> ();
		hand.transFromPos = SceneHost.Make ("From", goHand.transform).transform;
		hand.transToPos = SceneHost.Make ("To", goHand.transform).transform;
		hand.goHand = SceneHost.Sprite ("Hand", goHand.transform, "hand").gameObject;
		hand.tweenPosition = SceneHost.Tween<TweenPosition> (hand.goHand);
		hand.tweenAlpha = SceneHost.Tween<TweenAlpha> (hand.goHand);

		scene.banner = basket.bannerItemView = SceneHost.Make ("BannerView", root);
		scene.banner.SetActive (false);
		scene.next = basket.goNext = SceneHost.Button ("Next", root, new Vector3 (250, -550), typeof (ButtonNext));
		basket.unlockDialog = scene.unlockDialog;
		// The hand is switched on before the basket, so the hand's components are awake when the
		// basket's wake.
		goHand.SetActive (true);
		goBasket.SetActive (true);
		return scene;
	}

	static TweenScale Pulse (GameObject grid, int item)
	{
		// Reads the TweenScale that Grid put on Item{n}/Sprite, so the item must exist: products
		// item 5 works, item 6 does not.
		return grid.transform.Find ("Item" + item + "/Sprite").GetComponent<TweenScale> ();
	}

	/// <summary>A clipped scroll view at height y with a grid of Item1..ItemN; flours above 5 start locked.</summary>
	static GameObject Grid (ShopScene scene, Transform root, string tag, int count, float y, string sprite, GameObject dialogs, PurchaseItems? unlock)
	{
		GameObject view = SceneHost.Make (tag + "ScrollView", root, typeof (UIPanel), typeof (UIScrollView), typeof (BoxCollider));
		view.transform.localPosition = new Vector3 (0, y);
		// The clip region is centred on the view, so a width of 600 shows x from -300 to 300.
		view.GetComponent<UIPanel> ().baseClipRegion = new Vector4 (0, 0, 600, 200);
		view.GetComponent<BoxCollider> ().size = new Vector3 (600, 200, 1);
		// Items at -225 + (i-1)*150 put Item1 at -225 and Item4 at 225, both inside the clip;
		// Item5 at 375 lies past it and needs a scroll.
		UIGrid grid = SceneHost.Make<UIGrid> ("Grid", view.transform, new Vector3 (-225, 0));
		grid.cellWidth = 150;
		for (int i = 1; i <= count; i++)
		{
			GameObject item = SceneHost.Button ("Item" + i, grid.transform, new Vector3 ((i - 1) * 150, 0));
			// Each item stays inactive while its components are added, so they wake with the
			// fields below already set.
			item.SetActive (false);
			item.tag = tag;
			// UIButtonCustom, which can lock, goes only on the unlockable row; the other rows get
			// a plain UIButton.
			item.AddComponent (unlock.HasValue ? typeof (UIButtonCustom) : typeof (UIButton));
			CupcakeDragDropItem drag = item.AddComponent<CupcakeDragDropItem> ();
			drag.cloneOnDrag = true;
			drag.bChangeParent = false;
			drag.goDragDropManager = scene.basket.gameObject;
			// Sprite names get a two-digit index, so flour 7 uses maka_07.
			SceneHost.Sprite ("Sprite", item.transform, sprite + i.ToString ("00"));
			SceneHost.Tween<TweenScale> (item.transform.Find ("Sprite").gameObject).to = new Vector3 (1.2f, 1.2f, 1);
			if (unlock.HasValue)
			{
				ShowUnlockDialog show = item.AddComponent<ShowUnlockDialog> ();
				show.unlockDialog = scene.unlockDialog;
				show.dialogsManager = dialogs;
				show.itemType = unlock.Value;
				// Set after the drag component exists, since the setter finds a UIDragDropItem on
				// the same object to switch it off; items 6 and up start locked.
				item.GetComponent<UIButtonCustom> ().isLocked = i > 5;
			}
			item.SetActive (true);
		}
		if (unlock.HasValue)
			foreach (PurchaseScript buy in scene.unlockDialog.GetComponentsInChildren<PurchaseScript> (true))
				buy.gridItemsToUnlock = new[] { grid.gameObject };
		return grid.gameObject;
	}

	/// <summary>A scroll button beside the grid's view: side -1 scrolls back, 1 scrolls on.</summary>
	static GameObject Arrow (Transform root, GameObject grid, GameObject basket, int side)
	{
		Transform view = grid.transform.parent;
		// Arrows sit 340 units either side of the view's centre and are named after the view plus
		// Left or Right, e.g. FlourScrollViewLeft at (-340, 400).
		GameObject arrow = SceneHost.Button (view.name + (side < 0 ? "Left" : "Right"), root, view.localPosition + new Vector3 (side * 340, 0));
		// Inactive until the fields of MoveScrollView and its tween are set.
		arrow.SetActive (false);
		MoveScrollView move = arrow.AddComponent<MoveScrollView> ();
		move.goScrollView = view.gameObject;
		move.basketManager = basket;
		move.fScrollDist = 500;
		// The step factor is 0.3 for the left arrow and -0.3 for the right.
		move.fStepFactor = -0.3f * side;
		SceneHost.Tween<TweenScale> (arrow).to = new Vector3 (1.2f, 1.2f, 1);
		arrow.SetActive (true);
		return arrow;
	}
}
