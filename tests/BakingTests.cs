using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BakingTests : EngineTest
{
	BakingScene s;

	void Open ()
	{
		SceneManager.LoadScene ("scene_5_Baking");
		s = BakingScene.Build ();
		// One step gives the new components their first frame.
		StandIn.Step ();
	}

	void IntoOven ()
	{
		// Clicks the door handle and waits a second, drags the tray onto the oven, then waits
		// another second.
		UICamera.Click (s.handle);
		StandIn.Run (1);
		UICamera.DragAndDrop (s.tray, s.oven);
		StandIn.Run (1);
	}

	// Switches the oven on, lets it heat past the reading and switches it off.
	void Bake (float reading)
	{
		UICamera.Click (s.onOff);
		// Stops on the first frame whose reading is at or above the target.
		while (s.Reading < reading)
			StandIn.Step ();
		UICamera.Click (s.onOff);
		StandIn.Run (0.1f);
	}

	/// <summary>
	/// Reads cake i on the in-oven tray, not the one the player drags.
	/// </summary>
	UISprite Cake (int i) { return s.trayInOven.transform.Find ("Cup" + i + "/Cake").GetComponent<UISprite> (); }
	/// <summary>
	/// GameObject.Find returns only active objects, so this is true only when the object under UI
	/// Root is showing.
	/// </summary>
	bool Shown (string name) { return GameObject.Find ("UI Root/" + name) != null; }

	[Fact]
	public void APerfectBakeRunsToNext ()
	{
		// Flour type and cup sprite are set before Open, and the built tray picks them up.
		GameManager.Instance.SetFlourType (4);
		GameManager.Instance.SetCupSprite (2, "Foremka_07");
		Open ();
		Assert.Equal ("Foremka_07", s.tray.transform.Find ("Cup2").GetComponent<UISprite> ().spriteName);
		Assert.Equal (GameManager.Instance.GetCakeColor (), Cake (3).color);
		// Dropping onto the closed oven and pressing the switch do nothing: the tray stays out,
		// the switch stays off and the oven stays on frame 0.
		UICamera.DragAndDrop (s.tray, s.oven);
		UICamera.Click (s.onOff);
		StandIn.Run (1);
		Assert.False (s.trayInOven.activeSelf);
		Assert.False (s.manager.buttonOn.activeSelf);
		Assert.Equal (0, s.anim.frameIndex);

		IntoOven ();
		Assert.True (s.trayInOven.activeSelf);
		Assert.Equal (7, s.anim.frameIndex);
		// A reading of 60 gives the perfect result, and the switch collider is turned off
		// afterwards.
		Bake (60);
		Assert.All (Enumerable.Range (0, 4), i => Assert.Equal ("decorating_muffin_04_jablko", Cake (i).spriteName));
		Assert.True (Shown ("LabelPerfect"));
		Assert.False (s.onOff.GetComponent<BoxCollider> ().enabled);
		UICamera.Click (s.next);
		Assert.Equal ("scene_6_Decorating", SceneManager.GetActiveScene ().name);
		// The only error logged during the run is the game-data load message.
		Assert.Equal (new[] { "Cannot load game data!" }, StandIn.Errors);
	}

	[Fact]
	public void ABurntBakeLetsThePlayerBakeAgainFromRawDough ()
	{
		GameManager.Instance.SetFlourType (8);
		Open ();
		IntoOven ();
		// A reading of 100 burns every cake, resets the reading to 0 and moves the hand onto the
		// switch.
		Bake (100);
		Assert.All (Enumerable.Range (0, 4), i => Assert.Equal ("muffin_spalony", Cake (i).spriteName));
		Assert.True (Shown ("LabelBurned"));
		Assert.False (Shown ("LabelPerfect") || s.next.activeSelf);
		Assert.Equal (0, s.Reading);
		Assert.Equal (s.onOff.transform.position, s.hand.transform.position);

		// Clicking the switch after a burn clears the label and restores raw dough with the cake
		// colour.
		UICamera.Click (s.onOff);
		StandIn.Run (0.05f);
		Assert.False (Shown ("LabelBurned"));
		Assert.All (Enumerable.Range (0, 4), i => Assert.Equal ("filling_ciasto_09", Cake (i).spriteName));
		Assert.Equal (GameManager.Instance.GetCakeColor (), Cake (0).color);
		UICamera.Click (s.onOff);
		Bake (60);
		Assert.Equal ("decorating_muffin_08_czekolada", Cake (1).spriteName);
		Assert.True (s.next.activeSelf);
	}

	[Fact]
	public void SwitchingOffBelowFortyAsksToSwitchOnAgain ()
	{
		Open ();
		IntoOven ();
		// Stopping at 20 shows the not-baked label and puts the hand on the switch while the cakes
		// stay raw.
		Bake (20);
		Assert.True (Shown ("LabelNotBaked"));
		Assert.True (s.hand.activeSelf);
		Assert.Equal (s.onOff.transform.position, s.hand.transform.position);
		Assert.Equal ("filling_ciasto_09", Cake (0).spriteName);
		Assert.False (Shown ("OvenLight") || s.next.activeSelf);
		float reading = s.Reading;

		// Switching on again continues from the kept reading, which is still under 40 after one
		// step.
		UICamera.Click (s.onOff);
		StandIn.Step ();
		Assert.False (Shown ("LabelNotBaked") || s.hand.activeSelf);
		Assert.True (Shown ("OvenLight"));
		Assert.True (s.Reading >= reading && s.Reading < 40);
	}

	[Fact]
	public void At130TheOvenSwitchesItselfOffBurnt ()
	{
		Open ();
		IntoOven ();
		UICamera.Click (s.onOff);
		// The switch is never clicked off, so this loop ends only when the oven turns itself off.
		while (s.manager.buttonOn.activeSelf)
			StandIn.Step ();
		Assert.True (s.Reading >= 130);
		Assert.True (Shown ("OnOff/ButtonOff") && Shown ("LabelBurned"));
		Assert.False (Shown ("OvenLight") || Shown ("BakingManager/BakingSound"));
		Assert.Equal ("muffin_spalony", Cake (2).spriteName);
		// After a second the burned label has faded fully in. One more step resets the reading and
		// re-enables the switch.
		StandIn.Run (1);
		Assert.Equal (1, s.manager.labelBurned.GetComponent<UILabel> ().alpha, 2);
		StandIn.Step ();
		Assert.Equal (0, s.Reading);
		Assert.True (s.onOff.GetComponent<BoxCollider> ().enabled);
	}

	[Fact]
	public void TheOvenStepsOneFrameAFrameAtItsRateAndHoldsOnTheLast ()
	{
		Open ();
		UICamera.Click (s.handle);
		// Two steps of 0.06 s give frame 0, then frame 1 at 0.12 s. A single 2 s step advances
		// only one more frame, so the animation moves at most one frame per update.
		StandIn.Step (0.06f);
		Assert.Equal (0, s.anim.frameIndex);
		StandIn.Step (0.06f);
		Assert.Equal (1, s.anim.frameIndex);
		StandIn.Step (2f);
		Assert.Equal (2, s.anim.frameIndex);
		StandIn.Step (0.01f);
		UICamera.Click (s.handle);
		StandIn.Run (1);
		Assert.Equal ("piekarnik_03", s.oven.GetComponent<UISprite> ().spriteName);
		Assert.True (s.hand.activeSelf);

		// With the manager disabled after the drop, two seconds of running leave the oven on the
		// last frame, 7.
		UICamera.DragAndDrop (s.tray, s.oven);
		StandIn.Step ();
		s.manager.enabled = false;
		StandIn.Run (2);
		Assert.Equal (7, s.anim.frameIndex);
		Assert.Equal ("piekarnik_07", s.oven.GetComponent<UISprite> ().spriteName);
	}
}
