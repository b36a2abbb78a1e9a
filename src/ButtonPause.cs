/*
 * Opens the pause dialog in place of the current one, then plays the button sound.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {
	public void OnClick() {
		DialogController.instance.ShowDialog(DialogType.Pause, DialogShow.REPLACE_CURRENT);
        Sound.instance.PlayButton(Sound.Button.Default);
	}
}
