using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The points that pop up on the board.
/// </summary>
public class PlusScore : MonoBehaviour
{
	public Text text;

	public void SetText(string value)
	{
		text.text = value;
	}
}
