using UnityEngine;

/// <summary>
/// The music on the AudioSource beside it, played when enabled. The on/off setting is saved.
/// </summary>
public class Music : MonoBehaviour
{
	public static Music instance;
	private const string KEY = "music_enabled";

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		if (IsEnabled())
		{
			GetComponent<AudioSource>().Play();
		}
	}

	public bool IsEnabled()
	{
		return CPlayerPrefs.GetBool(KEY, true);
	}

	public void SetEnabled(bool enabled, bool apply)
	{
		CPlayerPrefs.SetBool(KEY, enabled);
		if (apply)
		{
			AudioSource source = GetComponent<AudioSource>();
			if (enabled && !source.isPlaying)
			{
				source.Play();
			}
			else if (!enabled)
			{
				source.Stop();
			}
		}
	}
}
