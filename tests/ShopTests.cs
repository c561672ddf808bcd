using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests : EngineTest
{
	/// <summary>
	/// Set by the sceneLoaded handler in Open. Every helper below reads it, so Open must run first.
	/// </summary>
	ShopScene shop;

	ShopScene Open ()
	{
		// Each call adds one more handler, and it only fills the field when scene_1_Shop loads.
		// Open returns whatever the field holds after one StandIn.Step.
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "scene_1_Shop") shop = ShopScene.Build (); };
		SceneManager.LoadScene ("scene_1_Shop");
		StandIn.Step ();
		return shop;
	}

	/// <summary>
	/// Transform.Find returns null when no child has that name, so a wrong index throws a
	/// NullReferenceException here.
	/// </summary>
	GameObject Item (GameObject grid, int i) { return grid.transform.Find ("Item" + i).gameObject; }
	void Drop (GameObject grid, int i) { UICamera.DragAndDrop (Item (grid, i), shop.basket.gameObject); }
	/// <summary>
	/// For example, Line ("Eggs") looks up the basket child LineEggs and reports whether its
	/// UISprite is enabled.
	/// </summary>
	bool Line (string name) { return shop.basket.transform.Find ("Line" + name).GetComponent<UISprite> ().enabled; }

	void DropProducts ()
	{
		// Products run from Item1 to Item5. All five are needed before Next can show.
		for (int i = 1; i <= 5; i++)
			Drop (shop.productsGrid, i);
	}

	[Fact]
	public void ABasketWithFlourProductsAndACuttableFruitLeadsToCutting ()
	{
		Open ();
		Drop (shop.flourGrid, 2);
		DropProducts ();
		Drop (shop.fruitsGrid, 3);
		StandIn.Step ();

		Assert.Equal (2, GameManager.Instance.GetFlourType ());
		Assert.Equal (FruitsType.fruits_3_peaches, GameManager.Instance.GetFruitsType ());
		Assert.True (new[] { "Flour", "Eggs", "Milk", "Butter", "Sugar", "Salt", "Fruits" }.All (Line));
		// Unity adds "(Clone)" on each Instantiate, so the flour in the basket is a copy of a
		// copy.
		Assert.NotNull (shop.basket.transform.Find ("Item2(Clone)(Clone)"));
		// Once a flour sits in the basket, its grid item no longer takes drags.
		Assert.False (Item (shop.flourGrid, 2).GetComponent<BoxCollider> ().enabled);
		Assert.True (shop.next.activeSelf);

		UICamera.Click (shop.next);
		StandIn.Step ();
		Assert.Equal ("scene_2_Cutting", SceneManager.GetActiveScene ().name);
		// The chosen flour type is still set after the scene change.
		Assert.Equal (2, GameManager.Instance.GetFlourType ());
	}

	[Fact]
	public void NextShowsOnlyWithFlourAndAllFiveProductsAndSkipsCuttingWithoutACuttableFruit ()
	{
		Open ();
		Drop (shop.flourGrid, 1);
		for (int i = 1; i <= 4; i++)
			Drop (shop.productsGrid, i);
		// With a flour and only four products, Next stays hidden.
		Assert.False (shop.next.activeSelf);
		Drop (shop.productsGrid, 5);
		// Fruit 10 is not a cuttable fruit, so Next leads to scene_3_Cake and skips cutting.
		Drop (shop.fruitsGrid, 10);
		Assert.True (shop.next.activeSelf);

		UICamera.Click (shop.next);
		StandIn.Step ();
		Assert.Equal ("scene_3_Cake", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void ASecondFlourReplacesTheFirstAndEnablesItsButtonAgain ()
	{
		Open ();
		Drop (shop.flourGrid, 1);
		Drop (shop.flourGrid, 4);
		StandIn.Step ();

		Assert.Equal (4, GameManager.Instance.GetFlourType ());
		// Exactly one flour-tagged item may be in the basket after the swap.
		Assert.Single (shop.basket.GetComponentsInChildren<CupcakeDragDropItem> (), c => c.CompareTag ("Flour"));
		Assert.True (Item (shop.flourGrid, 1).GetComponent<BoxCollider> ().enabled);
		Assert.False (Item (shop.flourGrid, 4).GetComponent<BoxCollider> ().enabled);
	}

	[Fact]
	public void ALockedFlourCantBeDroppedAndOpensTheUnlockDialog ()
	{
		Open ();
		Drop (shop.flourGrid, 7);
		// -1 means no flour has been chosen.
		Assert.Equal (-1, GameManager.Instance.GetFlourType ());
		Assert.False (Line ("Flour"));

		UICamera.Click (Item (shop.flourGrid, 7));
		Assert.True (shop.unlockDialog.activeSelf);
		StandIn.Step ();
		// While the dialog is open, the scroll views that hold the grids stop taking input.
		Assert.False (shop.flourGrid.transform.parent.GetComponent<BoxCollider> ().enabled);
		Assert.False (shop.productsGrid.transform.parent.GetComponent<BoxCollider> ().enabled);
	}

	[Theory]
	[InlineData ("cupcake-premium")]
	[InlineData ("flours_unlocked")]
	public void PremiumOrTheFlourUnlockOpensEveryFlour (string key)
	{
		PlayerPrefs.SetInt (key, 1);
		Open ();
		Assert.All (Enumerable.Range (1, 9), i => Assert.False (Item (shop.flourGrid, i).GetComponent<UIButtonCustom> ().isLocked));
	}

	[Fact]
	public void SavedDataUnlocksAFlourForTheShopOnly ()
	{
		// Written before Open so the shop load can read it. The scene_1_Shop entry should free
		// flour 8, while the scene_4_Filling entry leaves flour 9 locked.
		Directory.CreateDirectory (Path.Combine (persistent, "StramingAssets"));
		File.WriteAllText (Path.Combine (persistent, "StramingAssets", "data.txt"),
			"{\"Items\":[{\"sceneName\":\"scene_1_Shop\",\"spriteName\":\"maka_08\",\"locked\":false}," +
			"{\"sceneName\":\"scene_4_Filling\",\"spriteName\":\"maka_09\",\"locked\":false}]}");
		Open ();
		Drop (shop.flourGrid, 8);
		Assert.Equal (8, GameManager.Instance.GetFlourType ());
		Assert.True (Item (shop.flourGrid, 9).GetComponent<UIButtonCustom> ().isLocked);
	}

	[Fact]
	public void AfterThreeIdleSecondsTheFirstMissingIngredientPulsesAndADragStopsTheHint ()
	{
		Open ();
		Drop (shop.flourGrid, 1);
		StandIn.Run (3.5f);
		TweenScale eggs = Item (shop.productsGrid, 1).transform.Find ("Sprite").GetComponent<TweenScale> ();
		Assert.True (eggs.enabled);
		Assert.True (shop.hand.goHand.activeSelf);
		// The hand tween runs from the eggs sprite to the basket product spot, both in the hand's
		// local space.
		Assert.Equal (shop.hand.transform.InverseTransformPoint (eggs.transform.position), shop.hand.tweenPosition.from);
		Assert.Equal (shop.hand.transform.InverseTransformPoint (shop.basket.transProductPos.position), shop.hand.tweenPosition.to);

		Drop (shop.productsGrid, 1);
		Assert.False (eggs.enabled);
		Assert.False (shop.hand.goHand.activeSelf);
	}

	[Fact]
	public void TheHintPointsAtTheScrollArrowWhenTheMissingProductIsOutOfView ()
	{
		Open ();
		Drop (shop.flourGrid, 1);
		for (int i = 1; i <= 4; i++)
			Drop (shop.productsGrid, i);
		StandIn.Run (3.5f);
		// With products 1 to 4 in the basket, the fifth is out of view, so the right arrow pulses
		// instead.
		GameObject right = GameObject.Find ("ProductScrollViewRight");
		Assert.True (right.GetComponent<TweenScale> ().enabled);
		Assert.True (shop.hand.goHand.activeSelf);
	}

	[Fact]
	public void AScrollClickMovesTheGridOneStepWithinItsBoundsAndStopsTheHint ()
	{
		Open ();
		Transform view = shop.flourGrid.transform.parent;
		StandIn.Run (3.5f);
		Assert.True (shop.hand.goHand.activeSelf);
		for (int click = 1; click <= 8; click++)
		{
			UICamera.Click (shop.flourRight);
			StandIn.Run (1f);
			// Each click moves the view by -150 until it reaches -750: click 1 gives -150, click 5
			// gives -750, and clicks 6 to 8 stay at -750. The check uses 2 decimal places.
			Assert.Equal (System.Math.Max (-150f * click, -750f), view.localPosition.x, 2);
		}
		Assert.False (shop.hand.goHand.activeSelf);
	}

	[Fact]
	public void TheBannerShowsWithoutPremiumOrNoAdsAndAnalyticsNameTheScene ()
	{
		Open ();
		Assert.True (shop.banner.activeSelf);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "loadBanner");
		// AndroidDevice.Calls records each native call, and Args[0] holds the scene name sent to
		// analytics.
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "gameFlowSendAnalytics" && (string)c.Args[0] == "scene_1_Shop");
	}

	[Fact]
	public void NoBannerWithNoAds ()
	{
		PlayerPrefs.SetInt ("cupcake-no-ads", 1);
		Open ();
		Assert.False (shop.banner.activeSelf);
		Assert.DoesNotContain (AndroidDevice.Calls, c => c.Method == "loadBanner");
	}
}
