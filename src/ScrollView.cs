using UnityEngine;

/// <summary>
/// Cross-promotion list; a tile click opens the tile's address.
/// </summary>
public class ScrollView : MonoBehaviour
{
	public void ButtonClicked(string url)
	{
		Application.OpenURL(url);
	}
}
