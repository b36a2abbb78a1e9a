/*
 * Home screen controller. On start it shows the Facebook button only when not logged in,
 * initializes Facebook, and subscribes to its init and login events; it unsubscribes on destroy.
 * Menu buttons pass an index that either starts a Facebook login or loads the level scene, and a
 * settings button toggles an animator between show and hide.
 */
using UnityEngine;
using Bravivio;
using Facebook.Unity;

public class HomeController : BaseController
{
    const int FACE = 0;
    const int PLAY = 1;

    public GameObject faceBtn;
    public Animator settingAnim;

    bool settingShowed;

#region implemented abstract members of BaseController
    protected override void Start()
    {
        base.Start();
        faceBtn.SetActive(!CUtils.IsLoggedInFb());
        FacebookController.instance.InitFacebook();
        FacebookController.instance.onFacebookInitComplete += OnFacebookInitComplete;
        FacebookController.instance.onFacebookLoginComplete += OnFacebookLoginComplete;
        // The interstitial is skipped on the first entry into the scene and shown on later ones.
        if (numofEnterScene > 1)
        {
            CUtils.ShowInterstitialAd();
        }
    }
    #endregion

    public void OnMenuClick(int index)
    {
        switch(index)
        {
            case FACE :
            {
                FacebookController.instance.LoginFacebook();
                break;
            }

            case PLAY:
			{
				CUtils.LoadScene((int)Scene.LEVEL);
				break;
			}
        }
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    public void OnSettingClick()
    {
        // settingShowed starts false, so the first click sends "show", and each click after that
        // alternates.
        settingAnim.SetTrigger(settingShowed ? "hide" : "show");
        settingShowed = !settingShowed;
    }

    private void OnFacebookLoginComplete()
    {
        faceBtn.SetActive(false);
        CUtils.SetLoggedInFb();
    }

    private void OnFacebookInitComplete()
    {
        // After init, the button reappears if the SDK reports no login, even when the local flag
        // hid it at start.
        if (!FB.IsLoggedIn)
        {
            faceBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Unsubscribing keeps the Facebook controller singleton from calling into this destroyed
    /// controller.
    /// </summary>
    void OnDestroy()
    {
        FacebookController.instance.onFacebookLoginComplete -= OnFacebookLoginComplete;
        FacebookController.instance.onFacebookInitComplete -= OnFacebookInitComplete;
    }
}
