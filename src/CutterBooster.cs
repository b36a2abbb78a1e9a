/*
 * Dragging the cutter highlights every board box that passes Utils.IsNormalMasked. Dropping it
 * inside the board unlocks those boxes, plays the lock-crash sound and destroys the dragged
 * booster. If there is nothing to unlock, the booster moves back.
 */
using UnityEngine;
using System;
using Bravivio;

public class CutterBooster : Booster  {
	
	public CutterBooster() {
		boosterType = CUTTER;
	}
	
	protected override bool IsValidTile () {
		return TileRegion.instance.IsInBoard(currentPos);
	}

	protected override bool HandleDragging(Vector3 pos) {
		bool result = base.HandleDragging(pos);
		if (!result) {
			return false;
		}
		if (lastTile != currentTile) {
			// The highlight is built only while none is showing, so the same board-wide set is not
			// recomputed on every tile change.
			if(MonoUtil.instance.HasHighlight() == false) {
				MonoUtil.instance.RemoveHighlights();
				explodeBoxes = TileRegion.instance.GetBoxesInBoard().FindAll(Utils.IsNormalMasked);
				MonoUtil.instance.Highlight(explodeBoxes);
				lastTile = currentTile;
			}
		}
		return true;
	}

	protected override void DoWork () {
		// A drop outside the board, or with no highlighted boxes, returns the booster instead of
		// using it.
		if(IsValidTile() && explodeBoxes.Count > 0) {
			UnlockBoxes();
		}
		else {
			MoveBoosterBack();
		}
	}
	
	private void UnlockBoxes() {
		if(explodeBoxes.Count > 0) {
			Sound.instance.Play(Sound.Others.LockCrash);
		}
		beingUsed = false;
		foreach (Tile box in explodeBoxes) {
			// Each box is checked again at drop time, so a box that no longer passes
			// IsNormalMasked is skipped.
			if(Utils.IsNormalMasked(box)) {
				((Box) box).UnlockBox(true);
			}
		}
		Destroy(currentBooster);
	}
}
