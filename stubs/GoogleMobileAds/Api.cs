// Stands in for the Google Mobile Ads SDK's GoogleMobileAds.Api: AdRequest and its Builder, AdSize,
// AdPosition, BannerView and its events. A banner loads at once and raises OnAdLoaded, or
// OnAdFailedToLoad when the host set AndroidDevice.NextAdLoadFails. Calls are recorded in AndroidDevice.Calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> TestDevices { get; } = new List<string> ();
		public Dictionary<string, string> Extras { get; } = new Dictionary<string, string> ();

		public class Builder
		{
			readonly AdRequest request = new AdRequest ();
			public Builder AddTestDevice (string deviceId) { request.TestDevices.Add (deviceId); return this; }
			public Builder AddExtra (string key, string value) { request.Extras[key] = value; return this; }
			public AdRequest Build () { return request; }
		}
	}

	public class AdSize
	{
		/// <summary>
		/// SmartBanner carries no width or height here; the SDK's SmartBanner is a full-width size
		/// fitted to the screen.
		/// </summary>
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public enum AdPosition { Top }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public bool IsShown { get; private set; }

		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			AndroidDevice.Record ("GoogleMobileAds.Api.BannerView", this, "<init>", new object[] { adUnitId, adSize, position });
		}

		public void LoadAd (AdRequest request)
		{
			AndroidDevice.Record ("GoogleMobileAds.Api.BannerView", this, "LoadAd", new object[] { request });
			if (AndroidDevice.NextAdLoadFails)
			{
				AndroidDevice.NextAdLoadFails = false;
				OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "No fill" });
			}
			else
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
		}

		public void Show () { IsShown = true; AndroidDevice.Record ("GoogleMobileAds.Api.BannerView", this, "Show", null); }
		public void Hide () { IsShown = false; AndroidDevice.Record ("GoogleMobileAds.Api.BannerView", this, "Hide", null); }
		public void Destroy () { IsShown = false; AndroidDevice.Record ("GoogleMobileAds.Api.BannerView", this, "Destroy", null); }
	}
}

namespace GoogleMobileAds.Common
{
	public interface IMobileAdsClient
	{
		void Initialize (string appId);
	}
}
