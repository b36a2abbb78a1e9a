using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An Image switching between an active and an inactive sprite, with a Text among its children.
/// </summary>
public class CButton : MonoBehaviour
{
	public Sprite activeSprite;
	public Sprite inactiveSprite;

	public void SetActiveSprite(bool active)
	{
		GetComponent<Image>().sprite = active ? activeSprite : inactiveSprite;
	}

	public void SetText(string content)
	{
		GetComponentInChildren<Text>().text = content;
	}
}
