using UnityEngine;

/// <summary>
/// Preference.
/// </summary>
public class Preference {
}
