/*
 * Goes back one step, showing an interstitial ad on handheld devices and moving on only from the
 * ad's end callback, either by sending a PrevPhase message to the phase manager or by loading
 * ParentLeveleName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonPrev : MonoBehaviour {

	public string ParentLeveleName;
	public GameObject goPrevPhaseManager;
    public bool bMessageToManager;
	private CCAdsManager adsManager;
	private int iBuildIndex;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		if (this.enabled) {
			if (bMessageToManager) {
				Debug.Log("Check where is: " + SceneManager.GetActiveScene().name);
				// In scene_6_Decorating and scene_4_Filling, the PrevPhase message waits for the
				// ad; other scenes send it at once.
				if (SceneManager.GetActiveScene().name == "scene_6_Decorating" || SceneManager.GetActiveScene().name.Equals("scene_4_Filling")) {
					if(SystemInfo.deviceType == DeviceType.Handheld){
						adsManager = GameObject.FindGameObjectWithTag("cc_ads_manager").GetComponent<CCAdsManager>();
						adsManager.onInterstitialEnded = OnInterstitialEndedMessage;
						adsManager.LoadInterstitial();
					}
				} else {
        		goPrevPhaseManager.SendMessage("PrevPhase", this.gameObject.tag);
				}
			} else {
				// From scene_3_Cake the target becomes scene_2_Cutting when fruits can be cut, the
				// scene ButtonNext skips otherwise.
				if(SceneManager.GetActiveScene().name == "scene_3_Cake" && GameManager.Instance.CanCutFruits()) {
					ParentLeveleName = "scene_2_Cutting";
				}
				// Off handheld devices no callback is registered, so this branch loads no scene.
				if(SystemInfo.deviceType == DeviceType.Handheld){
                    adsManager = GameObject.FindGameObjectWithTag("cc_ads_manager").GetComponent<CCAdsManager>();
					adsManager.onInterstitialEnded = OnInterstitialEnded;
					adsManager.LoadInterstitial();
				}
			}
		}
	}

	public void OnInterstitialEnded(string param)
	{
		Debug.Log ("ButtonPrev OnInterstitialEnded "+ SceneManager.GetActiveScene().name);
		SceneManager.LoadScene(ParentLeveleName);
	}

	public void OnInterstitialEndedMessage(string param)
	{
		Debug.Log ("ButtonPrev OnInterstitialEndedMessage "+ SceneManager.GetActiveScene().name);
    		goPrevPhaseManager.SendMessage("PrevPhase", this.gameObject.tag);
	}
}
