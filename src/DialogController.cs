/// <summary>
/// How a dialog is shown relative to the dialogs already showing.
/// </summary>
public enum DialogShow {
	DONT_SHOW_IF_OTHERS_SHOWING,
	REPLACE_CURRENT,
	STACK,
	SHOW_PREVIOUS,
	OVER_CURRENT
}

/// <summary>
/// Dialog types, in the order of the dialog prefabs.
/// </summary>
public enum DialogType {
	/// <summary>
	/// New types go at the end. Inserting one shifts every later type against the prefab order.
	/// </summary>
	QuitGame,
	PromoteQuit,
	Pause,
	Shop,
	InviteFriends,
	StartLevel,
	EndLevel,
	Booster,
	Guide,
	FreeCoins,
	YesNo,
	Ok,
	PromotePopup
}
