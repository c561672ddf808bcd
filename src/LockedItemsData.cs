/*
 * Holds one lockable entry: a scene name, a sprite name and a locked flag.
 */
using UnityEngine;

[System.Serializable]
public class LockedItemsData : MonoBehaviour {

	public string			sceneName;
	public string			spriteName;
	public bool				locked;

}
