/*
 * Drives the filling scene through its UI the way a player would. Each test loads scene_4_Filling
 * and builds its manager with FillingScene.Build. It then drags shelf items onto targets, clicks
 * cups and buttons, and lets time pass with StandIn.Run before asserting on the manager's fields.
 * The lookup helpers read m, so they work only after Open. ChooseAndGoOn is the shared path from
 * choosing four cups to the pouring phase, and three of the tests use it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FillingTests : EngineTest
{
	FillingManager m;

	void Open ()
	{
		SceneManager.LoadScene ("scene_4_Filling");
		m = FillingScene.Build ();
		StandIn.Step ();
	}

	/// <summary>
	/// Item names are padded to two digits, so Item (2) finds "Item02" and Item (56) finds
	/// "Item56"; target names are not padded.
	/// </summary>
	GameObject Item (int i) { return m.ContainterCups.transform.Find ("Item" + i.ToString ("00")).gameObject; }
	GameObject Target (int i) { return m.transform.Find ("Target" + i).gameObject; }
	GameObject Cup (int i) { return m.arrSpriteTarget[i].gameObject; }
	UISprite Cake (int i) { return Cup (i).transform.Find ("Cake").GetComponent<UISprite> (); }
	/// <summary>
	/// A control counts as taking input when its BoxCollider is enabled; an object without a
	/// BoxCollider makes this throw.
	/// </summary>
	static bool On (GameObject go) { return go.GetComponent<BoxCollider> ().enabled; }

	// Items 2..5 onto the four targets, then Next brings the bowl in.
	void ChooseAndGoOn ()
	{
		for (int i = 0; i < 4; i++)
			UICamera.DragAndDrop (Item (i + 2), Target (i));
		UICamera.Click (m.goNext);
		StandIn.Run (1);
	}

	/// <summary>
	/// The position tween holds local coordinates, so both world points go through the
	/// HandManager's transform first; Unity's Vector3 == is approximate, which absorbs float error
	/// from that conversion.
	/// </summary>
	void Hint (Vector3 from, Vector3 to)
	{
		HandManager h = m.handManager;
		Assert.True (h.goHand.activeSelf);
		Assert.True (h.tweenPosition.from == h.transform.InverseTransformPoint (from) && h.tweenPosition.to == h.transform.InverseTransformPoint (to));
	}

	[Fact]
	public void FourCupsAreChosenAndFilledToTheNextScene ()
	{
		// The flour is set before Open, so the colour the scene gives the cakes and the bowl
		// particles can be compared with GetCakeColor.
		GameManager.Instance.SetFlourType (4);
		Open ();
		Color cake = GameManager.Instance.GetCakeColor ();
		Assert.Equal (56, m.ContainterCups.transform.childCount);
		Assert.Equal ("Foremka_Buzka_10", Item (56).GetComponentInChildren<UISprite> ().spriteName);
		Assert.True (Cake (3).color == cake && m.goBowl.GetComponentInChildren<ParticleSystem> ().main.startColor.color == cake);
		Assert.All (m.arrSpriteTarget, s => Assert.Equal ("", s.spriteName));
		ChooseAndGoOn ();
		// Target 3 received Item (5), so both the target sprite and the cup recorded in
		// GameManager read "Foremka_05".
		Assert.Equal ("Foremka_05", m.arrSpriteTarget[3].spriteName);
		Assert.Equal ("Foremka_05", GameManager.Instance.GetCupSprite (3));
		Assert.False (m.goShelf.activeSelf || m.goNext.activeSelf);
		Assert.Equal (Vector3.zero, m.goBowl.transform.position);
		for (int i = 0; i < 4; i++)
		{
			UICamera.Click (Cup (i));
			StandIn.Run (7);
			// The check expects each fill to have ended within seven seconds, with the cake at
			// full scale.
			Assert.True (Cake (i).color == cake && Cake (i).transform.localScale == Vector3.one);
		}
		UICamera.Click (m.goNext);
		StandIn.Step ();
		Assert.Equal ("scene_5_Baking", SceneManager.GetActiveScene ().name);
		// The whole run, scene change included, must log exactly this one error.
		Assert.Equal (new[] { "Cannot load game data!" }, StandIn.Errors);
	}

	[Fact]
	public void ALockedCupIsRefusedAndItsClickOpensTheUnlockDialog ()
	{
		Open ();
		Assert.False (Item (10).GetComponent<UIButtonCustom> ().isLocked);
		// Item 11 is the first locked item, so the drop is refused: target 0 stays blank and cup 0
		// keeps GameManager's default sprite.
		UICamera.DragAndDrop (Item (11), Target (0));
		Assert.Equal ("", m.arrSpriteTarget[0].spriteName);
		Assert.Equal ("Foremka_03", GameManager.Instance.GetCupSprite (0));
		UICamera.Click (Item (11));
		StandIn.Step ();
		Assert.True (m.unlockDialog.activeSelf);
		Assert.False (m.handManager.IsChecking ());
	}

	[Theory]
	[InlineData ("cupcake-premium", 56)]
	[InlineData ("cups_unlocked", 56)]
	[InlineData ("saved", 11)]
	public void PremiumTheCupsPurchaseAndSavedDataUnlockCups (string source, int unlocked)
	{
		// Saved data unlocks only Foremka_11, because the second entry belongs to another scene
		// and the third is still locked. That turns the ten default unlocked items into eleven.
		// Either PlayerPrefs key unlocks all 56.
		if (source == "saved")
		{
			var saved = new[] { ("scene_4_Filling", "Foremka_11", false), ("scene_6_Decorating", "Foremka_12", false), ("scene_4_Filling", "Foremka_13", true) };
			Directory.CreateDirectory (persistent + "/StramingAssets");
			File.WriteAllText (persistent + "/StramingAssets/data.txt", JsonHelper.ToJson (saved.Select (e =>
				new LockedItemsDataCollection.ArrayEntry { sceneName = e.Item1, spriteName = e.Item2, locked = e.Item3 }).ToArray ()));
		}
		else
			PlayerPrefs.SetInt (source, 1);
		Open ();
		Assert.Equal (unlocked, m.ContainterCups.GetComponentsInChildren<UIButtonCustom> ().Count (b => !b.isLocked));
		// Item (unlocked) is the last unlocked item, for example Item (11) with saved data, and
		// the drop must now be accepted.
		UICamera.DragAndDrop (Item (unlocked), Target (0));
		Assert.Equal (Item (unlocked).GetComponentInChildren<UISprite> ().spriteName, m.arrSpriteTarget[0].spriteName);
	}

	[Fact]
	public void PrevPhaseUndoesTheFillsButBackAndPrevAreShutMidFill ()
	{
		StandIn.DeviceType = DeviceType.Handheld;
		Open ();
		ChooseAndGoOn ();
		UICamera.Click (Cup (0));
		StandIn.Step ();
		// PrevPhase arrives while cup 0 is still filling, and the shelf must not come back at
		// once.
		m.SendMessage ("PrevPhase", "");
		Assert.False (m.goShelf.activeSelf);
		StandIn.Run (1.5f);
		// Mid-fill the prev, back and menu controls and the other cups are off. After 7.5 seconds
		// in all they are on again, with cup 0's cake shown and cup 0 itself no longer clickable.
		Assert.False (On (m.goPrev) || m.backAndroid.activeSelf || On (m.backToMenu) || On (Cup (1)));
		StandIn.Run (6);
		Assert.True (On (m.goPrev) && m.backAndroid.activeSelf && On (m.backToMenu) && On (Cup (1)) && Cake (0).enabled);
		Assert.False (On (Cup (0)));
		UICamera.Click (m.goPrev);
		// Going back restores the shelf, with target 0 taking input again, and hides the cake. It
		// also moves the bowl to bowlRemovePos and keeps Item (2)'s sprite on target 0.
		Assert.True (m.goShelf.activeSelf && m.goButtonLeft.activeSelf && m.goNext.activeSelf && On (Target (0)));
		Assert.False (Cake (0).enabled || On (Cup (1)));
		Assert.Equal (m.bowlRemovePos.position, m.goBowl.transform.position);
		Assert.Equal ("Foremka_02", m.arrSpriteTarget[0].spriteName);
		UICamera.Click (m.goNext);
		// Next re-enables cup 0's collider after the undo.
		Assert.True (On (Cup (0)));
	}

	[Fact]
	public void TheHandLeadsFromAVisibleCupOrToTheArrowThenBesideTheFirstUnfilledCup ()
	{
		Open ();
		UICamera.DragAndDrop (Item (1), Target (0));
		StandIn.Run (3.2f);
		// With only target 0 filled, the hint runs from the shelf's Item 1 to just below Cup (1).
		Hint (Item (1).transform.position, Cup (1).transform.position + Vector3.down * 0.1f);
		for (int i = 0; i < 3; i++)
		{
			UICamera.Click (m.goButtonRight);
			StandIn.Run (1.5f);
		}
		// After three scrolls right the hand is hidden. Four seconds later it points at the left
		// arrow with a fading tween, with from and to at the same point.
		Assert.False (m.handManager.goHand.activeSelf);
		StandIn.Run (4);
		Vector3 left = m.goButtonLeft.transform.position;
		Hint (left, left);
		Assert.True (m.handManager.tweenAlpha.enabled);
		ChooseAndGoOn ();
		for (int i = 0; i < 2; i++)
		{
			// Each hint slides from 0.15 to the right of a point just above the first unfilled cup
			// to that point. After cup 0 is clicked, the next hint is checked only after ten
			// seconds.
			StandIn.Run (i == 0 ? 3.5f : 10);
			Vector3 cup = Cup (i).transform.position + Vector3.up * 0.1f;
			Hint (cup + Vector3.right * 0.15f, cup);
			UICamera.Click (Cup (i));
		}
	}
}
