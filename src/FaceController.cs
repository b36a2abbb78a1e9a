using System.Collections.Generic;

/// <summary>
/// Saved social data. Lists are '|'-separated strings: friendAvatarUrls and friendLevels have one
/// item per friend (friendLevels: the level the friend has reached); a score list has one item
/// per level, level 1 first.
/// </summary>
public class FaceController
{
	public static string friendAvatarUrls
	{
		get { return CPlayerPrefs.GetString("face_friend_avatar_urls"); }
		set { CPlayerPrefs.SetString("face_friend_avatar_urls", value); }
	}

	public static string permissions
	{
		get { return CPlayerPrefs.GetString("face_permissions"); }
		set { CPlayerPrefs.SetString("face_permissions", value); }
	}

	public static string myAvatarUrl
	{
		get { return CPlayerPrefs.GetString("face_my_avatar_url"); }
		set { CPlayerPrefs.SetString("face_my_avatar_url", value); }
	}

	public static string myScores
	{
		get { return CPlayerPrefs.GetString("face_my_scores"); }
		set { CPlayerPrefs.SetString("face_my_scores", value); }
	}

	public static string friendLevels
	{
		get { return CPlayerPrefs.GetString("face_friend_levels"); }
		set { CPlayerPrefs.SetString("face_friend_levels", value); }
	}

	public static void SetFriendScores(int index, string scores)
	{
		CPlayerPrefs.SetString("face_friend_scores_" + index, scores);
	}

	/// <summary>
	/// The friends whose reached level is past the given level.
	/// </summary>
	public static List<int> GetFriendIndexesPassed(int level)
	{
		List<string> levels = CUtils.BuildListFromString<string>(friendLevels, '|');
		List<int> indexes = new List<int>();
		for (int i = 0; i < levels.Count; i++)
		{
			int friendLevel;
			if (int.TryParse(levels[i], out friendLevel) && friendLevel > level)
			{
				indexes.Add(i);
			}
		}
		return indexes;
	}

	public static int GetFriendScore(int index, int level)
	{
		return GetScore(CPlayerPrefs.GetString("face_friend_scores_" + index), level);
	}

	/// <summary>
	/// Null when there is no url for that friend.
	/// </summary>
	public static string GetFriendAvatarUrl(int index)
	{
		List<string> urls = CUtils.BuildListFromString<string>(friendAvatarUrls, '|');
		return index < urls.Count ? urls[index] : null;
	}

	public static int GetMyScore(int level)
	{
		return GetScore(myScores, level);
	}

	/// <summary>
	/// Levels below it without a score get 0.
	/// </summary>
	public static void SetMyScore(int level, int score)
	{
		List<string> scores = CUtils.BuildListFromString<string>(myScores, '|');
		while (scores.Count < level)
		{
			scores.Add("0");
		}
		scores[level - 1] = score.ToString();
		myScores = string.Join("|", scores);
	}

	/// <summary>
	/// The score of a level in a score list; 0 when missing.
	/// </summary>
	private static int GetScore(string scores, int level)
	{
		List<string> list = CUtils.BuildListFromString<string>(scores, '|');
		int score;
		if (level >= 1 && level <= list.Count && int.TryParse(list[level - 1], out score))
		{
			return score;
		}
		return 0;
	}
}
