/*
 * Bomb booster: while it is dragged over the board, it highlights the bomb-explodable tiles within
 * one cell of the hovered position, and it recomputes that set only when the hovered cell changes.
 */
using UnityEngine;
using Bravivio;

public class BoomBooster : Booster
{
    public BoomBooster()
    {
        boosterType = Booster.BOMB;
    }

    protected override bool IsValidTile()
    {
        return TileRegion.instance.IsInBoard(currentPos);
    }

    protected override bool HandleDragging(Vector3 pos)
    {
		if(!base.HandleDragging(pos)) {
		    // Off the board the hovered cell is forgotten, so coming back recomputes the tiles.
		    lastPos = currentPos;
		    return false;
		}
		//highlight
		if (lastPos != currentPos)
		{
		    MonoUtil.instance.RemoveHighlights();

		    // explodeBoxes keeps exactly the highlighted set, so dropping the bomb explodes what
		    // was shown.
		    explodeBoxes = TileRegion.instance.GetTilesAround(currentPos, 1).
		                   FindAll(x => Utils.IsExplodedByBomb(x)
		                   && TileRegion.instance.IsInBoard(x.position));
		    MonoUtil.instance.Highlight(explodeBoxes);
		    lastPos = currentPos;
		}
		return true;

    }
}
