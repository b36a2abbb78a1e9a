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

/// <summary>
/// Makes the dialogs from their prefabs (baseDialogs, in DialogType order) under its own
/// transform and keeps the ones showing, the top one last.
/// </summary>
public class DialogController : UnityEngine.MonoBehaviour
{
	public static DialogController instance;
	public Dialog[] baseDialogs;
	private System.Collections.Generic.List<Dialog> dialogs = new System.Collections.Generic.List<Dialog>();

	/// <summary>
	/// The top dialog showing, or null.
	/// </summary>
	public Dialog Current
	{
		get { return dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : null; }
	}

	private void Awake()
	{
		instance = this;
	}

	public Dialog GetDialog(DialogType type)
	{
		Dialog dialog = Instantiate(baseDialogs[(int)type]);
		dialog.transform.SetParent(transform, false);
		dialog.gameObject.SetActive(true);
		return dialog;
	}

	public void ShowDialog(DialogType type, DialogShow how = DialogShow.REPLACE_CURRENT)
	{
		ShowDialog(GetDialog(type), how);
	}

	public void ShowDialog(Dialog dialog, DialogShow how = DialogShow.REPLACE_CURRENT)
	{
		if (Current != null)
		{
			switch (how)
			{
			case DialogShow.DONT_SHOW_IF_OTHERS_SHOWING:
				Destroy(dialog.gameObject);
				return;
			case DialogShow.REPLACE_CURRENT:
				// The dialogs stacked under the current one would never come back, so they go too.
				foreach (Dialog other in dialogs.ToArray())
				{
					if (other.gameObject.activeSelf)
					{
						other.Close();
					}
					else
					{
						dialogs.Remove(other);
						Destroy(other.gameObject);
					}
				}
				break;
			case DialogShow.STACK:
				Current.gameObject.SetActive(false);
				break;
			}
		}
		dialogs.Add(dialog);
	}

	public bool IsDialogShowing()
	{
		return dialogs.Count > 0;
	}

	/// <summary>
	/// Called by a dialog whose close has finished; the dialog stacked below it comes back.
	/// </summary>
	public void OnDialogClosed(Dialog dialog)
	{
		bool wasTop = Current == dialog;
		dialogs.Remove(dialog);
		if (wasTop && Current != null)
		{
			Current.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the Ok dialog (a GuideDialog); title and sprite are left as they are when null.
	/// </summary>
	public void ShowOkDialog(string title, string message, UnityEngine.Sprite sprite, System.Action onOk, DialogShow how = DialogShow.OVER_CURRENT)
	{
		GuideDialog dialog = (GuideDialog)GetDialog(DialogType.Ok);
		if (title != null)
		{
			dialog.title.text = title;
		}
		dialog.message.text = message;
		if (sprite != null)
		{
			dialog.icon.sprite = sprite;
		}
		dialog.onOkClick = onOk;
		ShowDialog(dialog, how);
	}
}
