// Stand-in for NGUI's NGUITools: activation, adding children and widgets, destroying, sounds.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state) { SetActive (go, state, true); }

	// In compatibility mode an object whose children are all inactive gets them all activated too.
	public static void SetActive (GameObject go, bool state, bool compatibilityMode)
	{
		if (go == null)
			return;
		go.SetActive (state);
		if (!state || !compatibilityMode)
			return;
		foreach (Transform c in go.transform)
			if (c.gameObject.activeSelf)
				return;
		foreach (Transform c in go.transform)
			SetActive (c.gameObject, true, true);
	}

	// A copy of prefab under parent at its origin, with the prefab's scale and the parent's layer.
	public static GameObject AddChild (this GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate (prefab, parent != null ? parent.transform : null, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = prefab.transform.localScale;
		if (parent != null)
			go.layer = parent.layer;
		return go;
	}

	// A new child holding a T drawn above the widgets under go (or at the given depth).
	public static T AddWidget<T> (GameObject go, int depth = int.MaxValue) where T : UIWidget
	{
		if (depth == int.MaxValue)
		{
			depth = 0;
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget> (true))
				depth = Mathf.Max (depth, w.depth + 1);
		}
		string name = typeof (T).Name;
		var child = new GameObject (name.StartsWith ("UI") ? name.Substring (2) : name);
		child.layer = go.layer;
		child.transform.SetParent (go.transform, false);
		T widget = child.AddComponent<T> ();
		widget.depth = depth;
		return widget;
	}

	// Taken out of its parent at once (grids stop counting it), destroyed at the end of the frame.
	public static void Destroy (Object obj)
	{
		if (obj == null)
			return;
		GameObject go = obj is Transform t ? t.gameObject : obj as GameObject;
		if (go != null)
			go.transform.parent = null;
		Object.Destroy (go != null ? go : obj);
	}

	// As NGUI: immediate in the editor only; on a device it is a Destroy.
	public static void DestroyImmediate (Object obj)
	{
		if (obj == null)
			return;
		if (Application.isEditor)
			Object.DestroyImmediate (obj);
		else
			Object.Destroy (obj);
	}

	// NGUI refreshes the widgets' cached panel here; these widgets cache none.
	public static void MarkParentAsChanged (GameObject go) { }

	// Plays the clip on an AudioSource beside the scene's AudioListener (Camera.main gets one if none).
	public static AudioSource PlaySound (AudioClip clip, float volume = 1f)
	{
		if (clip == null || volume <= 0.01f)
			return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener> ();
		if (listener == null && Camera.main != null)
			listener = Camera.main.gameObject.AddComponent<AudioListener> ();
		if (listener == null)
			return null;
		AudioSource source = listener.GetComponent<AudioSource> ();
		if (source == null)
			source = listener.gameObject.AddComponent<AudioSource> ();
		source.clip = clip;
		source.volume = volume;
		source.Play ();
		return source;
	}
}
