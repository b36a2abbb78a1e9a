/// <summary>
/// Scene indexes for CUtils.LoadScene.
/// </summary>
public enum Scene
{
	HOME = 0,
	LEVEL = 1,
	GAME = 2
}
