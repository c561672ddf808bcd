/*
 * Plays the cake scene. Open builds it and sets flour and fruit, Put drops one product and cracks
 * or pours it, and Mix drives the mixer by moving the pointer round its drag centre. Mix keeps its
 * angle in a field, so later calls continue the same circle, and only the first call, at angle 0,
 * drops and presses the mixer. The field s holds the built scene, so each test calls Open first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CakeTests : EngineTest
{
	static readonly string[] Recipe = { "Butter", "Sugar", "Milk", "Flour", "Salt", "Egg1", "Egg2", "Fruits" };
	CakeScene s;
	float angle;

	/// <summary>
	/// Flour and fruit are set after Build but before the first step, which is when the manager
	/// starts.
	/// </summary>
	void Open (int flour, FruitsType fruit)
	{
		SceneManager.LoadScene ("scene_3_Cake");
		s = CakeScene.Build ();
		GameManager.Instance.SetFlourType (flour);
		GameManager.Instance.SetFruitsType (fruit);
		StandIn.Step ();
	}

	/// <summary>
	/// Finds only active objects, by name.
	/// </summary>
	static GameObject P (string name) { return GameObject.Find (name); }

	// Drops the product on the bowl, then cracks it or tips it; falling pieces are moved down as gravity would.
	void Put (string n)
	{
		UICamera.DragAndDrop (P (n), s.bowl);
		// Eggs only need a click. Other products wait 0.6 s (past the 0.5 s tip), are pressed to
		// pour, and get 2.6 s more. Moving dynamic bodies down by 20 carries falling pieces past
		// their Y checkers. The final 3 s let the product return home.
		if (n.StartsWith ("Egg"))
			UICamera.Click (P (n));
		else
		{
			StandIn.Run (0.6f);
			UICamera.Press (P (n), true);
			StandIn.Run (2.6f);
			foreach (Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D> ())
				if (b.bodyType == RigidbodyType2D.Dynamic)
					b.transform.position += Vector3.down * 20;
		}
		StandIn.Run (3);
	}

	void Point (Transform center, float deg)
	{
		// Places the pointer 100 pixels from the centre's screen point in the direction deg.
		UICamera.lastEventPosition = (Vector2)s.ui.WorldToScreenPoint (center.position) + 100 * new Vector2 (Mathf.Cos (deg * Mathf.Deg2Rad), Mathf.Sin (deg * Mathf.Deg2Rad));
	}

	Transform Center { get { return s.mixer.GetComponent<EllipticalDrag> ().transDragCenter; } }

	// Drops the mixer, presses it and moves the pointer round its centre by 30 degrees a frame.
	void Mix (int steps, float by = 30)
	{
		if (angle == 0)
		{
			UICamera.DragAndDrop (s.mixer, s.bowl);
			Point (Center, 0);
			UICamera.Press (s.mixer, true);
		}
		for (int i = 0; i < steps; i++)
		{
			// The angle accumulates across calls. For example, 61 steps of 30° make 1830°, just
			// over five turns.
			Point (Center, angle += by);
			StandIn.Step ();
		}
	}

	[Theory]
	[InlineData (FruitsType.fruits_0_not_chosen)]
	[InlineData (FruitsType.fruits_5_strawberries)]
	public void TheRecipeMixedFiveTurnsShowsNext (FruitsType fruit)
	{
		Open (6, fruit);
		// With no fruit chosen, Fruits is left out and only the first seven products go in.
		foreach (string n in Recipe.Take (fruit == 0 ? 7 : 8))
			Put (n);
		Mix (61);
		Assert.True (s.next.activeSelf);
		Assert.Equal ("cake_ciasto_gotowe_09", s.cake.spriteMakedCake.spriteName);
		Assert.Equal (GameManager.Instance.GetCakeColor (), s.cake.spriteMakedCake.color);
		Assert.True (s.bowl.transform.Find ("Particle").GetComponent<ParticleSystem> ().isPlaying);
		Assert.Equal (new[] { "Cannot load game data!" }, StandIn.Errors);
	}

	[Theory]
	[InlineData (4, FruitsType.fruits_3_peaches, "cake_maka_04")]
	[InlineData (12, FruitsType.fruits_0_not_chosen, "cake_maka_01")]
	public void StartFollowsGameManagersFlourAndFruit (int flour, FruitsType fruit, string flourSprite)
	{
		Open (flour, fruit);
		Color color = GameManager.Instance.GetCakeColor ();
		Assert.Equal (flourSprite, s.cake.spriteFlour.spriteName);
		Assert.Equal (color, s.cake.goFlourInBowl.GetComponent<UISprite> ().color);
		Assert.Equal (color, s.cake.spriteMakedCake.color);
		Assert.Equal (fruit == 0 ? new[] { "FruitType1", "FruitType2" } : new[] { "cake_fruit_3a", "cake_fruit_3b" }, s.cake.goFruitsInBowl.GetComponentsInChildren<UISprite> (true).Select (x => x.spriteName));
		if (fruit != 0)
			Assert.All (s.bigFruits.GetComponentsInChildren<SpriteRenderer> (), r => Assert.Same ((r.name == "FruitType1" ? s.cake.arrSpritesFruits1 : s.cake.arrSpritesFruits2)[2], r.sprite));
	}

	[Fact]
	public void TheHandPointsFromTheNextMissingProduct ()
	{
		Open (1, FruitsType.fruits_2_banans);
		StandIn.Run (1.4f);
		Assert.False (s.cake.goHand.activeSelf);
		StandIn.Run (0.2f);
		foreach (string n in Recipe.Append ("Mixer"))
		{
			// The hand starts 0.15 to the right of each product and exactly on the mixer. The
			// comparison is made in bowl space.
			Vector3 from = P (n).transform.position + (n == "Mixer" ? Vector3.zero : new Vector3 (0.15f, 0));
			Assert.True (s.cake.goHand.activeSelf, n);
			Assert.True (s.bowl.transform.InverseTransformPoint (from) == s.cake.goHand.GetComponent<TweenPosition> ().from, n);
			if (n != "Mixer")
				Put (n);
		}
	}

	[Fact]
	public void ADroppedProductLocksTheOthersAndPoursOnALatePress ()
	{
		Open (1, 0);
		// While Sugar is pending, Milk's drop is refused and Milk stays under Products.
		UICamera.DragAndDrop (P ("Sugar"), s.bowl);
		UICamera.DragAndDrop (P ("Milk"), s.bowl);
		Assert.Same (s.products.transform, P ("Milk").transform.parent);
		// After one press and a second of waiting, Sugar's tip tween is off. Only the later press
		// pours.
		UICamera.Press (P ("Sugar"), true);
		StandIn.Run (1);
		Assert.False (P ("Sugar").GetComponent<TweenRotation> ().enabled);
		UICamera.Press (P ("Sugar"), true);
		StandIn.Run (2);
		// Mid-pour, the sugar in the bowl is between 0.6 and 0.9 in scale and Milk's button is
		// disabled. Afterwards the scale is 1, Sugar is home and Milk's drop is accepted.
		Assert.InRange (s.cake.goSugarInBowl.transform.localScale.x, 0.6f, 0.9f);
		Assert.False (P ("Milk").GetComponent<UIButton> ().isEnabled);
		StandIn.Run (3);
		Assert.Equal (1f, s.cake.goSugarInBowl.transform.localScale.x);
		Assert.True (P ("Sugar").transform.position == P ("SugarHome").transform.position);
		UICamera.DragAndDrop (P ("Milk"), s.bowl);
		Assert.Same (s.bowl.transform, P ("Milk").transform.parent);
	}

	[Fact]
	public void FruitsChosenButNotInAreSentBackAndTheMixerWaits ()
	{
		Open (1, FruitsType.fruits_3_peaches);
		Vector3 start = P ("Fruits").transform.position;
		// A drop on Milk instead of the bowl moves Fruits. Once the other seven products are in,
		// Fruits is back at its start and the mixer stays hidden until Fruits go in.
		UICamera.DragAndDrop (P ("Fruits"), P ("Milk"));
		Assert.False (P ("Fruits").transform.position == start);
		foreach (string n in Recipe.Take (7))
			Put (n);
		Assert.False (s.mixer.activeSelf);
		Assert.True (P ("Fruits").transform.position == start);
		Put ("Fruits");
		Assert.True (s.mixer.activeSelf);
	}

	[Fact]
	public void TheMixerGoesRoundItsEllipseForFiveTurns ()
	{
		Open (1, 0);
		foreach (string n in Recipe.Take (7))
			Put (n);
		// After 3 steps the pointer is at 90°, so the mixer sits 0.05, the short radius, above the
		// centre.
		Mix (3);
		Assert.True (s.mixer.transform.position == Center.position + new Vector3 (0, 0.05f));
		Mix (27);
		// The mixer has now gone 900° forward and 870° back, 1770° in all, short of five turns.
		// Two more backward steps make 1830°, so turns count in either direction.
		Mix (29, -30);
		Assert.False (s.next.activeSelf);
		Mix (2, -30);
		Assert.True (s.next.activeSelf);
	}

	class Listener : MonoBehaviour
	{
		public GameObject ended;
		public bool drop;
		void DragRotationEnded (GameObject go) { ended = go; }
		void DragAndDropAction (bool bDrop) { drop = bDrop; }
	}

	[Fact]
	public void RotateOnDragTurnsToItsLimitThenReportsStopsAndOnReleaseTurnsDragAndDropBackOn ()
	{
		Open (1, 0);
		GameObject lid = SceneHost.Button ("Lid", s.bowl.transform, Vector3.zero, typeof (RotateOnDrag), typeof (Listener));
		lid.GetComponent<RotateOnDrag> ().bClockwise = false;
		lid.GetComponent<RotateOnDrag> ().goNotifyRotEnded = lid.GetComponent<RotateOnDrag> ().goDragDropManager = lid;
		// Pointer angles 20, 10, 40 and 80 turn the lid to 20, 20, 45 and 45: it never turns back
		// and stops at 45°, reporting the end from the third step on.
		float[] pointer = { 20, 10, 40, 80 }, turned = { 20, 20, 45, 45 };
		Point (lid.transform, 0);
		UICamera.Press (lid, true);
		for (int i = 0; i < 4; i++)
		{
			Point (lid.transform, pointer[i]);
			StandIn.Step ();
			Assert.Equal (turned[i], lid.transform.eulerAngles.z, 2);
			Assert.Equal (i >= 2 ? lid : null, lid.GetComponent<Listener> ().ended);
		}
		// Releasing the lid sends DragAndDropAction with true.
		UICamera.Press (lid, false);
		Assert.True (lid.GetComponent<Listener> ().drop);
	}

	[Fact]
	public void BigFruitsKeepTheFruitsScreenSpot ()
	{
		Open (1, FruitsType.fruits_1_apples);
		Transform fruits = P ("Fruits").transform;
		// After a move and a 30° turn, BigFruits matches Fruits' screen point through the main
		// camera within 0.01 pixels and copies the rotation.
		fruits.position += new Vector3 (0.2f, -0.3f);
		fruits.rotation = Quaternion.Euler (0, 0, 30);
		StandIn.Step ();
		Assert.True (Vector2.Distance (s.ui.WorldToScreenPoint (fruits.position), s.main.WorldToScreenPoint (s.bigFruits.transform.position)) < 0.01f);
		Assert.Equal (30, s.bigFruits.transform.eulerAngles.z, 2);
	}
}
