/*
 * A board tile with a rescue status that starts at Normal.
 */
using UnityEngine;

public class Pet : Tile  {

	public enum Status {
		Normal,
		Rescued,
		MovingToCage,
		IsInCage
	}
	public Status status = Status.Normal;
	[HideInInspector]
	public Transform petHolder;
}
