/*
 * Settings dialog whose music and sound toggles start from the current state and are applied only
 * when Yes is clicked, through onYesClick.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class SettingsDialog : YesNoDialog
{
    public Toggle music;
    public Toggle sound;

    protected override void Start()
    {
        base.Start();
        music.isOn = Music.instance.IsEnabled();
        sound.isOn = Sound.instance.IsEnabled();
        onYesClick = SaveSetting;
    }

    public void SaveSetting()
    {
        Music.instance.SetEnabled(music.isOn, true);
        Sound.instance.SetEnabled(sound.isOn);
    }

    /// <summary>
    /// Changing a toggle plays the click sound; it does not apply the setting.
    /// </summary>
    public void OnTongleChanged()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
    }
}
