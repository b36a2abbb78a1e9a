/*
 * The hammer targets the single tile under the pointer when Utils.IsExplodeByHammer accepts it. It
 * highlights only that tile and, on drop, plays the nail animation and explodes it.
 */
using UnityEngine;
using Bravivio;

public class HammerBooster : Booster  {
	public HammerBooster() {
		boosterType = HAMMER;
	}
	
	protected override bool IsValidTile () {
		return base.IsValidTile() && Utils.IsExplodeByHammer(currentTile);
	}

	protected override bool HandleDragging(Vector3 pos) {
		bool result = base.HandleDragging(pos);
		if (!result) {
			lastTile = null;
			return false;
		}
		if (lastTile != currentTile) {
			MonoUtil.instance.RemoveHighlights();
			// The explode list always holds exactly one element here, the current tile.
			explodeBoxes = CUtils.ToList(currentTile);
			MonoUtil.instance.Highlight(explodeBoxes);
			lastTile = currentTile;
		}
		return true;
	}
	
	protected override void DoWork () {
		// The nail animation is triggered even when the drop is invalid and the booster moves
		// back.
		currentBooster.GetComponent<Animator>().SetTrigger("nail");
		if(IsValidTile()) {
			ExplodeBoxes(.5f);
		}
		else {
			MoveBoosterBack();
		}
	}
}
