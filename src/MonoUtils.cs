using UnityEngine;

/// <summary>
/// Mono utils.
/// </summary>
public class MonoUtils : MonoBehaviour {
	/// <summary>
	/// The instance.
	/// </summary>
	public static MonoUtils instance;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// Singleton: the most recently awakened instance replaces any earlier one.
		instance = this;
	}

}
