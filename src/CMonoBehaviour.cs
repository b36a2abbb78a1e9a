using UnityEngine;

/// <summary>
/// The game's own MonoBehaviour base (Booster derives from it).
/// </summary>
public class CMonoBehaviour : MonoBehaviour
{
}
