/// <summary>
/// The game's settings.
/// </summary>
public class ConfigController
{
	public static readonly GameConfig Config = new GameConfig();

	public class GameConfig
	{
		public string facebookPageID = "petrescuegame";
		/// <summary>Rubies for watching a rewarded video.</summary>
		public int rewardedVideoAmount = 10;
		/// <summary>Seconds between two rewarded videos.</summary>
		public int rewardedVideoPeriod = 600;
		/// <summary>This game's store package, opened to rate it.</summary>
		public string packageName = "com.example.petrescue";
	}
}
