/*
 * Bridges Unity to a native Android ads class through JNI, and drives banner ads through the
 * Audience Network and Google Mobile Ads plugins. Awake keeps the object alive across scene loads
 * and resolves the Java activity and class. Init then asks the native side to initialise on the UI
 * thread. Public methods such as AdsInitComplete and InterstitialEnded are the entry points for
 * results: they set the initialised flag and forward to whichever delegate a caller assigned.
 * Interstitial and rewarded calls do nothing until AdsInitComplete has set that flag.
 */
using UnityEngine;
using AudienceNetwork;

public class CCAdsManager : MonoBehaviour
{
	/// <summary>
	/// Created in Awake, and every native call depends on them, so no method works before Awake has
	/// run.
	/// </summary>
	AndroidJavaClass adsCls;
	AndroidJavaClass unityPlayer;
	AndroidJavaObject activity;

	AdView adView;
	GoogleMobileAds.Api.BannerView bannerView;

	public delegate void OnAdsInitComplete();
	public OnAdsInitComplete onAdsInitComplete;

	public delegate void OnAdsInitFailed(string param);
	public OnAdsInitFailed onAdsInitFailed;

	public delegate void OnInterstitialEnded(string param);
	/// <summary>
	/// Callers such as the back button assign this with =, so the latest assignment wins. It is not
	/// cleared after it fires.
	/// </summary>
	public OnInterstitialEnded onInterstitialEnded;

	public delegate void OnVideoAdSucceeded(string param);
	public OnVideoAdSucceeded onVideoAdSucceeded;

	public delegate void OnVideoAdFailed(string param);
	public OnVideoAdFailed onVideoAdFailed;

	public delegate void OnCrossPromoEnded();
	public OnCrossPromoEnded onCrossPromoEnded;

	/// <summary>
	/// When true, Awake calls Init itself; otherwise other code must call Init.
	/// </summary>
	public bool InitOnAwake = false;
	private bool initialized_ = false;

	public bool Initialized
	{
		set
		{
			initialized_ = value;
		}
		get{
			return initialized_;
		}
	}

	// Use this for initialization
	void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		// Starts false so that ads are enabled only after AdsInitComplete runs.
		initialized_ = false;

		//init java stuff
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		adsCls = new AndroidJavaClass("com.rentefen.unity.AppAdsManager");


		//init ads if needed
		if(InitOnAwake)
		{
			Init();
		}
	}

	public void Init()
	{
		// Init returns at once, and initialized_ stays false until AdsInitComplete is called.
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			adsCls.CallStatic("initAds", activity);
		}));
	}

	public void LoadInterstitial()
	{
		if (!initialized_) return;
		adsCls.CallStatic("showInterstitial", activity);	
	}


	public void LoadInterstitial(string adtype)
	{
		if (!initialized_) return;
		adsCls.CallStatic("showInterstitial", activity, adtype);	
	}

	public void LoadAdReward()
	{
		if (!initialized_) return;

		// The no-ads preference is passed as the native call's boolean argument. Nothing is shown
		// when no video is ready.
		bool removeAds = Preferences.GetBool(GameManager.NoAdsKey);
		bool isVideoAvailable = isVideoAdAvailable();
		if(isVideoAvailable)
		{
			if(removeAds)
				adsCls.CallStatic("showVideoAd", activity, true);
			else
				adsCls.CallStatic("showVideoAd", activity, false);
		}
		else
		{
			Debug.Log("[CCAdsManager] video ad not ready.");
		}
	}

	public bool isVideoAdAvailable()
	{
		bool isVideoAvailable = adsCls.CallStatic<bool>("isVideoAdAvailable", activity); 
		return isVideoAvailable;
	}

	public void LoadCrossPromo()
	{	
		adsCls.CallStatic("showCrossPromo", activity);
	}

	public string GetJsonCrossPromo()
	{
		return adsCls.CallStatic<string>("loadCrossPromo", activity, "settings");
	}
	public void ShowCrossPromo()
	{
		adsCls.CallStatic("showCrossPromo", activity);
	}
	public void SendCrossPromoEvent(string adEvent)
	{
		adsCls.CallStatic("sendCrossPromoEvent", adEvent);
	}

	public void InitPublicGallery()
	{
		adsCls.CallStatic("initPublicGallery", activity, "paintings", "CupcakeMakerSalon");
	}

	public void LaunchPublicGallery()
	{
		adsCls.CallStatic("launchPublicGallery", activity);
	}

	public void ShowRulesDialog()
	{
		adsCls.CallStatic("showRulesDialog", activity);
	}

	public void ShowFBShareDialog()
	{
		adsCls.CallStatic("showFBShareDialog", activity);
	}

	public void GetAdmobBannerUnitId()
	{
		// Stored for ShowBannerAd, which reads the saved ids instead of asking the native side
		// each time.
		string admobID = adsCls.CallStatic<string>("getAdmobBannerUnitId");
		Debug.Log("GetAdmobBannerUnitId " + admobID);
		Preferences.SetString(GameManager.AdmobBannerUnitIdKey, admobID);
	}

	public void GetFacebookBannerUnitId()
	{
		string adID = adsCls.CallStatic<string>("getFacebookBannerUnitId");
		Debug.Log("GetFacebookBannerUnitId " + adID);
		Preferences.SetString(GameManager.FacebookBannerUnitIdKey, adID);
	}



	//facebook banner

	public void ShowBannerAd(GameObject goOwner)
	{
		// Order of preference: a stored Audience Network unit id, then a stored AdMob id, then the
		// AdMob test unit. An empty or null stored string counts as absent.
		adsCls.CallStatic("loadBanner", activity, true);
		string admobID = Preferences.GetString(GameManager.AdmobBannerUnitIdKey);
		string adID = Preferences.GetString(GameManager.FacebookBannerUnitIdKey);
		Debug.Log("Show FB Banner ");
		if(adID!= null && !adID.Equals(string.Empty))
		{
			ShowFBBanner(adID, admobID, goOwner);
		} 
		else 
		{
			if(admobID!= null && !admobID.Equals(string.Empty))
			{
				ShowAdmobBanner(admobID);
			}
			else
			{
				Debug.Log("Admob unity ID: null");
				string adUnitId = "ca-app-pub-3940256099942544/6300978111";	// test id
				GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
					.AddTestDevice("SIMULATOR")
					.AddTestDevice("YOUR_TEST_DEVICE_ID")
					.Build();
				GoogleMobileAds.Api.BannerView bannerView = new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Top);
				bannerView.LoadAd(request);
			}

		}
	 
	}


	private void ShowFBBanner(string adID, string admobUnitID, GameObject goOwner)
	{
		Debug.Log("Facebook unity ID: " + adID);
		// Any previous Audience Network view is disposed before the new one replaces the field.
		if (adView)
		{
			adView.Dispose();
		}
		adView = new AdView(adID, AdSize.BANNER_HEIGHT_50);
		adView.Register(goOwner);

		AdSettings.AddTestDevice("YOUR_FB_TEST_DEVICE_HASH");

		// Set delegates to get notified on changes or when the user interacts with the ad.
		adView.AdViewDidLoad = (delegate() {
			Debug.Log("Ad view loaded.");
			double dp = Utility.AdUtility.convert(Screen.height);
			adView.Show(0);
		});
		// On failure it tries the AdMob id that was read when this banner was requested. If that
		// id is empty, the failure is only logged.
		adView.AdViewDidFailWithError = (delegate(string error) {
			Debug.Log("Ad view failed to load with error: " + error);
			if(admobUnitID!= null && !admobUnitID.Equals(string.Empty))
			{
				ShowAdmobBanner(admobUnitID);
			}
		});
		adView.AdViewWillLogImpression = (delegate() {
			Debug.Log("Ad view logged impression.");
		});
		adView.AdViewDidClick = (delegate() {
			Debug.Log("Ad view clicked.");
		});

		// Initiate a request to load an ad.
		adView.LoadAd();	
	}

	public void ShowAdmobBanner(string adID)
	{
		Debug.Log("Admob unity ID: " + adID);

		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
			.AddTestDevice("SIMULATOR")
			.AddTestDevice("YOUR_TEST_DEVICE_ID")
			.AddExtra("color_bg","9B30FF")
			.Build();

		// The previous AdMob banner is destroyed first, because the field tracks only the latest
		// one.
		if (bannerView != null) {
			bannerView.Destroy();
		}
		bannerView = new GoogleMobileAds.Api.BannerView(adID, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Top);

		// Register for ad events.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;

		bannerView.Show();
		bannerView.LoadAd(request);
	}

	 
	public void HideBanner()
	{
		Debug.Log("HideBanner");
		// adView is set to null after disposal so a later ShowFBBanner does not dispose it again.
		// The AdMob banner is only hidden and stays in bannerView.
		if (adView)
		{
			adView.Dispose();
			adView = null;
		}
		  
		if (bannerView != null) {
			bannerView.Hide();
		}
	}


	/////Callback messages from library
	public void AdsInitComplete()
	{
		initialized_ = true;
		if(onAdsInitComplete != null)
		{
			onAdsInitComplete();
		}
	}
	public void AdsInitFailed(string errorMessage)
	{
		// A failure clears the flag, so interstitial and reward calls become no-ops again.
		initialized_ = false;
		if(onAdsInitFailed != null)
		{
			onAdsInitFailed(errorMessage);
		}
	}

	public void InterstitialEnded(string param)
	{
		// If no delegate is assigned, the event is dropped; the same holds for the other
		// forwarding methods below.
		if(onInterstitialEnded != null)
		{
			onInterstitialEnded(param);
		}
	}
	public void VideoAdSucceeded(string param)
	{
		if(onVideoAdSucceeded != null)
		{
			onVideoAdSucceeded(param);
		}
	}
	public void VideoAdFailed(string param)
	{
		if(onVideoAdFailed != null)
		{
			onVideoAdFailed(param);
		}
	}

	public void CrossPromoEnded()
	{
		if(onCrossPromoEnded != null)
		{
			onCrossPromoEnded();
		}
	}

	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		Debug.Log ("Admob banner loaded");
	}

	public void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		Debug.Log ("Admob banner FailedToLoad");
	}

	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		Debug.Log ("Admob banner AdOpened");
	}

	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		Debug.Log ("Admob banner AdClosed");
	}

}
