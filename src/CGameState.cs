using UnityEngine;

public class CGameState
{
	/// <summary>
	/// The player's own picture once loaded (PhotoFacebook keeps the first one).
	/// </summary>
	public static Sprite userAvatar;
}
