/*
 * Builds the objects of the cutting scene in code and keeps the ones tests need in public fields,
 * so a test can reach them without searching. Build first makes the persistent objects and a UI
 * root. It then wires an inactive manager: knife start spots, a knife with colliders, drag,
 * bring-back and edge trigger, eight fruits with their phase sprites and knife markers, the banner
 * and Next. The knife and then the manager are switched on only at the end. Phase, Stroke and
 * Touch work on the first active fruit, so they need the manager to have shown one.
 */
using UnityEngine;

/// <summary>What scene_2_Cutting holds, wired as its inspector would: eight fruits cut in phases (the
/// knife turns horizontal at phase 2), the knife with its two start spots, its sound, the banner and Next.</summary>
public class CuttingScene
{
	/// <summary>
	/// Phases is the number of phase sprites per fruit. Horizontal is the first phase whose knife
	/// markers lie on the x axis instead of the y axis. The same value is handed to every
	/// FruitCutting as iHorizKnifePhase.
	/// </summary>
	public const int Phases = 4, Horizontal = 2;
	public CuttingManager manager;
	public GameObject knife, next, banner;
	public Transform[] fruits;
	public Transform start1, start2;

	public static CuttingScene Build ()
	{
		SceneHost.Persistent ();
		Transform root = SceneHost.UIRoot ();
		var s = new CuttingScene ();
		GameObject goManager = SceneHost.Make ("CuttingManager", root);
		goManager.SetActive (false);
		CuttingManager m = s.manager = goManager.AddComponent<CuttingManager> ();
		// The chained assignment makes the scene field and the manager field point at the same
		// transform.
		s.start1 = m.transKnife1StartPos = SceneHost.Make ("Knife1StartPos", root).transform;
		s.start1.localPosition = new Vector3 (250, -400);
		s.start2 = m.transKnife2StartPos = SceneHost.Make ("Knife2StartPos", root).transform;
		s.start2.localPosition = new Vector3 (-250, -300);

		GameObject k = s.knife = m.goKnife = SceneHost.Make ("Knife", root);
		k.SetActive (false);
		k.transform.position = s.start1.position;
		// The vertical box must be added before the horizontal one. GetComponents returns them in
		// this order, and the test checks exactly [false, true] after the knife turns.
		k.AddComponent<BoxCollider> ().size = new Vector3 (60, 300, 1);
		BoxCollider horizontal = k.AddComponent<BoxCollider> ();
		horizontal.size = new Vector3 (300, 60, 1);
		horizontal.enabled = false;
		// A thin triangle along the y axis is the knife's 2D collider, the one that meets the
		// fruit phases' triggers.
		k.AddComponent<PolygonCollider2D> ().points = new[] { new Vector2 (0, -150), new Vector2 (10, 150), new Vector2 (-10, 150) };
		k.AddComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Kinematic;
		CupcakeDragDropItem drag = k.AddComponent<CupcakeDragDropItem> ();
		// The knife is its own drag-drop manager object, and BringToPos below also reports its end
		// to the knife.
		drag.goDragDropManager = k;
		drag.bBringBack = true;
		BringToPos bring = k.AddComponent<BringToPos> ();
		bring.goNotifyOnEnd = k;
		bring.transBringBackStartPos = s.start1;
		// While the knife is carried back, its 2D colliders are off, as the BringToPos test
		// asserts, so the return path cuts nothing.
		bring.bNo2DCollidersInAction = true;
		EdgeTrigger edge = k.AddComponent<EdgeTrigger> ();
		edge.cuttingManager = m;
		edge.cupcakeDragDropItem = drag;
		edge.bringToPos = bring;
		// Both knife sprites hang under this tween's object, so its ping-pong scale to 1.1 pulses
		// whichever of them is shown.
		edge.tweenScaleKnife = SceneHost.Make<TweenScale> ("Pulse", k.transform);
		edge.tweenScaleKnife.to = new Vector3 (1.1f, 1.1f, 1);
		edge.tweenScaleKnife.style = UITweener.Style.PingPong;
		m.spriteKnife1 = SceneHost.Sprite ("Knife1", edge.tweenScaleKnife.transform, "noz_1");
		m.spriteKnife2 = SceneHost.Sprite ("Knife2", edge.tweenScaleKnife.transform, "noz_2");
		// The second knife sprite stays hidden until the knife turns horizontal.
		m.spriteKnife2.enabled = false;
		edge.cuttingSound = SceneHost.Make ("CuttingSound", root, typeof (UIPlaySound));
		edge.cuttingSound.SetActive (false);

		// Objects are named Fruit1 to Fruit8, while the sprite names use the zero-based f.
		for (int f = 0; f < 8; f++)
		{
			GameObject fruit = SceneHost.Make ("Fruit" + (f + 1), root);
			fruit.SetActive (false);
			FruitCutting cutting = fruit.AddComponent<FruitCutting> ();
			cutting.cuttingManager = m;
			cutting.iHorizKnifePhase = Horizontal;
			cutting.arrTransPhases = new Transform[Phases];
			for (int p = 0; p < Phases; p++)
			{
				// The phase is made as child p of the fruit and is the fruit's only kind of child,
				// which is what Phase(p) relies on through GetChild(p).
				Transform phase = cutting.arrTransPhases[p] = SceneHost.Sprite ("Phase" + p, fruit.transform, "owoc_" + f + "_" + p).transform;
				// Only phase 0 starts visible.
				phase.gameObject.SetActive (p == 0);
				PolygonCollider2D part = phase.gameObject.AddComponent<PolygonCollider2D> ();
				part.points = new[] { new Vector2 (-150, -150), new Vector2 (150, -150), new Vector2 (150, 150), new Vector2 (-150, 150) };
				part.isTrigger = true;
				// Phases 0 and 1 get top (0,200) and bottom (0,-200). Phases 2 and 3 get top
				// (-200,0) and bottom (200,0). The tests expect the knife to stop at
				// KnifeBottomPos.
				Vector3 edgePos = p < Horizontal ? new Vector3 (0, 200) : new Vector3 (-200, 0);
				SceneHost.Make ("KnifeTopPos", phase).transform.localPosition = edgePos;
				SceneHost.Make ("KnifeBottomPos", phase).transform.localPosition = -edgePos;
			}
			m.arrTransFruits[f] = fruit.transform;
		}
		// This is the manager's own array, not a copy, so the tests see whatever the manager shows
		// or hides.
		s.fruits = m.arrTransFruits;

		s.banner = m.bannerItemView = SceneHost.Make ("BannerView", root);
		s.banner.SetActive (false);
		s.next = m.goNext = SceneHost.Button ("Next", root, new Vector3 (250, -550), typeof (ButtonNext));
		k.SetActive (true);
		goManager.SetActive (true);
		return s;
	}

	/// <summary>
	/// Array.Find returns the first active fruit. If none is active it returns null, and GetChild
	/// then throws.
	/// </summary>
	public Transform Phase (int p) { return System.Array.Find (fruits, f => f.gameObject.activeSelf).GetChild (p); }

	/// <summary>Drags the knife onto phase p of the shown fruit; they touch there (the engine's OnTriggerEnter2D).</summary>
	public void Stroke (int p)
	{
		// The drop callback delivers the trigger by hand, because the drag alone does not produce
		// OnTriggerEnter2D.
		UICamera.DragAndDrop (knife, Phase (p).gameObject, () => Touch (p));
	}

	/// <summary>
	/// GetComponent&lt;Collider2D&gt; finds the phase's PolygonCollider2D added in Build.
	/// </summary>
	public void Touch (int p) { knife.SendMessage ("OnTriggerEnter2D", Phase (p).GetComponent<Collider2D> ()); }
}
