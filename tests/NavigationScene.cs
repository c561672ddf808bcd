using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Small scenes holding the navigation buttons, dialogs, sound and camera as the inspector wires them.</summary>
public static class NavigationScene
{
	public static Transform ui;

	/// <summary>Loads the scene on the device with what every scene holds.</summary>
	public static Transform Load (string scene, DeviceType device = DeviceType.Desktop)
	{
		StandIn.DeviceType = device;
		SceneManager.LoadScene (scene);
		SceneHost.Persistent ();
		return ui = SceneHost.UIRoot ();
	}

	/// <summary>A button with component T, wired before it wakes.</summary>
	public static T Button<T> (string name, Action<T> wire = null, Transform parent = null) where T : Component
	{
		GameObject go = SceneHost.Button (name, parent ?? ui, Vector3.zero);
		go.SetActive (false);
		T c = go.AddComponent<T> ();
		wire?.Invoke (c);
		go.SetActive (true);
		return c;
	}

	public static GameObject Dialog (string name, bool shown = false)
	{
		GameObject d = SceneHost.Make (name, ui);
		d.SetActive (shown);
		return d;
	}
}

/// <summary>A scene's phase manager: keeps the last phase message.</summary>
public class PhaseManager : MonoBehaviour
{
	public string last;
	void NextPhase (string tag) { last = "Next " + tag; }
	void PrevPhase (string tag) { last = "Prev " + tag; }
}
