public class YesNoDialog : Dialog
{
	public System.Action onYesClick;
	public System.Action onNoClick;

	public void OnYesClick()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
		if (onYesClick != null)
		{
			onYesClick();
		}
		Close();
	}

	/// <summary>
	/// Wired to Yes on the quit dialog: ends the app.
	/// </summary>
	public void QuitApplication()
	{
		UnityEngine.Application.Quit();
	}

	public void OnNoClick()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
		if (onNoClick != null)
		{
			onNoClick();
		}
		Close();
	}
}
