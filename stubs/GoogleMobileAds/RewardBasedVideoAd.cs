// Stands in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): the rewarded video singleton.
// A requested video loads; showing a loaded video raises OnAdRewarded with the ad unit's reward
// (one "Reward", AdMob's default) and uses it up, so it must be requested again.
using System;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

		public static RewardBasedVideoAd Instance
		{
			get { return instance; }
		}

		public event EventHandler<Reward> OnAdRewarded;

		string loadedAdUnitId;

		RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loadedAdUnitId = adUnitId;
		}

		public bool IsLoaded()
		{
			return loadedAdUnitId != null;
		}

		public void Show()
		{
			if (loadedAdUnitId == null)
			{
				return;
			}
			Console.WriteLine("[ad] rewarded video shown (" + loadedAdUnitId + ")");
			loadedAdUnitId = null;
			if (OnAdRewarded != null)
			{
				OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
			}
		}
	}
}
