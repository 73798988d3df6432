// Stand-in for the Google Mobile Ads (AdMob) Unity plugin's GoogleMobileAds.Api types that
// src/XAdmobBanner.cs, src/XAdmobInterstitial.cs and src/GoogleMobileAds/** use.
// There is no ad network outside Unity: every load fails (banner) or never succeeds
// (interstitial), nothing is ever shown. Only the members the game calls are offered.
// AdPosition is declared in src/GoogleMobileAds/Api/Utility.cs.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public AdSize(int width, int height) { }
	}

	public class BannerView
	{
		internal const string NoAdNetworkMessage = "No ad network is available in this build.";

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		// Fails at once, raising OnAdFailedToLoad; OnAdLoaded is never raised.
		public void LoadAd(AdRequest request)
		{
			OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = NoAdNetworkMessage });
		}

		public void Show()
		{
		}

		public void Destroy()
		{
		}
	}

	public class InterstitialAd
	{
		public InterstitialAd(string adUnitId)
		{
		}

		// No ad network: a request never ends, so none of these events is ever raised.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		public void LoadAd(AdRequest request)
		{
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void Show()
		{
		}
	}
}
