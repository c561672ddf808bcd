/*
 * Builds the cake-mixing scene under a UI root plus a separate main camera, wiring CakeManager and
 * the product components as an inspector would. The bowl stays inactive while building and is
 * switched on last, after the products, so the manager starts fully wired. Eight product buttons
 * sit in a row. Eggs get a crack-and-yolk setup, the other products a tipping rotation and a pour,
 * and butter and fruits add kinematic physics pieces that checker components watch. The mixer is a
 * drag item that moves on an ellipse round a spot in the bowl.
 */
using System;
using System.Linq;
using UnityEngine;
using static SceneHost;

/// <summary>scene_3_Cake wired as its inspector would: the bowl (CakeManager), the products, the mixer,
/// the falling fruits under the main camera.</summary>
public class CakeScene
{
	public CakeManager cake;
	public GameObject bowl, products, mixer, next, bigFruits;
	public Camera ui, main;

	/// <summary>
	/// Adds the component disabled, so it does nothing until the game code enables it.
	/// </summary>
	static T Off<T> (GameObject go) where T : Behaviour { T c = go.AddComponent<T> (); c.enabled = false; return c; }
	/// <summary>
	/// Makes a named child and places it at a local position.
	/// </summary>
	static Transform At (string name, Transform parent, Vector3 pos) { Transform t = Make (name, parent).transform; t.localPosition = pos; return t; }

	public static CakeScene Build ()
	{
		Persistent ();
		Transform root = UIRoot ();
		var s = new CakeScene ();
		// The UI camera is untagged so the new camera is the only one tagged MainCamera.
		s.ui = root.GetComponentInChildren<Camera> ();
		s.ui.tag = "Untagged";
		s.main = Make<Camera> ("Main Camera", null, new Vector3 (20, 3, -10));
		s.main.tag = "MainCamera";
		s.main.orthographicSize = 5;
		GameObject bowl = s.bowl = Button ("Bowl", root, new Vector3 (0, -300), typeof (CupcakeDragDropSurface));
		bowl.SetActive (false);
		CakeManager cake = s.cake = bowl.AddComponent<CakeManager> ();
		Transform b = bowl.transform;
		// Spot places marker transforms in bowl space. The local Sprite helper uses the object's
		// name as its sprite name and adds any extra components.
		Transform Spot (string name, float x, float y) { return At (name, b, new Vector3 (x, y)); }
		GameObject Sprite (string name, Transform parent, params Type[] more) { GameObject go = SceneHost.Sprite (name, parent, name).gameObject; Array.ForEach (more, t => go.AddComponent (t)); return go; }
		Type grow = typeof (SetSizeAndAlpha);
		cake.transProductPos = Spot ("ProductPos", 0, 150);
		cake.transButterPos = Spot ("ButterPos", -60, 120);
		cake.transFlourPos = Spot ("FlourPos", 60, 120);
		cake.transEgg1Pos = Spot ("Egg1Pos", -40, 80);
		cake.transEgg2Pos = Spot ("Egg2Pos", 40, 80);
		cake.transMixerPos = Spot ("MixerPos", 0, 120);
		cake.transHandTarget = Spot ("HandTarget", 0, 0);
		cake.goFlourInBowl = Sprite ("FlourInBowl", b, grow);
		cake.goSugarInBowl = Sprite ("SugarInBowl", b, grow);
		cake.goSaltInBowl = Sprite ("SaltInBowl", b, grow);
		cake.goMilkInBowl = Sprite ("MilkInBowl", b, grow);
		cake.spriteButterInBowl = Sprite ("ButterInBowl", b).GetComponent<UISprite> ();
		cake.spriteEgg1InBowl = Sprite ("Egg1InBowl", b).GetComponent<UISprite> ();
		cake.spriteEgg2InBowl = Sprite ("Egg2InBowl", b).GetComponent<UISprite> ();
		cake.goFruitsInBowl = Make ("FruitsInBowl", b);
		Sprite ("FruitType1", cake.goFruitsInBowl.transform);
		Sprite ("FruitType2", cake.goFruitsInBowl.transform);
		cake.spriteMakedCake = Sprite ("MakedCake", b, typeof (UISpriteAnimation)).GetComponent<UISprite> ();
		cake.goHand = Sprite ("Hand", b);
		Off<TweenPosition> (cake.goHand);
		Make ("MixerSound", b, typeof (AudioSource)).SetActive (false);
		Make ("PerfectSound", b, typeof (UIPlaySound)).SetActive (false);
		Make ("Particle", b, typeof (ParticleSystem)).SetActive (false);
		// Thirteen sprites per array. The tests expect peaches (fruits_3) to pick index 2.
		cake.arrSpritesFruits1 = Enumerable.Range (0, 13).Select (i => new Sprite ()).ToArray ();
		cake.arrSpritesFruits2 = Enumerable.Range (0, 13).Select (i => new Sprite ()).ToArray ();
		cake.dialogsManager = Dialogs (root);
		cake.bannerItemView = Make ("BannerView", root);
		cake.bannerItemView.SetActive (false);
		s.next = cake.goNext = Button ("Next", root, new Vector3 (250, -550), typeof (ButtonNext));
		// The fruit pieces wait in their bowl (collBowl) until it tips.
		s.bigFruits = cake.goBigFruits = Make ("BigFruits", null, typeof (PolygonCollider2D));
		// A level under the main camera, at local y -4, that the falling fruit pieces are checked
		// against.
		Transform fruitsY = At ("FruitsY", s.main.transform, new Vector3 (0, -4, 10));

		s.products = cake.goProductsContainer = Make ("Products", root);
		s.products.SetActive (false);
		s.products.transform.localPosition = new Vector3 (0, 400);
		string[] names = { "Butter", "Sugar", "Milk", "Flour", "Salt", "Egg1", "Egg2", "Fruits" };
		for (int i = 0; i < names.Length; i++)
		{
			string n = names[i];
			// Spreads the eight products 80 apart: i = 0 sits at x -280 and i = 7 at 280.
			Vector3 at = new Vector3 ((i - 3.5f) * 80, 0);
			GameObject p = Button (n, s.products.transform, at, typeof (UIButton), typeof (CupcakeDragDropItem), typeof (BringToPos));
			p.tag = n;
			p.GetComponent<CupcakeDragDropItem> ().goDragDropManager = bowl;
			// The home marker sits at the product's starting spot, so BringToPos can return the
			// product there.
			p.GetComponent<BringToPos> ().transMoveToPos = At (n + "Home", s.products.transform, at);
			GameObject sprite = Sprite ("Sprite", p.transform);
			// Eggs get a disabled click handler, a hidden broken sprite and a yolk that moves to
			// ProductPos and notifies the egg button. The continue skips the pour setup below.
			if (n.StartsWith ("Egg"))
			{
				Make ("EggSound", p.transform, typeof (UIPlaySound)).SetActive (false);
				EggOnClick egg = Off<EggOnClick> (p);
				egg.cakeManager = cake;
				egg.goSpriteEgg = sprite;
				egg.goSpriteEggBroken = Sprite ("Broken", p.transform);
				egg.goSpriteEggBroken.SetActive (false);
				egg.goSpriteEggYolk = Sprite ("Yolk", p.transform);
				egg.goSpriteEggYolk.GetComponent<UISprite> ().enabled = false;
				BringToPos yolk = egg.goSpriteEggYolk.AddComponent<BringToPos> ();
				yolk.transMoveToPos = cake.transProductPos;
				yolk.goNotifyOnEnd = p;
				continue;
			}
			Make (n + "Sound", p.transform, typeof (UIPlaySound)).SetActive (false);
			Make ("Pour", p.transform, typeof (ParticleSystem), typeof (ParticleSystemRenderer));
			// The other products tip to -100° over 0.5 s when enabled, and the tween's end calls
			// RotationFinish, which reports to the bowl.
			RotateOnStartDrag rot = Off<RotateOnStartDrag> (p);
			rot.goNotifyRotEnded = rot.goDragDropManager = bowl;
			TweenRotation tip = Off<TweenRotation> (p);
			tip.duration = 0.5f;
			tip.to = new Vector3 (0, 0, -100);
			tip.onFinished.Add (new EventDelegate (rot, "RotationFinish"));
			if (n == "Flour")
				cake.spriteFlour = sprite.GetComponent<UISprite> ();
			if (n == "Butter")
			{
				// The butter piece is kinematic, with its collider and checker off, and it checks
				// against ButterY in the bowl.
				GameObject piece = Make ("Piece", p.transform);
				piece.tag = n;
				piece.AddComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Kinematic;
				Off<BoxCollider2D> (piece);
				ButterChecker checker = Off<ButterChecker> (piece);
				checker.cakeManager = cake;
				checker.transButterYTarger = Spot ("ButterY", 0, -50);
			}
			// Fruits report their own rotation end, keep BigFruits on their screen spot through
			// the UI camera, and get iFruitsMax pieces that alternate FruitType1 and FruitType2.
			if (n == "Fruits")
			{
				cake.spriteFruits = sprite.GetComponent<UISprite> ();
				rot.goNotifyRotEnded = p;
				FruitsChecker fruits = p.AddComponent<FruitsChecker> ();
				fruits.cakeManager = cake;
				fruits.collBowl = s.bigFruits.GetComponent<PolygonCollider2D> ();
				FollowNguiObject follow = p.AddComponent<FollowNguiObject> ();
				follow.goFollower = s.bigFruits;
				follow.cam = s.ui;
				for (int k = 0; k < fruits.iFruitsMax; k++)
				{
					GameObject piece = Make ("FruitType" + (1 + k % 2), s.bigFruits.transform, typeof (SpriteRenderer));
					piece.AddComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Kinematic;
					FruitYChecker y = Off<FruitYChecker> (piece);
					y.transYTarger = fruitsY;
					y.fruitsChecker = fruits;
				}
			}
		}

		// The mixer's ellipse has radii 0.1 and 0.05 round MixerCenter. A pointer at 90° puts it
		// 0.05 above the centre.
		GameObject mixer = s.mixer = cake.goMixer = Button ("Mixer", root, new Vector3 (250, -100), typeof (UISprite), typeof (UIButton), typeof (BringToPos));
		mixer.SetActive (false);
		mixer.tag = "Mixer";
		Off<UISpriteAnimation> (mixer);
		mixer.AddComponent<CupcakeDragDropItem> ().goDragDropManager = bowl;
		EllipticalDrag drag = Off<EllipticalDrag> (mixer);
		drag.transDragCenter = Spot ("MixerCenter", 0, 60);
		drag.fRadiusA = 0.1f;
		drag.fRadiusB = 0.05f;
		drag.goNotifyRotEnded = drag.goDragDropManager = bowl;
		// Products go live before the bowl, so the manager finds them active when it starts.
		s.products.SetActive (true);
		bowl.SetActive (true);
		return s;
	}
}
