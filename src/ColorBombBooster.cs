/*
 * Lets the player drag a colour-bomb booster over the board. While the pointer rests on a normal
 * box inside the board, the code collects the boxes that Utils.IsColorBox matches to that box's
 * colour, orders them from the lowest row up and highlights them. It also swaps the dragged icon
 * to that colour's bomb sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Bravivio;

public class ColorBombBooster : Booster  {
	
	public ColorBombBooster() {
		boosterType = COLOR_BOMB;
	}

	protected override bool HandleDragging(Vector3 pos) {
		bool result = base.HandleDragging(pos);
		// Clearing lastTile when the base rejects the drag means that coming back to the same box
		// highlights it again.
		if (!result) {
			lastTile = null;
			return false;
		}
		// The highlight is rebuilt only when the pointer reaches a different tile, so staying on
		// one box costs nothing per frame.
		if (lastTile != currentTile) {
			//Highlight current box & unhighlight last box
			if (currentTile is Box) {
				MonoUtil.instance.RemoveHighlights(0.1f);
				explodeBoxes = TileRegion.instance.GetBoxesInBoard().FindAll(x => Utils.IsColorBox(x, Utils.GetColorType(currentTile))).OrderBy(x => x.position.y).ToList();
				Sprite s= ((Box)currentTile).GetColorBomb();
				if(s != null) {
					currentBooster.GetComponent<Image>().sprite = s;
				}
				//Highlight these boxes
				MonoUtil.instance.Highlight(explodeBoxes);
				lastTile = currentTile;
			}
		}
		return true;
	}
	
	protected override bool IsValidTile () {
		// Valid targets are boxes of BoxType.Normal whose position lies inside the board region.
		return currentTile != null && currentTile is Box
			&& ((Box)currentTile).boxType == Box.BoxType.Normal
			&& TileRegion.instance.IsInBoard(currentTile.position);
	}
}
