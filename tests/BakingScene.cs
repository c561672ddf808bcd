/*
 * Builds the baking scene under a UI root and gives the BakingManager and the button components
 * the references an inspector would set. The root stays inactive while building and is switched on
 * last, so no component starts before every reference is in place. Objects that must start hidden
 * go through Hidden before that.
 */
using UnityEngine;

/// <summary>What scene_5_Baking holds, wired as its inspector would: the oven with its frame
/// animation and handle, the tray and the tray in the oven, the on/off switch, the temperature
/// indicator, the hint hand, the result labels and Next.</summary>
public class BakingScene
{
	/// <summary>
	/// The same objects the manager holds, kept here so tests can drive and inspect them.
	/// </summary>
	public BakingManager manager;
	public GameObject oven, handle, tray, trayInOven, onOff, hand, next;
	public UISpriteAnimationCustom anim;
	public TweenPosition indicator;

	/// <summary>
	/// Maps the indicator's x onto the oven temperature. The tween moves x from -85 to 65, so
	/// readings run from 0 to 150; for example, x = -25 reads 60.
	/// </summary>
	public float Reading { get { return indicator.value.x + 85f; } }

	public static BakingScene Build ()
	{
		SceneHost.Persistent ();
		Transform root = SceneHost.UIRoot ();
		root.gameObject.SetActive (false);
		var s = new BakingScene ();
		GameObject goManager = SceneHost.Make ("BakingManager", root);
		BakingManager m = s.manager = goManager.AddComponent<BakingManager> ();
		SceneHost.Make ("BakingSound", goManager.transform, typeof (AudioSource)).SetActive (false);
		SceneHost.Make ("PerfectSound", goManager.transform, typeof (UIPlaySound)).SetActive (false);

		// The atlas holds eight oven frames, piekarnik_00 to piekarnik_07, which the animation
		// picks by prefix, so frame 7 is the last one.
		UIAtlas atlas = SceneHost.Make<UIAtlas> ("OvenAtlas", root);
		for (int i = 0; i < 8; i++)
			atlas.spriteList.Add (new UISpriteData { name = "piekarnik_0" + i });
		s.oven = m.ovenObject = SceneHost.Button ("Oven", root, new Vector3 (0, 100), typeof (UISprite), typeof (CupcakeDragDropSurface));
		UISprite ovenSprite = s.oven.GetComponent<UISprite> ();
		ovenSprite.atlas = atlas;
		ovenSprite.spriteName = "piekarnik_00";
		s.anim = s.oven.AddComponent<UISpriteAnimationCustom> ();
		s.anim.namePrefix = "piekarnik_";
		// At 10 frames per second, each frame lasts 0.1 s.
		s.anim.framesPerSecond = 10;

		// Makes a tray of four cups at x -150, -50, 50 and 150, each holding a Cake sprite of raw
		// dough. Both trays are built this way, so the path Cup i/Cake resolves on either.
		GameObject Tray (string name)
		{
			GameObject t = SceneHost.Make (name, root);
			for (int i = 0; i < 4; i++)
				SceneHost.Sprite ("Cake", SceneHost.Sprite ("Cup" + i, t.transform, "Foremka_02", new Vector3 (i * 100 - 150, 0)).transform, "filling_ciasto_09");
			return t;
		}
		s.tray = m.trayObject = Tray ("Tray");
		s.tray.transform.localPosition = new Vector3 (0, -400);
		s.tray.AddComponent<BoxCollider> ().size = new Vector3 (400, 100, 1);
		s.trayInOven = m.trayInOvenObject = Tray ("TrayInOven");
		s.trayInOven.transform.localPosition = s.oven.transform.localPosition;
		// The in-oven tray starts hidden and is the prefab of the tray's drag item, whose drop
		// manager is the BakingManager's object.
		s.trayInOven.SetActive (false);
		CupcakeDragDropItem drag = s.tray.AddComponent<CupcakeDragDropItem> ();
		drag.goDragDropManager = goManager;
		drag.prefab = s.trayInOven;

		s.hand = m.handObject = SceneHost.Sprite ("Hand", root, "hand", new Vector3 (200, 100)).gameObject;
		// The hint hand moves from the tray to the oven, fades in from 0 and scales up to 1.2.
		TweenPosition handMove = SceneHost.Tween<TweenPosition> (s.hand);
		handMove.from = s.tray.transform.localPosition;
		handMove.to = s.oven.transform.localPosition;
		SceneHost.Tween<TweenAlpha> (s.hand).from = 0;
		SceneHost.Tween<TweenScale> (s.hand).to = new Vector3 (1.2f, 1.2f, 1);
		s.handle = SceneHost.Button ("OvenHandle", root, new Vector3 (200, 100), typeof (ButtonOvenHandle));
		s.handle.GetComponent<ButtonOvenHandle> ().ovenObject = s.oven;
		s.handle.GetComponent<ButtonOvenHandle> ().handObject = s.hand;

		s.onOff = m.onOffObject = SceneHost.Button ("OnOff", root, new Vector3 (250, 350), typeof (ButtonOnOff));
		ButtonOnOff onOff = s.onOff.GetComponent<ButtonOnOff> ();
		onOff.buttonOnOff = s.onOff;
		onOff.spriteOff = SceneHost.Sprite ("ButtonOff", s.onOff.transform, "off").gameObject;
		// The on sprite is also the manager's buttonOn and starts hidden, so the switch begins in
		// the off state.
		onOff.spriteOn = m.buttonOn = SceneHost.Sprite ("ButtonOn", s.onOff.transform, "on").gameObject;
		m.buttonOn.SetActive (false);
		SceneHost.Make ("TurnOnSound", s.onOff.transform, typeof (UIPlaySound)).SetActive (false);
		m.ovenLight = Hidden (SceneHost.Sprite ("OvenLight", root, "light").gameObject);

		// The indicator runs once over 10 s from x -85 to 65, so the reading climbs 15 per second.
		s.indicator = SceneHost.Tween<TweenPosition> ((m.tempIndicator = SceneHost.Sprite ("TempIndicator", root, "indicator", new Vector3 (-85, 450)).gameObject));
		s.indicator.style = UITweener.Style.Once;
		s.indicator.from = new Vector3 (-85, 450);
		s.indicator.to = new Vector3 (65, 450);
		s.indicator.duration = 10;
		m.labelNotBacked = Hidden (SceneHost.Make<UILabel> ("LabelNotBaked", root).gameObject);
		m.labelPerfect = Hidden (SceneHost.Make<UILabel> ("LabelPerfect", root).gameObject);
		m.labelBurned = Hidden (SceneHost.Make<UILabel> ("LabelBurned", root).gameObject);
		// The burned label fades in from 0 when it appears.
		TweenAlpha burned = SceneHost.Tween<TweenAlpha> (m.labelBurned);
		(burned.from, burned.enabled) = (0, true);
		s.next = m.goNext = Hidden (SceneHost.Button ("Next", root, new Vector3 (250, -550), typeof (ButtonNext)));
		m.bannerItemView = Hidden (SceneHost.Make ("BannerView", root));
		root.gameObject.SetActive (true);
		return s;
	}

	/// <summary>
	/// Deactivates the object and returns it, so it can be assigned in the same expression.
	/// </summary>
	static GameObject Hidden (GameObject go)
	{
		go.SetActive (false);
		return go;
	}
}
