using System;
using UnityEngine;

public enum PromoteType
{
	QuitDialog,
	PopupDialog
}

/// <summary>
/// One promoted game: where it is shown and its store package.
/// </summary>
[Serializable]
public class Promote
{
	public PromoteType type;
	public string package;
}

/// <summary>
/// Holds the promotions it is given; there is no promotion server.
/// </summary>
public class PromoteController : MonoBehaviour
{
	public static PromoteController instance;

	public Promote[] promotes = new Promote[0];

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The first promotion of this type, or null.
	/// </summary>
	public Promote GetPromote(PromoteType type)
	{
		return Array.Find(promotes, p => p.type == type);
	}
}
