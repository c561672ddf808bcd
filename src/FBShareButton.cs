using UnityEngine;

/// <summary>
/// Share button of the public gallery dialog; ScreenCapture sets the saved image and its thumbnail.
/// </summary>
public class FBShareButton : MonoBehaviour
{
	public string filePath;
	public string thumbPath;
}
