// Stands in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): a full-screen interstitial.
// A requested ad loads; showing a loaded one prints "[ad] interstitial shown" and uses it up.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			Console.WriteLine("[ad] interstitial shown (" + adUnitId + ")");
		}
	}
}
