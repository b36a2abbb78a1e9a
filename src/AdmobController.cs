/*
 * Keeps one rewarded video and one interstitial loading. Awake publishes the instance and takes
 * the shared rewarded-video object, and Start then requests both ads. Each Show method shows its
 * ad only once it has loaded, then asks for the next one at once. A Show call made before loading
 * has finished does nothing.
 */
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Loads the rewarded video and the interstitial, and loads each again after it is shown.
/// </summary>
public class AdmobController : MonoBehaviour
{
	public static AdmobController instance;

	public string rewardedVideoAdUnitId = "ca-app-pub-3940256099942544/5224354917";
	public string interstitialAdUnitId = "ca-app-pub-3940256099942544/1033173712";

	public RewardBasedVideoAd rewardBasedVideo;

	private InterstitialAd interstitial;

	void Awake()
	{
		instance = this;
		rewardBasedVideo = RewardBasedVideoAd.Instance;
	}

	void Start()
	{
		RequestRewardBasedVideo();
		RequestInterstitial();
	}

	public void RequestRewardBasedVideo()
	{
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoAdUnitId);
	}

	private void RequestInterstitial()
	{
		// A new InterstitialAd is made for each load, so the ad just shown is replaced rather than
		// reloaded.
		interstitial = new InterstitialAd(interstitialAdUnitId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void ShowRewardBasedVideo()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
			RequestRewardBasedVideo();
		}
	}

	public void ShowInterstitial()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
			RequestInterstitial();
		}
	}
}
