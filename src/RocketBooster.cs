/*
 * Runs the rocket booster by passing drag input to the BRocket component on the dragged booster.
 * On begin drag it arms the rocket and subscribes to its return and fire-complete events. Later
 * drags are forwarded only while the booster is in use and the rocket is not flying.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RocketBooster : Booster  {

	public RocketBooster() : base() {
		boosterType = ROCKET;
	}
	
	protected override bool IsValidTile () {
		return TileRegion.instance.IsInBoard(currentPos);
	}
	public override void OnBeginDrag (PointerEventData data) {
		base.OnBeginDrag(data);
		// The base class can decline to start a drag, and in that case nothing is wired.
		if(isDragging == false) {
			return;
		}
		beingUsed = false;
		brocket = currentBooster.GetComponent<BRocket>();
		brocket.isActive = true;
		brocket.onReturn += MoveBoosterBack;
		brocket.onFireComplete += OnFireComplete;
		brocket.OnBeginDrag(data);
		beingUsed = true;
	}

	private BRocket brocket;
	
	public override void OnDrag (PointerEventData data) {
		// Once the rocket is flying, further pointer input is ignored.
		if(beingUsed == false || brocket.isFlying) {
			return;
		}
		brocket.OnDrag(data);
	}

	public override void OnEndDrag (PointerEventData data) {
		if(beingUsed == false || brocket.isFlying) {
			return;
		}
		brocket.OnEndDrag(data);
	}

	/// <summary>
	/// Firing finishes the booster's use, so later drags are ignored until a new begin drag.
	/// </summary>
	private void OnFireComplete() {
		beingUsed = false;
	}
}
