/*
 * Handles the back action, from a UI click or, in the local gallery scene only, from the Escape
 * key. An open dialog is closed first. Otherwise it either asks a phase manager to step back or
 * loads the parent scene, and it quits the app when the parent name is "Quit". On handheld devices
 * the scene change or step back waits behind an interstitial ad. The ad manager then calls
 * OnInterstitialEnded or OnInterstitialEndedMessage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackAndroid : MonoBehaviour {


	public string ParentLeveleName;
	/// <summary>
	/// Looked up by tag each time an ad is needed. Assigning onInterstitialEnded replaces any
	/// callback an earlier caller set there.
	/// </summary>
	CCAdsManager adsManager;

	public GameObject goPrevPhaseManager;

	public bool bMessageToManager;

	public GameObject dialog;
	public GameObject dialogBack;
	public GameObject dialogFB;

	public void OnClick()
	{
		Debug.Log ("Back Button OK onClick");
		// Only one dialog closes per press, and navigation happens on a later press once no dialog
		// is open.
		if (dialog != null && dialog.activeSelf) {
			dialog.SetActive (false);
		} else if(dialogFB != null && dialogFB.activeSelf) {
			dialogFB.SetActive (false);
		}
		else 
		{
			if(dialogBack != null)
				dialogBack.SetActive(false);
			if (bMessageToManager) {
				// In these two scenes a handheld shows an ad before stepping back. Other devices
				// load the parent scene directly instead of sending PrevPhase.
				if (SceneManager.GetActiveScene ().name.Equals ("scene_6_Decorating") 
						|| SceneManager.GetActiveScene ().name.Equals ("scene_4_Filling")) {
					if (SystemInfo.deviceType == DeviceType.Handheld) {
						adsManager = GameObject.FindGameObjectWithTag ("cc_ads_manager").GetComponent<CCAdsManager> ();
						adsManager.onInterstitialEnded = new CCAdsManager.OnInterstitialEnded (OnInterstitialEndedMessage);
						adsManager.LoadInterstitial ();
					} else {
						SceneManager.LoadScene (ParentLeveleName);
					}
				} else {
					Debug.Log ("BackAndroid prevPhase");
					goPrevPhaseManager.SendMessage ("PrevPhase", this.gameObject.tag);
				}
			} else {
				if (ParentLeveleName != "Quit") {
					// Going back to the menu never waits on an ad.
					if (SystemInfo.deviceType == DeviceType.Handheld && !ParentLeveleName.Equals("scene_0_Menu")) {
						adsManager = GameObject.FindGameObjectWithTag ("cc_ads_manager").GetComponent<CCAdsManager> ();
						adsManager.onInterstitialEnded = new CCAdsManager.OnInterstitialEnded (OnInterstitialEnded);
						adsManager.LoadInterstitial ();
					} else {
						SceneManager.LoadScene (ParentLeveleName);
					}
				} else {
					Application.Quit ();
				}
			}
		}
	}

    void Update()
    {
            // Escape repeats OnClick's logic only in the gallery scene. Unlike OnClick, it does
            // not hide dialogBack.
            if (SceneManager.GetActiveScene().name.Equals("scene_8_LocalGallery") &&
            Input.GetKeyDown(KeyCode.Escape))
			{

			if (dialog != null && dialog.activeSelf) {

				dialog.SetActive (false);
			} else if(dialogFB != null && dialogFB.activeSelf) {

				dialogFB.SetActive (false);
			} else if (bMessageToManager) {
				if (SceneManager.GetActiveScene().name.Equals("scene_6_Decorating") 
					|| SceneManager.GetActiveScene().name.Equals("scene_4_Filling")) {
					if (SystemInfo.deviceType == DeviceType.Handheld) {
						adsManager = GameObject.FindGameObjectWithTag ("cc_ads_manager").GetComponent<CCAdsManager> ();
						adsManager.onInterstitialEnded = new CCAdsManager.OnInterstitialEnded (OnInterstitialEndedMessage);
						adsManager.LoadInterstitial ();
					}
					else 
						SceneManager.LoadScene (ParentLeveleName);
				} else {
					goPrevPhaseManager.SendMessage ("PrevPhase", this.gameObject.tag);
				}
			} else {
				if (ParentLeveleName != "Quit") {
					if (SystemInfo.deviceType == DeviceType.Handheld && !ParentLeveleName.Equals("scene_0_Menu")) {
						adsManager = GameObject.FindGameObjectWithTag ("cc_ads_manager").GetComponent<CCAdsManager> ();
						adsManager.onInterstitialEnded = new CCAdsManager.OnInterstitialEnded (OnInterstitialEnded);
						adsManager.LoadInterstitial ();
					} else
						SceneManager.LoadScene (ParentLeveleName);
				} else {
					Application.Quit ();
				}
			}
		} 
	}


	public void OnInterstitialEnded(string param)
	{
		Debug.Log ("BackAndroid OnInterstitialEnded");
		SceneManager.LoadScene (ParentLeveleName);
	}

	/// <summary>
	/// Ignores the ad manager's param and passes this object's tag to the PrevPhase receiver.
	/// </summary>
	public void OnInterstitialEndedMessage(string param)
	{
		Debug.Log ("ButtonPrev OnInterstitialEndedMessage " + SceneManager.GetActiveScene().name);
		goPrevPhaseManager.SendMessage("PrevPhase", this.gameObject.tag);
	}

}
