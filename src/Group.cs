/// <summary>
/// Names of the covers Box draws over itself, so that UnlockBox finds them again.
/// </summary>
public class Group
{
	public const string COVER = "Cover";
	public const string COVER2 = "Cover2";
	public const string CAGE = "Cage";
}
