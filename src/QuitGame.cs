/*
 * Keeps the latest awakened instance in a static field and shows a quit dialog, choosing the
 * promotional quit dialog when PromoteController has a QuitDialog promote; either dialog replaces
 * the current one.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour {

    public static QuitGame instance;

    void Awake () 
    {
        instance = this;
    }

	public void ShowConfirmDialog ()
    {
        var promote = PromoteController.instance.GetPromote(PromoteType.QuitDialog);
        if (promote != null)
        {
            DialogController.instance.ShowDialog(DialogType.PromoteQuit, DialogShow.REPLACE_CURRENT);
        }
        else
        {
            DialogController.instance.ShowDialog(DialogType.QuitGame, DialogShow.REPLACE_CURRENT);
        }
	}
}
