// Stands in for Facebook's Audience Network SDK: AdView with its callbacks, AdSize, AdSettings and
// Utility.AdUtility. A view loads at once and calls AdViewDidLoad, or AdViewDidFailWithError when the
// host set AndroidDevice.NextAdLoadFails. Calls are recorded in AndroidDevice.Calls.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public enum AdSize { BANNER_HEIGHT_50 }

	public class AdView : IDisposable
	{
		public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
		public Action<string> AdViewDidFailWithError;
		public bool IsShown { get; private set; }
		bool disposed;

		public AdView (string placementId, AdSize size)
		{
			AndroidDevice.Record ("AudienceNetwork.AdView", this, "<init>", new object[] { placementId, size });
		}

		public void Register (GameObject gameObject) { AndroidDevice.Record ("AudienceNetwork.AdView", this, "Register", new object[] { gameObject }); }

		public void LoadAd ()
		{
			AndroidDevice.Record ("AudienceNetwork.AdView", this, "LoadAd", null);
			if (AndroidDevice.NextAdLoadFails)
			{
				AndroidDevice.NextAdLoadFails = false;
				AdViewDidFailWithError?.Invoke ("No fill");
			}
			else
				AdViewDidLoad?.Invoke ();
		}

		public void Show (double y)
		{
			AndroidDevice.Record ("AudienceNetwork.AdView", this, "Show", new object[] { y });
			IsShown = !disposed;
		}

		public void Dispose ()
		{
			AndroidDevice.Record ("AudienceNetwork.AdView", this, "Dispose", null);
			disposed = true;
			IsShown = false;
		}

		public static implicit operator bool (AdView view) { return view != null && !view.disposed; }
	}

	public static class AdSettings
	{
		public static void AddTestDevice (string deviceIdHash) { AndroidDevice.Record ("AudienceNetwork.AdSettings", null, "AddTestDevice", new object[] { deviceIdHash }); }
	}
}

namespace AudienceNetwork
{
	public static class Utility
	{
		public static class AdUtility
		{
			/// <summary>Device pixels to density-independent pixels (160 dpi is one).</summary>
			public static double convert (double deviceSize) { return deviceSize / (Screen.dpi / 160.0); }
		}
	}
}
