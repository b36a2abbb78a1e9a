/*
 * Wraps the Facebook SDK calls. Init, login with the profile and friends permissions, and friend
 * invites each report success through a public Action that the caller sets beforehand. A null
 * Action is skipped. Awake publishes the instance, and picture loads run as coroutines on this
 * object.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The game's side of the Facebook sign-in: init, login, friend invites, sharing and pictures.
/// </summary>
public class FacebookController : MonoBehaviour
{
	public static FacebookController instance;

	public Action onFacebookInitComplete;
	public Action onFacebookLoginComplete;
	public Action onAppRequestComplete;

	void Awake()
	{
		instance = this;
	}

	public void InitFacebook()
	{
		// Init is requested only once. If the SDK is already initialized, onFacebookInitComplete
		// is not called at all.
		if (!FB.IsInitialized)
		{
			FB.Init(OnInitComplete);
		}
	}

	private void OnInitComplete()
	{
		if (onFacebookInitComplete != null)
		{
			onFacebookInitComplete();
		}
	}

	public void LoginFacebook()
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLoginComplete);
	}

	private void OnLoginComplete(ILoginResult result)
	{
		// The result object is not read. Success is judged by FB.IsLoggedIn after the attempt, so
		// a cancelled or failed login fires nothing.
		if (FB.IsLoggedIn && onFacebookLoginComplete != null)
		{
			onFacebookLoginComplete();
		}
	}

	public void CustomInviteFriends()
	{
		FB.AppRequest("Come and rescue the pets with me!", callback: OnAppRequestResult);
	}

	private void OnAppRequestResult(IAppRequestResult result)
	{
		// Only a request with no error that was not cancelled counts as complete.
		if (result.Error == null && !result.Cancelled && onAppRequestComplete != null)
		{
			onAppRequestComplete();
		}
	}

	/// <summary>
	/// Shares the game's Facebook page.
	/// </summary>
	public void CallFBFeed()
	{
		FB.ShareLink(new Uri("https://www.facebook.com/" + ConfigController.Config.facebookPageID));
	}

	public void LoadPictureAPI(string url, Action<Texture2D> callback, int width, int height, bool isMine)
	{
		// Gives static callers a MonoBehaviour to run the download on. isMine is passed through to
		// CUtils.LoadPicture unchanged.
		StartCoroutine(CUtils.LoadPicture(url, callback, width, height, isMine));
	}
}
