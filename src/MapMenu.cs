using UnityEngine;

/// <summary>
/// Map menu.
/// </summary>
public class MapMenu : MonoBehaviour {

	/// <summary>
	/// Ons the back click.
	/// </summary>
	public void OnBackClick() {
		CUtils.LoadScene ((int)Scene.HOME);
		Sound.instance.PlayButton (Sound.Button.Default);
	}

	/// <summary>
	/// Ons the shop click.
	/// </summary>
	public void OnShopClick() {
		// The shop replaces the current dialog instead of stacking on it.
		DialogController.instance.ShowDialog (DialogType.Shop, DialogShow.REPLACE_CURRENT);
		Sound.instance.PlayButton (Sound.Button.Default);
	}
}
