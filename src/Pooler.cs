using UnityEngine;

/// <summary>
/// Hands out boxes made from pooledObject. The board destroys its boxes rather than handing them
/// back, so each call makes a new one.
/// </summary>
public class Pooler : MonoBehaviour
{
	public GameObject pooledObject;

	public GameObject GetPooledObject()
	{
		GameObject obj = Instantiate(pooledObject);
		obj.SetActive(true);
		return obj;
	}
}
