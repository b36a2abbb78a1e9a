using UnityEngine;
using Xunit;

public class DialogTests : Play
{
	[Fact] // Pause opens from its button or Escape with no dialog up, and the board under it takes no tap; Escape over the open pause closes it instead.
	public void Pause()
	{
		StartLevel(1);
		Assert.Contains("Moves: 15", Do("click Pause", "tap 1 0"));
		Assert.Contains("dialogs: SettingsDialog(Clone)", screen);
		Assert.Contains("dialogs: none", Do("key escape"));
		Assert.Contains("dialogs: SettingsDialog(Clone)", Do("key escape"));
	}

	[Fact] // Music and sound toggles are saved on Yes, not on No; saved music off stays off after a restart.
	public void Settings()
	{
		StartLevel(1);
		Do("click Pause", "click MusicToggle", "click SoundToggle", "click No");
		Assert.True(Music.instance.IsEnabled() && Sound.instance.IsEnabled());
		Do("click Pause", "click MusicToggle", "click SoundToggle", "click Yes");
		Assert.False(Music.instance.IsEnabled() || Sound.instance.IsEnabled());
		Program.Launch();
		Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
	}

	[Fact] // Each free-ruby offer (like, rate, invite when signed in, video) pays its rubies only after OK.
	public void FreeRubies()
	{
		LevelController.SetCurrentLevel(3);
		Do("click Facebook", "click Play", "click Shop", "click FreeRubies");
		string[] offers = { "Like", "Rate", "Invite", "Video" };
		int[] paid = { 0, 30, 60, 90, 100 };
		for (int i = 0; i < offers.Length; i++)
		{
			Assert.Contains("dialogs: FreeCoinDialog(Clone), OkDialog(Clone)", Do("click " + offers[i], "wait 2"));
			Assert.Equal(paid[i], CurrencyController.GetBalance());
			Do("click OK");
			Assert.Equal(paid[i + 1], CurrencyController.GetBalance());
		}
		Assert.Null(GameObject.Find("Like"));
		Assert.Null(GameObject.Find("Rate"));
	}

	[Fact] // STACK brings back the one below, DONT_SHOW_IF_OTHERS_SHOWING leaves it alone, REPLACE_CURRENT closes it; Escape closes only where allowEscape.
	public void ShowModesAndEscape()
	{
		Do("click Play", "click Shop", "click FreeRubies");
		Assert.Contains("dialogs: ShopDialog(Clone)", Do("click Close", "wait 1"));
		DialogController.instance.ShowDialog(DialogType.PromotePopup, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
		Assert.Contains("dialogs: ShopDialog(Clone)", Do("wait 1"));
		DialogController.instance.ShowDialog(DialogType.YesNo, DialogShow.REPLACE_CURRENT);
		Assert.Contains("dialogs: YesNoDialog(Clone)", Do("wait 1"));
		Assert.Contains("dialogs: none", Do("key escape"));
		DialogController.instance.ShowDialog(DialogType.EndLevel);
		Do("key escape", "wait 1");
		Assert.Contains("scene LEVEL", screen);
		Assert.Contains("dialogs: LevelDialog(Clone)", screen);
	}

	[Fact] // The bonus clock counts down to onClockComplete, which readies the wheel; sound off plays nothing.
	public void ClockAndSound()
	{
		CUtils.SetActionTime("bonus", CUtils.GetCurrentTime() - 86400 + 3);
		Program.Launch();
		Animator wheel = GameObject.Find("Wheel").GetComponent<Animator>();
		Assert.Contains("BonusClock: 00:00:02", Do("click Bonus"));
		Assert.Empty(wheel.triggers);
		Assert.Contains("BonusClock: 00:00:00", Do("wait 2", "click Bonus"));
		Assert.Equal(new[] { "show" }, wheel.triggers);
		AudioSource audio = GameObject.Find("Sound").GetComponent<AudioSource>();
		Do("click Quit", "click No");
		Assert.Equal("button", audio.lastPlayed.name);
		Sound.instance.SetEnabled(false);
		audio.lastPlayed = null;
		Do("click Quit", "click No");
		Assert.Null(audio.lastPlayed);
	}
}
