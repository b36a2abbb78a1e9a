using UnityEngine;

/// <summary>
/// Movement.
/// </summary>
public class Movement : MonoBehaviour {

	/// <summary>
	/// The destination.
	/// </summary>
	public Transform destination;
	/// <summary>
	/// The velocity.
	/// </summary>
	public Vector3 velocity = Vector3.zero;
	/// <summary>
	/// The smooth time.
	/// </summary>
	public float smoothTime = 3f; 

	// Use this for initialization
	void Start () {
		// A path named "complex_1" must exist in the scene. The object follows it over 10 seconds,
		// turned toward its direction of travel.
		Vector3[] path = iTweenPath.GetPath("complex_1");
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "orienttopath", true, "time", 10f));

	}
	
	// Update is called once per frame
	void Update () {
	}
}
