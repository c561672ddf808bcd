using System;
using UnityEngine;

/// <summary>
/// What every scene holds, built as the scene's inspector would wire it: the objects that live
/// across scenes, the NGUI root with its camera and drag root, and the unlock dialog.
/// </summary>
public static class SceneHost
{
	public static readonly string[] BuildList = { "Scene_0_Menu", "scene_1_Shop", "scene_2_Cutting", "scene_3_Cake",
		"scene_4_Filling", "scene_5_Baking", "scene_6_Decorating", "scene_7", "scene_8_LocalGallery" };

	/// <summary>An object with the given components under parent; inactive objects stay unawoken until activated.</summary>
	public static GameObject Make (string name, Transform parent, params Type[] components)
	{
		var go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent, false);
		foreach (Type t in components)
			go.AddComponent (t);
		return go;
	}

	public static T Make<T> (string name, Transform parent, Vector3 localPosition = default (Vector3)) where T : Component
	{
		GameObject go = Make (name, parent, typeof (T));
		go.transform.localPosition = localPosition;
		return go.GetComponent<T> ();
	}

	/// <summary>A widget with a collider of its size, as NGUI's buttons have.</summary>
	public static GameObject Button (string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		GameObject go = Make (name, parent, components);
		go.transform.localPosition = localPosition;
		go.AddComponent<BoxCollider> ().size = new Vector3 (100, 100, 1);
		return go;
	}

	/// <summary>The objects that live across scenes, made once as the first scene makes them.</summary>
	public static void Persistent ()
	{
		if (GameObject.FindGameObjectWithTag ("data_controller") != null)
			return;
		Make ("GameManager", null, typeof (GameManager));
		Make ("DataController", null, typeof (DataController)).tag = "data_controller";
		GameObject ads = Make ("CCAdsManager", null);
		ads.tag = "cc_ads_manager";
		ads.SetActive (false);
		ads.AddComponent<CCAdsManager> ().InitOnAwake = true;
		ads.SetActive (true);
	}

	/// <summary>UI Root/Camera/Drag and Drop Root as NGUI lays them out; widgets use pixel units.</summary>
	public static Transform UIRoot ()
	{
		GameObject root = Make ("UI Root", null);
		root.transform.localScale = Vector3.one * (2f / Screen.height);
		GameObject goCamera = Make ("Camera", root.transform, typeof (Camera), typeof (UICamera));
		goCamera.tag = "MainCamera";
		Camera camera = goCamera.GetComponent<Camera> ();
		camera.orthographicSize = 1;
		camera.nearClipPlane = -10;
		camera.farClipPlane = 10;
		Make ("Drag and Drop Root", goCamera.transform, typeof (UIDragDropRoot));
		return root.transform;
	}

	public static UISprite Sprite (string name, Transform parent, string spriteName, Vector3 localPosition = default (Vector3))
	{
		UISprite sprite = Make<UISprite> (name, parent, localPosition);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A tween added as a scene holds it: ping-pong, off until the game plays it.</summary>
	public static T Tween<T> (GameObject go) where T : UITweener
	{
		T tween = go.AddComponent<T> ();
		tween.style = UITweener.Style.PingPong;
		tween.enabled = false;
		return tween;
	}

	/// <summary>The unlock dialog (inactive) with its texts, video button and buy buttons.</summary>
	public static GameObject UnlockDialog (Transform parent)
	{
		GameObject dialog = Make ("UnlockDialog", parent);
		dialog.SetActive (false);
		var reader = dialog.AddComponent<XmlLanguagesReader> ();
		var font = Make<UIFont> ("Font", parent);
		UILabel Label (string name)
		{
			UILabel label = Make<UILabel> (name, dialog.transform);
			label.bitmapFont = font;
			return label;
		}
		reader.labelAdRewards = Label ("LabelAdReward").gameObject;
		reader.labelBuyPremium = Label ("LabelBuyPremium").gameObject;
		reader.labelUnlockAllItems = Label ("LabelUnlockAll").gameObject;
		reader.labelPremiumPrice = Label ("LabelPremiumPrice").gameObject;
		reader.labelItemsPrice = Label ("LabelItemsPrice").gameObject;
		reader.buttonBuyItems = Button ("BuyButton", dialog.transform, new Vector3 (0, -100), typeof (PurchaseScript));
		Sprite ("ButtonSprite", reader.buttonBuyItems.transform, "");
		reader.buttonBuyItems.GetComponent<PurchaseScript> ().unlockDialog = dialog;
		GameObject premium = Button ("BuyPremiumButton", dialog.transform, new Vector3 (0, -200), typeof (PurchaseScript));
		premium.GetComponent<PurchaseScript> ().unlockDialog = dialog;
		premium.GetComponent<PurchaseScript> ().premiumButton = true;
		Button ("ButtonVideoAd", dialog.transform, new Vector3 (0, 100), typeof (AdRewardItemUnlock));
		return dialog;
	}

	/// <summary>The scene's DialogsManager holding its dialogs.</summary>
	public static GameObject Dialogs (Transform parent, params GameObject[] dialogs)
	{
		DialogsManager manager = Make<DialogsManager> ("DialogsManager", parent);
		manager.dialogs = dialogs;
		return manager.gameObject;
	}
}
