using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message shown in its Text for some seconds.
/// </summary>
public class Toast : MonoBehaviour
{
	public static Toast instance;
	public Text text;

	private void Awake()
	{
		instance = this;
	}

	public void ShowMessage(string message, float seconds)
	{
		text.text = message;
		text.gameObject.SetActive(true);
		CancelInvoke();
		Invoke("Hide", seconds);
	}

	private void Hide()
	{
		text.gameObject.SetActive(false);
	}
}
