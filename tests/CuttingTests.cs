/*
 * Runs xUnit tests of the cutting scene on the engine harness inherited from EngineTest. Open sets
 * the fruit type, loads the scene name, builds the objects and steps one frame so their start-up
 * runs. The tests check which fruit and banner are shown, cut a fruit through its phases to Next,
 * and check the knife turning horizontal. They also check that stray triggers are ignored and that
 * BringToPos moves at its speed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CuttingTests : EngineTest
{
	CuttingScene s;

	void Open (FruitsType fruit)
	{
		// The fruit type is set before Build so the manager reads it at start. The tests expect
		// fruits_5 to show index 4, fruits_8 to show index 7, and fruits_0_not_chosen to show
		// index 0.
		GameManager.Instance.SetFruitsType (fruit);
		SceneManager.LoadScene ("scene_2_Cutting");
		s = CuttingScene.Build ();
		StandIn.Step ();
	}

	/// <summary>
	/// The positions only need to agree within 1e-4 world units.
	/// </summary>
	static void Near (Vector3 a, Vector3 b) { Assert.True (Vector3.Distance (a, b) < 1e-4f, a + " " + b); }

	bool Shows (int p) { return s.Phase (p).gameObject.activeSelf; }

	void Cut (int p)
	{
		s.Stroke (p);
		// A stroke's cut and the knife's return fit in 4 of the time units that Step advances.
		StandIn.Run (4);
	}

	[Fact]
	public void CutsAFruitThroughAllItsPhasesToNext ()
	{
		Open (FruitsType.fruits_5_strawberries);
		Assert.Equal (new[] { 4 }, Enumerable.Range (0, 8).Where (i => s.fruits[i].gameObject.activeSelf));
		Assert.False (s.next.activeSelf);
		// Without a premium or no-ads key the banner stays visible.
		Assert.True (s.banner.activeSelf);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "gameFlowSendAnalytics" && (string)c.Args[0] == "scene_2_Cutting");
		// The loop covers p = 0, 1, 2: three strokes reveal phases 1, 2 and 3, and the last phase
		// is never stroked.
		for (int p = 0; p < CuttingScene.Phases - 1; p++)
		{
			s.Stroke (p);
			// The 600-step cap ends a stroke that never hides its phase, so the assert that
			// follows fails instead of the test hanging.
			for (int i = 0; Shows (p) && i < 600; i++)
				StandIn.Step ();
			Near (s.Phase (p).Find ("KnifeBottomPos").position, s.knife.transform.position);
			Assert.True (Shows (p + 1));
			// Waiting 3 units lets the knife come back before the next stroke.
			StandIn.Run (3);
		}
		Assert.True (s.next.activeSelf);
		// After the cut into phase 3 the knife rests at start2, the horizontal start spot, with
		// dragging and the pulse switched off.
		Near (s.start2.position, s.knife.transform.position);
		Assert.False (s.knife.GetComponent<CupcakeDragDropItem> ().enabled);
		Assert.False (s.knife.GetComponentInChildren<TweenScale> ().enabled);
		// The one logged error allowed is this message. Any other error fails the test.
		Assert.All (StandIn.Errors, e => Assert.Equal ("Cannot load game data!", e));
		UICamera.Click (s.next);
		StandIn.Step ();
		Assert.Equal ("scene_3_Cake", SceneManager.GetActiveScene ().name);
	}

	[Theory]
	[InlineData (FruitsType.fruits_0_not_chosen, "cupcake-premium", 0)]
	[InlineData (FruitsType.fruits_8_plum, "cupcake-no-ads", 7)]
	public void StartShowsTheFruitAndNoBannerForPremiumOrNoAds (FruitsType fruit, string key, int shown)
	{
		PlayerPrefs.SetInt (key, 1);
		Open (fruit);
		Assert.Equal (new[] { shown }, Enumerable.Range (0, 8).Where (i => s.fruits[i].gameObject.activeSelf));
		Assert.False (s.banner.activeSelf);
	}

	[Fact]
	public void TheKnifeTurnsHorizontalAtItsPhase ()
	{
		Open (FruitsType.fruits_1_apples);
		Cut (0);
		// After the first cut the knife is back at start1 and still vertical.
		Near (s.start1.position, s.knife.transform.position);
		Assert.True (s.manager.spriteKnife1.enabled);
		Cut (1);
		// Cutting phase 1 reveals phase 2, which equals Horizontal, so the vertical box turns off
		// and the horizontal box turns on.
		Assert.Equal (new[] { false, true }, s.knife.GetComponents<BoxCollider> ().Select (b => b.enabled));
		Assert.False (s.manager.spriteKnife1.enabled);
		Assert.True (s.manager.spriteKnife2.enabled);
		Near (s.start2.position, s.knife.transform.position);
		Assert.True (s.knife.GetComponent<CupcakeDragDropItem> ().enabled);
	}

	[Fact]
	public void ATriggerDuringAStrokeOrWithoutATopIsIgnored ()
	{
		Open (FruitsType.fruits_1_apples);
		// The trigger comes from a collider that has no KnifeTopPos, and it must not start a cut.
		s.knife.SendMessage ("OnTriggerEnter2D", SceneHost.Make ("Board", null, typeof (PolygonCollider2D)).GetComponent<Collider2D> ());
		s.Stroke (0);
		StandIn.Run (0.1f);
		// This touch arrives 0.1 units into a stroke that is already running.
		s.Touch (0);
		for (int i = 0; Shows (0) && i < 600; i++)
			StandIn.Step ();
		StandIn.Step ();
		// A touch of the next phase while the knife is still returning must be ignored: phase 1
		// stays shown and the knife ends back at start1, ready again.
		s.Touch (1);
		StandIn.Run (4);
		Assert.True (Shows (1));
		Near (s.start1.position, s.knife.transform.position);
		Assert.True (s.knife.GetComponent<CupcakeDragDropItem> ().enabled);
		Assert.True (s.knife.GetComponentInChildren<TweenScale> ().enabled);
		Cut (1);
		Assert.True (Shows (2));
	}

	public class Listener : MonoBehaviour
	{
		public string got;
		/// <summary>
		/// BringToPos reaches this through a message carrying the mover's tag.
		/// </summary>
		void BringToPosEnd (string tag) { got = tag; }
	}

	[Fact]
	public void BringToPosMovesAtItsSpeedWithoutCollidersAndTellsItsListenerWithItsTag ()
	{
		GameObject go = SceneHost.Make ("Mover", null, typeof (BringToPos), typeof (PolygonCollider2D));
		go.tag = "knife";
		BringToPos b = go.GetComponent<BringToPos> ();
		b.bNo2DCollidersInAction = true;
		Listener listener = SceneHost.Make<Listener> ("Listener", null);
		b.goNotifyOnEnd = listener.gameObject;
		StandIn.Step ();
		// With speed -1 the mover covers 0.2 in a 0.1 step, which is 2 per unit. The
		// BringToStartPos right after does not turn it away from (1,0).
		b.BringToPosition (new Vector3 (1, 0), -1);
		b.BringToStartPos ();
		StandIn.Step (0.1f);
		Assert.Equal (new Vector3 (0.2f, 0), go.transform.position);
		Assert.False (go.GetComponent<Collider2D> ().enabled);
		StandIn.Step (0.5f);
		// The end is not reported during the 0.5 step, only on the step after it, and it carries
		// the tag "knife".
		Assert.Null (listener.got);
		StandIn.Step ();
		Assert.Equal ("knife", listener.got);
		Assert.True (go.GetComponent<Collider2D> ().enabled);

		listener.got = null;
		go.transform.position = new Vector3 (0.0009f, 0);
		b.BringToStartPos ();
		// From 0.0009 away, a 0.0001 step already lands exactly on zero and reports the end.
		StandIn.Step (0.0001f);
		Assert.Equal (Vector3.zero, go.transform.position);
		Assert.Equal ("knife", listener.got);
		// An explicit speed of 0.5 moves 0.05 in 0.1.
		b.BringToPosition (new Vector3 (0, 1), 0.5f);
		StandIn.Step (0.1f);
		Assert.Equal (new Vector3 (0, 0.05f), go.transform.position);
	}
}
