using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests : EngineTest
{
	/// <summary>
	/// Builds the persistent scene objects first, so the object tagged cc_ads_manager exists when
	/// the tag lookup runs.
	/// </summary>
	static CCAdsManager Ads ()
	{
		SceneHost.Persistent ();
		return GameObject.FindGameObjectWithTag ("cc_ads_manager").GetComponent<CCAdsManager> ();
	}

	/// <summary>
	/// Counts recorded calls with this method name on any class. Calls made earlier in the same
	/// test are included.
	/// </summary>
	static int Count (string method) { return AndroidDevice.Calls.Count (c => c.Method == method); }

	[Fact]
	public void InitOnAwakeInitializesTheAdsAndTheirAnswersReachTheHandlers ()
	{
		// The persistent manager has already run its own init, and that init shows up in the
		// record as a runOnUiThread call.
		CCAdsManager ads = Ads ();
		Assert.True (ads.Initialized);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "runOnUiThread");
		string ended = null, video = null, failed = null;
		bool promo = false;
		ads.onInterstitialEnded = p => ended = "ended";
		ads.onVideoAdSucceeded = p => video = "watched";
		ads.onVideoAdFailed = p => failed = "failed";
		ads.onCrossPromoEnded = () => promo = true;

		// The first LoadAdReward succeeds and the second fails only because VideoAdFails is set
		// between them. The cross-promo answer arrives as a message addressed to the CCAdsManager
		// object.
		ads.LoadInterstitial ();
		ads.LoadAdReward ();
		AndroidDevice.VideoAdFails = true;
		ads.LoadAdReward ();
		AndroidDevice.Send ("CrossPromoEnded", "", "CCAdsManager");
		Assert.Equal (("ended", "watched", "failed", true), (ended, video, failed, promo));
		// The second argument of showVideoAd is the no-ads flag. NoAdsKey is not set in this test,
		// so it is false.
		Assert.Equal (false, AndroidDevice.Calls.First (c => c.Method == "showVideoAd").Args[1]);
	}

	[Fact]
	public void NothingIsShownBeforeInitAndAFailedInitCallsTheFailureHandler ()
	{
		// A bare manager made without the persistent scene has not been initialized, so both loads
		// below must be ignored.
		GameObject go = SceneHost.Make ("CCAdsManager", null, typeof (CCAdsManager));
		CCAdsManager ads = go.GetComponent<CCAdsManager> ();
		bool ended = false, complete = false;
		string error = null;
		ads.onInterstitialEnded = p => ended = true;
		ads.onAdsInitComplete = () => complete = true;
		ads.onAdsInitFailed = e => error = e;
		ads.LoadInterstitial ();
		ads.LoadAdReward ();
		Assert.False (ended);
		Assert.Equal (0, Count ("showInterstitial") + Count ("showVideoAd"));

		// Init reports completion at once. A later AdsInitFailed message passes its text to
		// onAdsInitFailed and clears Initialized.
		ads.Init ();
		Assert.True (complete && ads.Initialized);
		AndroidDevice.Send ("AdsInitFailed", "no network", "CCAdsManager");
		Assert.Equal ("no network", error);
		Assert.False (ads.Initialized);
	}

	[Fact]
	public void AVideoIsAskedForOnlyWhenAvailableAndCarriesTheNoAdsFlag ()
	{
		CCAdsManager ads = Ads ();
		// With no video available, LoadAdReward records no showVideoAd. Once a video is available
		// and NoAdsKey is 1, Single requires exactly one call, carrying the flag as true.
		AndroidDevice.VideoAdAvailable = false;
		ads.LoadAdReward ();
		Assert.Equal (0, Count ("showVideoAd"));
		AndroidDevice.VideoAdAvailable = true;
		PlayerPrefs.SetInt (GameManager.NoAdsKey, 1);
		ads.LoadAdReward ();
		Assert.Equal (true, AndroidDevice.Calls.Single (c => c.Method == "showVideoAd").Args[1]);
	}

	[Fact]
	public void TheBannerUsesTheFacebookIdThenAdMobsThenTheTestUnit ()
	{
		CCAdsManager ads = Ads ();
		GameObject host = SceneHost.Make ("Scene", null);
		// No unit IDs are stored yet, so the banner is an AdMob BannerView built with this fixed
		// fallback unit.
		ads.ShowBannerAd (host);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "<init>" && c.ClassName.EndsWith ("BannerView") && (string)c.Args[0] == "ca-app-pub-3940256099942544/6300978111");

		AndroidDevice.AdmobBannerUnitId = "admob-id";
		AndroidDevice.FacebookBannerUnitId = "fb-id";
		// Both getters fetch IDs from the bridge. The Facebook ID is stored in Preferences under
		// FacebookBannerUnitIdKey.
		ads.GetAdmobBannerUnitId ();
		ads.GetFacebookBannerUnitId ();
		Assert.Equal ("fb-id", Preferences.GetString (GameManager.FacebookBannerUnitIdKey));
		// Clearing the record leaves only this ShowBannerAd's calls for the asserts below.
		AndroidDevice.Calls.Clear ();
		ads.ShowBannerAd (host);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "Show" && c.ClassName == "AudienceNetwork.AdView");
		Assert.DoesNotContain (AndroidDevice.Calls, c => c.ClassName.EndsWith ("BannerView"));

		AndroidDevice.Calls.Clear ();
		// When the Audience Network load fails, the manager falls back to a BannerView with the
		// stored AdMob ID.
		AndroidDevice.NextAdLoadFails = true;
		ads.ShowBannerAd (host);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "<init>" && c.ClassName.EndsWith ("BannerView") && (string)c.Args[0] == "admob-id");

		// After the fallback both views exist, so HideBanner both disposes the Audience Network
		// view and hides the BannerView.
		ads.HideBanner ();
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "Dispose" && c.ClassName == "AudienceNetwork.AdView");
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "Hide" && c.ClassName.EndsWith ("BannerView"));
	}

	[Fact]
	public void CrossPromoGalleryRulesAndShareCallsReachTheBridge ()
	{
		CCAdsManager ads = Ads ();
		ads.LoadCrossPromo ();
		ads.GetJsonCrossPromo ();
		ads.SendCrossPromoEvent ("promo_click");
		ads.InitPublicGallery ();
		ads.LaunchPublicGallery ();
		ads.ShowRulesDialog ();
		ads.ShowFBShareDialog ();
		// Only checks that each Java method name appears at least once on AppAdsManager, not which
		// wrapper produced it.
		foreach (string method in new[] { "showCrossPromo", "loadCrossPromo", "sendCrossPromoEvent", "initPublicGallery", "launchPublicGallery", "showRulesDialog", "showFBShareDialog" })
			Assert.Contains (AndroidDevice.Calls, c => c.Method == method && c.ClassName == "com.rentefen.unity.AppAdsManager");
	}

	[Fact]
	public void ACrossPromoItemCachesItsImageOnceLoadedAndAClickSendsTheEventAndOpensTheAddress ()
	{
		// Called only for the persistent scene setup it performs.
		Ads ();
		// The image lives outside persistent, so a cached copy in persistent can be told apart
		// from the source.
		string source = Path.Combine (persistent, "source");
		Directory.CreateDirectory (source);
		string url = "file://" + Path.Combine (source, "promo.png");

		// Builds an inactive item, wires its text, image and scroll view, activates it and calls
		// SetImage. It then steps frames until the image object turns on, giving up after 100
		// frames.
		CrosspromoItem Item ()
		{
			GameObject go = SceneHost.Make ("Promo", null);
			go.SetActive (false);
			CrosspromoItem item = go.AddComponent<CrosspromoItem> ();
			item.ButtonText = SceneHost.Make<Text> ("Text", go.transform);
			item.ButtonImage = SceneHost.Make<RawImage> ("Image", go.transform);
			item.ButtonImageObject = item.ButtonImage.gameObject;
			item.ButtonImageObject.SetActive (false);
			item.scrollView = go.AddComponent<ScrollView> ();
			go.SetActive (true);
			item.SetImage (url);
			for (int i = 0; i < 100 && !item.ButtonImageObject.activeSelf; i++)
				StandIn.Step ();
			return item;
		}
		// The source file is missing, so the image never shows, the loop runs all 100 steps and
		// nothing is cached.
		Item ();
		Assert.False (File.Exists (Path.Combine (persistent, "promo.png")));
		// The next item loads this 3×2 PNG, gets a width of 3 and copies the file into persistent.
		File.WriteAllBytes (Path.Combine (source, "promo.png"), new Texture2D (3, 2).EncodeToPNG ());
		CrosspromoItem first = Item ();
		Assert.Equal (3, first.ButtonImage.texture.width);
		Assert.True (File.Exists (Path.Combine (persistent, "promo.png")));

		// With the source deleted, the third item still gets a height of 2, which can only come
		// from the cached copy.
		File.Delete (Path.Combine (source, "promo.png"));
		CrosspromoItem second = Item ();
		Assert.Equal (2, second.ButtonImage.texture.height);

		second.SetName ("Game");
		second.SetUrl ("market://details?id=game");
		second.SetAdEvent ("promo_game");
		// The click sends the item's ad event through the bridge and opens its market address.
		second.Button_Click ();
		Assert.Equal ("Game", second.ButtonText.text);
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "sendCrossPromoEvent" && (string)c.Args[0] == "promo_game");
		Assert.Equal (new[] { "market://details?id=game" }, StandIn.OpenedUrls);
	}

	[Fact]
	public void MobileAdsClientInitializesMobileAdsWithTheActivityAndId ()
	{
		// Goes straight through the client singleton. The record must hold exactly one MobileAds
		// call, with a non-null first argument and the app ID second.
		GoogleMobileAds.Android.MobileAdsClient.Instance.Initialize ("app-id");
		var call = AndroidDevice.Calls.Single (c => c.ClassName == "com.google.android.gms.ads.MobileAds");
		Assert.Equal ("initialize", call.Method);
		Assert.Equal ("app-id", call.Args[1]);
		Assert.NotNull (call.Args[0]);
	}

	[Fact]
	public void GameManagerToastsSharesAttachingOnlyAnExistingFileAndSavesToTheGallery ()
	{
		StandIn.DeviceType = DeviceType.Handheld;
		GameManager game = GameManager.Instance;
		game.showToastOnUiThread ("Saved");
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "makeText" && c.Args[1].ToString () == "Saved");
		Assert.Contains (AndroidDevice.Calls, c => c.Method == "show" && c.ClassName == "android.widget.Toast");

		string file = Path.Combine (Application.persistentDataPath, "photo.png");
		// Without the file, the share intent gets 3 extras. Once the file exists the second share
		// adds 4, making 7, so only an existing file is attached. Both shares start the activity
		// and report shareImageComplete.
		GameManager.ShareImage (file, "s", "t", "m");
		Assert.Equal (3, Count ("putExtra"));
		File.WriteAllBytes (file, new Texture2D (2, 2).EncodeToPNG ());
		GameManager.ShareImage (file, "s", "t", "m");
		Assert.Equal (3 + 4, Count ("putExtra"));
		Assert.Equal (2, Count ("startActivity"));
		Assert.Equal (2, Count ("shareImageComplete"));

		// The returned content: address keys the stored bytes in AndroidDevice.Gallery. Decoding
		// them gives back the 4-pixel width.
		string address = GameManager.SaveImageToGallery (new Texture2D (4, 4), "title", "description");
		Assert.StartsWith ("content:", address);
		var saved = new Texture2D (1, 1);
		saved.LoadImage (AndroidDevice.Gallery[address]);
		Assert.Equal (4, saved.width);
	}
}
