using UnityEngine;

/// <summary>
/// Sound effects on the AudioSource beside it; the clip arrays are indexed by the enums. The
/// on/off setting is saved.
/// </summary>
public class Sound : MonoBehaviour
{
	public enum Button { Default }
	public enum Others { Bomb, BoxCrash, IceCrash, LevelComplete, LockCrash, Lose, PetRescued, Rocket, Win }

	public static Sound instance;
	public AudioClip[] buttonClips;
	public AudioClip[] otherClips;
	private const string KEY = "sound_enabled";

	private void Awake()
	{
		instance = this;
	}

	public void Play(Others type, float volume = 1f)
	{
		Play(otherClips[(int)type], volume);
	}

	public void PlayButton(Button type)
	{
		Play(buttonClips[(int)type], 1f);
	}

	private void Play(AudioClip clip, float volume)
	{
		if (IsEnabled())
		{
			GetComponent<AudioSource>().PlayOneShot(clip, volume);
		}
	}

	public bool IsEnabled()
	{
		return CPlayerPrefs.GetBool(KEY, true);
	}

	public void SetEnabled(bool enabled)
	{
		CPlayerPrefs.SetBool(KEY, enabled);
	}
}
