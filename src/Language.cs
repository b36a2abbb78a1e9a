using System.Collections.Generic;

/// <summary>
/// The game's texts by key; an unknown key is returned as it is.
/// </summary>
public class Language
{
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
	{
		{ "CONNECT_FACEBOOK_FIRST", "Please connect to Facebook first" },
		{ "GET_COIN_LIKE_PAGE", "You received {0} rubies!" },
		{ "GET_COIN_CLICK_ADS", "You received {0} rubies for watching the video!" }
	};

	public static string Get(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
