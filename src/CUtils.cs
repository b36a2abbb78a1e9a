using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's utilities: lists, timed actions, scenes, store and social flags, pictures.
/// </summary>
public static class CUtils
{
	public static List<T> ToList<T>(T item)
	{
		return new List<T> { item };
	}

	/// <summary>
	/// The runs of items between separator items, in order; no run is empty.
	/// </summary>
	public static List<List<T>> Split<T>(List<T> list, Predicate<T> separator)
	{
		return GetArrList(list, x => !separator(x));
	}

	/// <summary>
	/// The runs of consecutive items that match, in order.
	/// </summary>
	public static List<List<T>> GetArrList<T>(List<T> list, Predicate<T> match)
	{
		List<List<T>> runs = new List<List<T>>();
		List<T> run = null;
		foreach (T item in list)
		{
			if (!match(item))
			{
				run = null;
				continue;
			}
			if (run == null)
			{
				run = new List<T>();
				runs.Add(run);
			}
			run.Add(item);
		}
		return runs;
	}

	/// <summary>
	/// The items of a separated text, each converted to T; an empty text gives no items.
	/// </summary>
	public static List<T> BuildListFromString<T>(string text, char separator)
	{
		List<T> list = new List<T>();
		if (string.IsNullOrEmpty(text))
		{
			return list;
		}
		foreach (string item in text.Split(separator))
		{
			list.Add((T)Convert.ChangeType(item, typeof(T), CultureInfo.InvariantCulture));
		}
		return list;
	}

	/// <summary>
	/// The wall clock when the game started, in seconds since the Unix epoch.
	/// </summary>
	private static readonly double startTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0 - Time.realtimeSinceStartup;

	/// <summary>
	/// Seconds since the Unix epoch: the wall clock at the start plus the play time since, so the
	/// cooldowns move with the clocks that count them.
	/// </summary>
	public static double GetCurrentTime()
	{
		return startTime + Time.realtimeSinceStartup;
	}

	/// <summary>
	/// When the action last happened (saved under action + "_time"); 0 if never.
	/// </summary>
	public static double GetActionTime(string action)
	{
		double time;
		double.TryParse(CPlayerPrefs.GetString(action + "_time"), NumberStyles.Float, CultureInfo.InvariantCulture, out time);
		return time;
	}

	public static double GetActionDeltaTime(string action)
	{
		return GetCurrentTime() - GetActionTime(action);
	}

	public static void SetActionTime(string action)
	{
		SetActionTime(action, GetCurrentTime());
	}

	public static void SetActionTime(string action, double time)
	{
		CPlayerPrefs.SetString(action + "_time", time.ToString("R", CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// True once period seconds have passed since the action; an action never done is available
	/// if availableFirstTime.
	/// </summary>
	public static bool IsActionAvailable(string action, int period, bool availableFirstTime = true)
	{
		if (!CPlayerPrefs.HasKey(action + "_time"))
		{
			return availableFirstTime;
		}
		return GetActionDeltaTime(action) >= period;
	}

	/// <summary>
	/// The text of a Resources file (path without extension), or null if there is none.
	/// </summary>
	public static string ReadFileContent(string path)
	{
		TextAsset asset = Resources.Load<TextAsset>(path);
		return asset == null ? null : asset.text;
	}

	public static void LoadScene(int index)
	{
		SceneManager.LoadScene(index);
	}

	public static void ShowInterstitialAd()
	{
		AdmobController.instance.ShowInterstitial();
	}

	public static void OpenStore(string package)
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + package);
	}

	public static void RateGame()
	{
		OpenStore(ConfigController.Config.packageName);
		CPlayerPrefs.SetBool("game_rated", true);
	}

	public static bool IsGameRated()
	{
		return CPlayerPrefs.GetBool("game_rated");
	}

	public static void LikeFacebookPage(string pageId)
	{
		Application.OpenURL("https://www.facebook.com/" + pageId);
		CPlayerPrefs.SetBool("liked_fb_page_" + pageId, true);
	}

	public static bool IsLikedFbPage(string pageId)
	{
		return CPlayerPrefs.GetBool("liked_fb_page_" + pageId);
	}

	public static bool IsLoggedInFb()
	{
		return CPlayerPrefs.GetBool("logged_in_fb");
	}

	public static void SetLoggedInFb()
	{
		CPlayerPrefs.SetBool("logged_in_fb", true);
	}

	/// <summary>
	/// Whether the player has ever completed a purchase.
	/// </summary>
	public static bool IsBuyItem()
	{
		return CPlayerPrefs.GetBool("buy_item");
	}

	public static void SetBuyItem()
	{
		CPlayerPrefs.SetBool("buy_item", true);
	}

	/// <summary>
	/// Only Android's package manager can tell, through the Java bridge that the engine stand-in
	/// lacks; off Android no app counts as installed.
	/// </summary>
	public static bool IsAppInstalled(string package)
	{
		return false;
	}

	/// <summary>
	/// The Graph API address of a profile picture of that size (and type, when one is given).
	/// </summary>
	public static string GetFacePictureURL(string facebookID, int? width, int? height, string type)
	{
		return "https://graph.facebook.com/" + facebookID + "/picture?width=" + width + "&height=" + height + (type == null ? "" : "&type=" + type);
	}

	/// <summary>
	/// Reads a picture and hands it on as a width x height texture; nothing is called back on a
	/// failure.
	/// </summary>
	public static IEnumerator LoadPicture(string url, Action<Texture2D> callback, int width, int height, bool isMine = false)
	{
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			Texture2D texture = new Texture2D(width, height);
			texture.LoadImage(www.bytes);
			callback(texture);
		}
	}
}
