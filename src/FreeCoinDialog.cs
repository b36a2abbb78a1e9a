/*
 * Offers free currency for liking the Facebook page, inviting friends, rating the game and
 * watching a rewarded video. Each row of contentTransform is addressed by the child index equal to
 * its constant, so the child order must match LIKE, INVITE_FRIEND, WATCH_VIDEO and RATE. Like and
 * rate pay out after a two-second delay, invites when the Facebook app request completes, and
 * video when the ad SDK reports a reward. Every credit runs only after the player confirms an OK
 * dialog.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class FreeCoinDialog : Dialog {
	private const int LIKE = 0;
	private const int INVITE_FRIEND = 1;
	private const int WATCH_VIDEO = 2;
	private const int RATE = 3;
	/// <summary>
	/// Action key under which the last rewarded-video time is stored and against which the video
	/// cooldown is checked.
	/// </summary>
	public const string ACTION_WATCH_ADS = "action_watch_ads";
	public const int LIKE_SHARE_INVITE_RATE_BONUS = 30;
	public RectTransform contentTransform;
	public ClockText watchVideoClock;
	public GameObject adNotAvailable;
	public Text rewardedVideoNumberText;
	protected override void Start ()
	{
		base.Start ();
		FacebookController.instance.onAppRequestComplete += OnAppRequestComplete;
		// Update free coin dialog
		UpdateItemsOnStart();
	}

	public void OnButtonClick(int index){
		Sound.instance.PlayButton (Sound.Button.Default);
		switch (index) {
		case LIKE:
			CUtils.LikeFacebookPage(ConfigController.Config.facebookPageID);
			GoogleAnalyticsV3.instance.LogEvent ("Facebook","like page","like page",0L);
			// The page is opened without confirming the like; after two seconds the reward dialog
			// opens and this row is hidden.
			Timer.Schedule (this, 2, delegate() {
				ShowReceivedCoinsDialog();
				contentTransform.GetChild (index).gameObject.SetActive (false);
			});
			break;
		case INVITE_FRIEND:
			InviteFriends();
				break;
		case RATE:
			CUtils.RateGame ();
			GoogleAnalyticsV3.instance.LogEvent ("Rate game","Rate game","Rate game",0L);
			Timer.Schedule (this, 2, delegate() {
				ShowReceivedCoinsDialog();
				contentTransform.GetChild (index).gameObject.SetActive (false);
			});
				break;
		case WATCH_VIDEO:
			WatchVideo();
				break;
		}
	}

	private void WatchVideo(){
		if (IsAvailableToShow ()) {
			AdmobController.instance.ShowRewardBasedVideo();	
			GoogleAnalyticsV3.instance.LogEvent ("Rewarded Video", "On Click", "On Click", 0L);
		} 
	}

	public void OnApplicationPause(bool pause){
		if (!pause) {
			watchVideoClock.UpdateTimeClockText();
		}
	}
		
	private void UpdateItemsOnStart(){
		// Check button like page
		if(CUtils.IsLikedFbPage(ConfigController.Config.facebookPageID)){
			contentTransform.GetChild (LIKE).gameObject.SetActive (false);
		}
		// Check button rate game;
		if (CUtils.IsGameRated ()) {
			contentTransform.GetChild (RATE).gameObject.SetActive (false);
		}
		// Check level
		if (LevelController.GetCurrentLevel () < 3) {
			// The rate row is also hidden below level 3, whether or not the game was rated.
			contentTransform.GetChild (RATE).gameObject.SetActive (false);
		}
		// Check rewarded video available
		if (AdmobController.instance.rewardBasedVideo != null) {
			AdmobController.instance.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		}
		// Set clock text
		watchVideoClock.action = ACTION_WATCH_ADS;
		watchVideoClock.duration = ConfigController.Config.rewardedVideoPeriod;
		watchVideoClock.onClockComplete += OnCountDownComplete;
		watchVideoClock.ShowClockText ();

		rewardedVideoNumberText.text = ConfigController.Config.rewardedVideoAmount.ToString ();
	}

	private void UpdateAdAvailableText(){
		adNotAvailable.SetActive (!IsAdAvailable ());
	}

	private void InviteFriends(){
		if (CheckLoginFacebook ()) {
			FacebookController.instance.CustomInviteFriends();
		} else {
			ConnectFacebook();
		}
	}

	private void OnAppRequestComplete(){
		GoogleAnalyticsV3.instance.LogEvent ("Facebook","invite friends","invite friends",0L);
		ShowReceivedCoinsDialog ();
	}

	private void ShareGame(){
		if (CheckLoginFacebook ()) {
			FacebookController.instance.CallFBFeed();
		} else {
			ConnectFacebook();
		}
	}

	/// <summary>
	/// When the player is not logged in, a toast is shown and the caller attempts a login instead
	/// of the Facebook action.
	/// </summary>
	private bool CheckLoginFacebook(){
		// Check login facebook first
		if (!Facebook.Unity.FB.IsLoggedIn) {
			Toast.instance.ShowMessage(Language.Get("CONNECT_FACEBOOK_FIRST"), 2);
			return false;
		} else {
			return true;
		}
	}

	private void ConnectFacebook(){
		// Login is attempted only once the Facebook SDK is initialized; otherwise the click shows
		// only the toast.
		if (Facebook.Unity.FB.IsInitialized) {
			FacebookController.instance.LoginFacebook();
		}
	}
		
	private void ShowReceivedCoinsDialog(){
		// The credit is deferred to the OK callback, and escape stays disabled until then, so the
		// reward is taken through OK.
		System.Action onOk = delegate() {
			CurrencyController.CreditBalance(LIKE_SHARE_INVITE_RATE_BONUS);
			allowEscape = true;
		};
		allowEscape = false;
		string message = string.Format(Language.Get("GET_COIN_LIKE_PAGE"), LIKE_SHARE_INVITE_RATE_BONUS);

		DialogController.instance.ShowOkDialog (null, message,null, onOk);
	}		

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		// Detached here so the Facebook controller does not call back into a destroyed dialog.
		FacebookController.instance.onAppRequestComplete -= OnAppRequestComplete;
		if (AdmobController.instance.rewardBasedVideo != null) {
			AdmobController.instance.rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		}
	}
		
	public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		System.Action onOk = delegate() {
			CurrencyController.CreditBalance(ConfigController.Config.rewardedVideoAmount);
			GoogleAnalyticsV3.instance.LogEvent("Free Coins","watch video","watch video",0L);
			// Recording the action time restarts the rewarded-video cooldown that
			// IsActionAvailable checks.
			CUtils.SetActionTime(ACTION_WATCH_ADS);
			watchVideoClock.ShowClockText();
			allowEscape = true;
		};
		allowEscape = false;
		string message = string.Format(Language.Get("GET_COIN_CLICK_ADS"), ConfigController.Config.rewardedVideoAmount);
		DialogController.instance.ShowOkDialog (null, message,null, onOk);
	}

	private void OnCountDownComplete(){
		UpdateAdAvailableText ();
	}

	public bool IsAvailableToShow(){
		// Requires both an elapsed cooldown and a loaded ad.
		return IsActionAvailable () && IsAdAvailable ();
	}

	private bool IsActionAvailable(){
		return CUtils.IsActionAvailable (ACTION_WATCH_ADS, ConfigController.Config.rewardedVideoPeriod);
	}

	private bool IsAdAvailable(){
		if (AdmobController.instance.rewardBasedVideo == null) {
			return false;
		}
		// When no ad is loaded, a new one is requested as a side effect, so checking availability
		// also refills the ad.
		bool result = AdmobController.instance.rewardBasedVideo.IsLoaded ();
		if (!result) {
			AdmobController.instance.RequestRewardBasedVideo();
		}
		return result;
	}

}
