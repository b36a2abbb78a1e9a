using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static UICamera instance;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The height the camera sees, in world units.
	/// </summary>
	public float GetHeight()
	{
		return Camera.main.orthographicSize * 2;
	}
}
