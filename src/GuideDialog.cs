/*
 * Shows a guide message with one of the sprites as its icon; on OK it plays the click sound, runs
 * the optional callback, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideDialog : Dialog {
	public System.Action onOkClick;
	public Image icon;
	public Sprite[] sprites;

	public void SetInfo(string content, int iconIndex){
		if (message != null) {
			message.SetText (content);
		}
		icon.sprite = sprites [iconIndex];
	}

	public virtual void OnOkClick(){
		Sound.instance.PlayButton (Sound.Button.Default);
		if (onOkClick != null) {
			onOkClick();
		}
		Close ();
	}
}
