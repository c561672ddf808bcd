using UnityEngine;
using GoogleMobileAds.Common;

#if UNITY_ANDROID
namespace GoogleMobileAds.Android {
    public class MobileAdsClient : GoogleMobileAds.Common.IMobileAdsClient {
        private static MobileAdsClient instance = new MobileAdsClient ();

        private MobileAdsClient() {
            // Private Constructor. This class is a singleton.
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static MobileAdsClient Instance {
            get {
                return instance;
            }
        }

        public void Initialize(string appId)
        {
            AndroidJavaClass unityPlayer  =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity =
                unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass mobileAds =
                new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
            mobileAds.CallStatic("initialize", activity,appId);
        }
    }
}
#endif
