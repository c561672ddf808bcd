using UnityEngine;

/// <summary>
/// Receives the "hideDialogs" message and hides every dialog it holds.
/// </summary>
public class DialogsManager : MonoBehaviour
{
	public GameObject[] dialogs;

	public void hideDialogs()
	{
		foreach (GameObject go in dialogs)
		{
			go.SetActive(false);
		}
	}
}
