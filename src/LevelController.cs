/// <summary>
/// Level progress, saved: the level being played, the highest unlocked one (both 1 at first),
/// stars per level and how often each level was played.
/// </summary>
public class LevelController
{
	public static int GetCurrentLevel()
	{
		return CPlayerPrefs.GetInt("current_level", 1);
	}

	public static void SetCurrentLevel(int level)
	{
		CPlayerPrefs.SetInt("current_level", level);
	}

	public static int GetUnlockLevel()
	{
		return CPlayerPrefs.GetInt("unlock_level", 1);
	}

	public static void SetUnlockLevel(int level)
	{
		CPlayerPrefs.SetInt("unlock_level", level);
	}

	public static int GetNumStar(int level)
	{
		return CPlayerPrefs.GetInt("num_star_" + level);
	}

	public static void SetNumStar(int level, int numStar)
	{
		CPlayerPrefs.SetInt("num_star_" + level, numStar);
	}

	public static int GetNumPlayLevel(int level)
	{
		return CPlayerPrefs.GetInt("num_play_level_" + level);
	}

	public static void IncreaseNumPlayLevel(int level)
	{
		CPlayerPrefs.SetInt("num_play_level_" + level, GetNumPlayLevel(level) + 1);
	}
}
