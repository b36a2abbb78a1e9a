// Stands in for the Facebook SDK for Unity (Facebook.Unity): a plain local sign-in.
// Init completes on the next frame, as the SDK loads in the background. Logging in always
// succeeds and is remembered in PlayerPrefs like the SDK's cached access token, so fresh saved
// data means signed out. App requests and shares complete locally.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public static class FB
	{
		const string TokenKey = "fb_access_token";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return PlayerPrefs.HasKey(TokenKey); }
		}

		public static void Init(InitDelegate onInitComplete = null)
		{
			var loader = new GameObject("FacebookSdkLoader").AddComponent<SdkLoader>();
			UnityEngine.Object.DontDestroyOnLoad(loader.gameObject);
			loader.StartCoroutine(CompleteInit(loader.gameObject, onInitComplete));
		}

		static IEnumerator CompleteInit(GameObject loader, InitDelegate onInitComplete)
		{
			yield return null;
			IsInitialized = true;
			UnityEngine.Object.Destroy(loader);
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			PlayerPrefs.SetString(TokenKey, Guid.NewGuid().ToString("N"));
			PlayerPrefs.Save();
			if (callback != null)
			{
				callback(new Result(null));
			}
		}

		public static void AppRequest(string message, FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (callback != null)
			{
				callback(new Result(IsLoggedIn ? null : "Not logged in"));
			}
		}

		public static void ShareLink(Uri contentURL)
		{
			Console.WriteLine("[fb] shared " + contentURL);
		}

		/// <summary>Hosts the SDK's background loading.</summary>
		class SdkLoader : MonoBehaviour
		{
		}
	}
}
