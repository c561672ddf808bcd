/*
 * One cross-promotion tile. Callers set its name, link and ad event, and its image loads
 * asynchronously through a file cache. A click sends the ad event to the ads manager found by tag,
 * then passes the link to the owning scroll view.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using SimpleJSON;



public class CrosspromoItem : MonoBehaviour
{

	public Text ButtonText;
	public RawImage ButtonImage;
	public GameObject ButtonImageObject;

	public string ButtonUrl;
	public string AdEvent;

	public ScrollView scrollView;

	CCAdsManager adsManager;

	public void SetName (string name)
	{
		ButtonText.text = name;
	}

	public void SetImage (string imagePath)
	{
		StartCoroutine (setImage (imagePath));
	}

	/// <summary>
	/// Loads the tile image from a cache in persistentDataPath by file name, downloading it and
	/// saving the raw bytes once a download succeeds.
	/// </summary>
	IEnumerator setImage (string url)
	{
		// A 4x4 placeholder; LoadImageIntoTexture resizes it to the size of the loaded image.
		var tex = new Texture2D (4, 4, TextureFormat.DXT1, false);


		// The cache key is only the file name, so different URLs ending in the same name share one
		// cached file.
		string justFilename = System.IO.Path.GetFileName (url);

		string localName = Application.persistentDataPath + "/" + justFilename;

		if (!Directory.Exists (Application.persistentDataPath + "/")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/");
		}

		if (File.Exists (localName)) {
			WWW wwwCached = new WWW ("file://" + localName);

			yield return wwwCached;
			wwwCached.LoadImageIntoTexture (tex);
		} else {
			WWW www = new WWW (url);

			yield return www;

			www.LoadImageIntoTexture (tex);

			// A failed download is not cached, but the texture is still assigned and the tile is
			// shown.
			if (string.IsNullOrEmpty (www.error)) {
				File.WriteAllBytes (localName, www.bytes);
			}
		}

		ButtonImage.texture = tex;
		ButtonImageObject.SetActive (true);
	}

	public void SetUrl (string url)
	{
		ButtonUrl = url;
	}

	public void SetAdEvent (string adEvent)
	{
		AdEvent = adEvent;
	}

	public void Button_Click ()
	{
		// The ads manager is looked up by tag on every click.
		adsManager = GameObject.FindGameObjectWithTag ("cc_ads_manager").GetComponent<CCAdsManager> ();
		adsManager.SendCrossPromoEvent (AdEvent);
		scrollView.ButtonClicked (ButtonUrl);
	}
}
