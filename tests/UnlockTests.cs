/*
 * Checks the unlock dialog that locked flours open: its texts and prices, how it opens and closes,
 * paid purchases through AndroidDevice, and video rewards saved to a data file and read again
 * after a restart. Each test opens the shop through UnlockScene.Open. Some tests also add a cloned
 * creams grid, so a flour purchase can be told apart from a premium one.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class UnlockTests : EngineTest
{
	ShopScene shop;
	/// <summary>
	/// Dialog children are reached by path under unlockDialog, for example
	/// "BuyButton/ButtonSprite".
	/// </summary>
	GameObject Dialog (string name) { return shop.unlockDialog.transform.Find (name).gameObject; }
	UIButtonCustom Flour (int i) { return shop.flourGrid.transform.Find ("Item" + i).GetComponent<UIButtonCustom> (); }
	string Text (string label) { return Dialog (label).GetComponent<UILabel> ().text; }
	void Click (int flour) { UICamera.Click (Flour (flour).gameObject); }
	/// <summary>
	/// Passes if any recorded launchPurchase call has the given SKU as its first argument.
	/// </summary>
	void Asked (string sku) { Assert.Contains (AndroidDevice.Calls, c => c.Method == "launchPurchase" && (string)c.Args[0] == sku); }

	[Fact]
	public void ALockedItemOpensTheUnlockDialogAfterHidingTheOtherDialogs ()
	{
		shop = UnlockScene.Open ();
		GameObject other = SceneHost.Make ("RateDialog", shop.flourGrid.transform.root);
		// Replaces the manager's dialog list, so opening the unlock dialog has to hide the other
		// dialog.
		Object.FindObjectOfType<DialogsManager> ().dialogs = new[] { shop.unlockDialog, other };
		Click (7);
		Assert.True (shop.unlockDialog.activeSelf);
		Assert.False (other.activeSelf);
	}

	[Fact]
	public void TheDialogTakesItsTextsFromLanguagesXmlAndItsPricesFromPreferences ()
	{
		// Prices are stored before Open, and the dialog labels must show them unchanged.
		Preferences.SetString (GameManager.Price_SKU_Flours, "0,99 €");
		Preferences.SetString (GameManager.Price_SKU_Premium, "4,99 €");
		shop = UnlockScene.Open ();
		Click (6);
		Assert.Equal ("Watch a video to unlock this item", Text ("LabelAdReward"));
		Assert.Equal ("Unlock everything and remove ads", Text ("LabelBuyPremium"));
		Assert.Equal ("Unlock all flours", Text ("LabelUnlockAll"));
		Assert.Equal ("0,99 €", Text ("LabelItemsPrice"));
		Assert.Equal ("4,99 €", Text ("LabelPremiumPrice"));
		Assert.Equal ("panel_kupna_button_03", Dialog ("BuyButton/ButtonSprite").GetComponent<UISprite> ().spriteName);
	}

	[Fact]
	public void OnARussianDeviceTheDialogOpensAgainWithTheBitmapFontOnItsLabels ()
	{
		StandIn.SystemLanguage = SystemLanguage.Russian;
		shop = UnlockScene.Open ();
		// Three clicks open, close and open again, so the dialog is left open. Rebuilding the
		// labels on the second open must log no exception.
		for (int i = 0; i < 3; i++)
			Click (7);
		Assert.True (shop.unlockDialog.activeSelf);
		Assert.Equal ("nk15font", Dialog ("LabelAdReward").GetComponent<UILabel> ().font.name);
		Assert.DoesNotContain (StandIn.Errors, e => e.Contains ("Exception"));
	}

	[Fact]
	public void ASecondClickClosesTheDialogAndAnUnlockedItemOpensNothing ()
	{
		shop = UnlockScene.Open ();
		Click (7);
		// Flour 8 is also locked, yet a click while the dialog is open closes it instead of
		// opening it again.
		Click (8);
		Assert.False (shop.unlockDialog.activeSelf);
		// Flour 2 starts unlocked, so clicking it opens no dialog.
		Click (2);
		Assert.False (shop.unlockDialog.activeSelf);
	}

	[Fact]
	public void APurchaseIsRefusedAndTheItemStaysLocked ()
	{
		shop = UnlockScene.Open ();
		Click (7);
		// NextPurchaseSucceeds is not set, so the purchase is refused. The dialog still closes,
		// and flour 7 stays locked and cannot be dragged.
		UICamera.Click (Dialog ("BuyButton"));
		Asked ("buy_flour");
		Assert.False (shop.unlockDialog.activeSelf);
		Assert.True (Flour (7).isLocked);
		Assert.False (Flour (7).GetComponent<UIDragDropItem> ().enabled);
	}

	[Theory]
	[InlineData ("BuyButton", "buy_flour", true)]
	[InlineData ("BuyPremiumButton", "buy_premium", false)]
	public void APaidPurchaseUnlocksTheGridsOfItsTypeAndPremiumUnlocksAll (string button, string sku, bool creamsLocked)
	{
		shop = UnlockScene.Open ();
		GameObject creams = UnlockScene.CreamsGrid (shop);
		Click (7);
		// Set before the click, so this purchase reports success.
		AndroidDevice.NextPurchaseSucceeds = true;
		UICamera.Click (Dialog (button));
		Asked (sku);
		Assert.False (shop.unlockDialog.activeSelf);
		Assert.All (Enumerable.Range (1, 9), i => Assert.False (Flour (i).isLocked));
		// Buying flours leaves the creams grid locked (true), while premium unlocks it too
		// (false).
		Assert.All (creams.GetComponentsInChildren<UIButtonCustom> (), b => Assert.Equal (creamsLocked, b.isLocked));
		Assert.DoesNotContain (StandIn.Errors, e => e.Contains ("Exception"));
	}

	[Theory]
	[InlineData (DeviceType.Desktop, "data.txt")]
	[InlineData (DeviceType.Handheld, "data.json")]
	public void AWatchedVideoUnlocksTheItemAndItStaysUnlockedAfterARestart (DeviceType device, string file)
	{
		StandIn.DeviceType = device;
		shop = UnlockScene.Open ();
		Click (7);
		UICamera.Click (Dialog ("ButtonVideoAd"));
		Assert.False (Flour (7).isLocked);
		Assert.False (shop.unlockDialog.activeSelf);
		// Exactly one file is written: data.txt on Desktop, data.json on Handheld.
		Assert.Equal (new[] { file }, Directory.GetFiles (Path.Combine (persistent, "StramingAssets")).Select (Path.GetFileName));
		SceneManager.LoadScene ("scene_2_Cutting");
		StandIn.Step ();
		// The DataController in the next scene still reports the unlock.
		Assert.False (Object.FindObjectOfType<DataController> ().checkIsLocked ("scene_1_Shop", "maka_07"));

		StandIn.Reset ();
		StandIn.PersistentDataPath = persistent;
		StandIn.DeviceType = device;
		shop = UnlockScene.Open ();
		Assert.False (Flour (7).isLocked);
		Assert.True (Flour (8).isLocked);
		// Only the flour that was rewarded stays unlocked: 8 is still locked.
		Assert.True (Object.FindObjectOfType<DataController> ().checkIsLocked ("scene_1_Shop", "maka_08"));
	}

	[Fact]
	public void AFailedVideoLeavesTheItemLocked ()
	{
		shop = UnlockScene.Open ();
		AndroidDevice.VideoAdFails = true;
		Click (7);
		UICamera.Click (Dialog ("ButtonVideoAd"));
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "showVideoAd");
		Assert.True (Flour (7).isLocked);
		// A failed video writes nothing, so the data folder is never created.
		Assert.False (Directory.Exists (Path.Combine (persistent, "StramingAssets")));
	}

	[Fact]
	public void AMalformedDataFileIsLoggedAndLeavesEveryItemLocked ()
	{
		Directory.CreateDirectory (Path.Combine (persistent, "StramingAssets"));
		File.WriteAllText (Path.Combine (persistent, "StramingAssets", "data.txt"), "{\"Items\":[{\"sceneName\":");
		shop = UnlockScene.Open ();
		Assert.Contains (StandIn.Errors, e => e.Contains ("ArgumentException") && e.Contains ("DataController.LoadGameData"));
		// Range (6, 4) covers flours 6 to 9, and all must stay locked.
		Assert.All (Enumerable.Range (6, 4), i => Assert.True (Flour (i).isLocked));
	}
}
