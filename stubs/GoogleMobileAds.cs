// Stand-in for the Google Mobile Ads (AdMob) service, not rebuilt: a load fills on the next frame; Show logs the ad and closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class InterstitialAd
	{
		string adUnitId;
		float loadTime = float.MaxValue;

		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob: request " + adUnitId);
			loadTime = Time.time;
		}

		/// <summary>
		/// The ad arrives in the frame after its request.
		/// </summary>
		public bool IsLoaded()
		{
			return Time.time > loadTime;
		}

		public void Show()
		{
			Debug.Log("AdMob: show " + adUnitId);
			loadTime = float.MaxValue;
			if (AdClosed != null)
				AdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loadTime = float.MaxValue;
		}
	}
}
