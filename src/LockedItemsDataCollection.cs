/*
 * Holds an inspector-editable array of entries, each with a scene name, a sprite name and a locked
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class LockedItemsDataCollection : MonoBehaviour {

	[System.Serializable]
	public struct ArrayEntry {
		public string			sceneName;
		public string			spriteName;
		public bool				locked;
	}

	public LockedItemsDataCollection.ArrayEntry[] items;
}
