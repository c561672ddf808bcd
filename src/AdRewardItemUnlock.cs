/*
 * Unlocks the item given to SetItemToUnlock once a video ad is watched. A click hands the ads
 * manager this object's success and failure handlers and asks it to load a reward ad. On success,
 * the item's button is unlocked, the item's sprite name and the active scene's name are saved
 * through the data controller, and the parent dialog is hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Video ad button of the unlock dialog: a watched video unlocks the item that opened the dialog
/// and stores it as unlocked for this scene.
/// </summary>
public class AdRewardItemUnlock : MonoBehaviour
{
	private GameObject goItem;
	private bool bAsked;

	public void SetItemToUnlock(GameObject go)
	{
		goItem = go;
	}

	void OnClick()
	{
		if (goItem == null)
			return;
		bAsked = true;
		CCAdsManager adsManager = GameObject.FindGameObjectWithTag("cc_ads_manager").GetComponent<CCAdsManager>();
		// Assigning rather than adding replaces any handlers set earlier, so only this button
		// hears the outcome.
		adsManager.onVideoAdSucceeded = new CCAdsManager.OnVideoAdSucceeded(VideoAdSucceeded);
		adsManager.onVideoAdFailed = new CCAdsManager.OnVideoAdFailed(VideoAdFailed);
		adsManager.LoadAdReward();
	}

	public void VideoAdSucceeded(string param)
	{
		// bAsked lets only one success count per click; failure also clears it.
		if (!bAsked || goItem == null)
			return;
		bAsked = false;
		goItem.GetComponent<UIButtonCustom>().isLocked = false;
		LockedItemsDataCollection.ArrayEntry entry = new LockedItemsDataCollection.ArrayEntry();
		entry.sceneName = SceneManager.GetActiveScene().name;
		entry.spriteName = goItem.GetComponentInChildren<UISprite>().spriteName;
		entry.locked = false;
		DataController dataController = GameObject.FindGameObjectWithTag("data_controller").GetComponent<DataController>();
		dataController.addObjectAsUnlocked(entry);
		dataController.SaveGameData();
		transform.parent.gameObject.SetActive(false);
	}

	public void VideoAdFailed(string param)
	{
		bAsked = false;
	}
}
