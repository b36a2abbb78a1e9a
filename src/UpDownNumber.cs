using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number of at least 1 changed by up and down buttons and shown in a Text.
/// </summary>
public class UpDownNumber : MonoBehaviour
{
	public Text numberText;
	public System.Action onNumberChanged;
	private int number = 1;

	public int Number
	{
		get { return number; }
		set
		{
			number = Mathf.Max(1, value);
			numberText.text = number.ToString();
			if (onNumberChanged != null)
			{
				onNumberChanged();
			}
		}
	}

	/// <summary>
	/// Runs after the parent dialog's Start has subscribed, so its listeners see the first number.
	/// </summary>
	private void Start()
	{
		Number = number;
	}

	public void OnUpClick()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
		Number++;
	}

	public void OnDownClick()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
		Number--;
	}
}
