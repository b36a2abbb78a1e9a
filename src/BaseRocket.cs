/*
 * A rocket that the player drags across a nine-column board and releases to clear one column.
 * While the rocket is dragged, OnDrag snaps it to the column under the finger, and each time the
 * column changes it rebuilds and highlights that column's nine cell positions. On release over a
 * column, the Fire coroutine reuses those positions for explosion effects and removes
 * rocket-explodable tiles one per 0.1 s, then compacts the board and reports the count. A release
 * off the board calls ReturnRocket instead. isDragging, currentIndex and highlightPositions are
 * the state shared between the drag handlers and Fire.
 */
using UnityEngine;
using System.Collections;
using Bravivio;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class BaseRocket : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [HideInInspector]
    public bool isActive;
    [HideInInspector]
    public bool isFlying;
    protected Vector3 beginPosition;
    protected Vector3 beginTouchPosition;
    public bool beingUsed;
    // True from an accepted drag start to its end, so a drag refused while the rocket is in use
    // moves and fires nothing.
    protected bool isDragging;
    [HideInInspector]
    public int currentIndex = -1; //the index of current hovering column

    /// <summary>
    /// OnDrag fills this with the hovered column's nine positions, and Fire reads all nine by
    /// index, so it relies on OnDrag having filled it.
    /// </summary>
    protected List<Vector3> highlightPositions = new List<Vector3>();

   public void OnBeginDrag(PointerEventData data)
   {
       // Drags are ignored unless the rocket is active and the board accepts input. isDragging
       // gates the other drag handlers.
       if (!isActive || !TileRegion.instance.IsAbleToInteract()) return;
       beingUsed = true;
       isDragging = true;
       currentIndex = -1;
       beginPosition = transform.position;
       beginTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
   }

    public void OnDrag(PointerEventData data)
    {
        if (!isDragging) return;
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The movement is measured from the touch start, so the rocket keeps its original offset
        // from the finger instead of jumping under it.
        Vector3 deltaMousePosition = mousePosition - beginTouchPosition;
        int newIndex = FindNearestColumn(beginPosition + deltaMousePosition);
        if (newIndex != -1)
        {
            float tileSize = TileRegion.instance.GetTileSize();
            // Column centre in board space, for example tileSize 10 and column 2 give localX 25.
            float localX = tileSize * (newIndex + 0.5f);
            transform.position = TileRegion.instance.transform.TransformPoint(new Vector3(localX, 0));

			// The highlight is rebuilt only when the hovered column changes, not on every drag
			// event.
			if (currentIndex != newIndex)
			{
				highlightPositions.Clear();
				for(int i =0;i<9;i++)
					highlightPositions.Add(Utils.GetWorldPosition(new Vector2(newIndex,i)) - Vector3.forward);
				MonoUtil.instance.Highlight(highlightPositions);
			}
            
        }
        else
        {
            MonoUtil.instance.RemoveHighlights();
            transform.position = beginPosition + deltaMousePosition;
        }
        // This is updated only after the comparison above, so the change check compares against
        // the previous event's column.
        currentIndex = newIndex;
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (!isDragging) return;
        isDragging = false;
        if (currentIndex != -1)
        {
            StartCoroutine(Fire());
            // StartCoroutine runs Fire synchronously up to its first yield, which comes after Fire
            // reads currentIndex, so clearing it here does not affect the fire.
            currentIndex = -1;
        }
        else
        {
			ReturnRocket();
        }
    }

    public virtual void ReturnRocket(){}

    /// <summary>
    /// Called when fire finish
    /// </summary>
    public virtual void OnFireComplete()
    {
        isFlying = false;
    }

    public IEnumerator Fire()
    {
        Sound.instance.Play(Sound.Others.Rocket);
        isFlying = true;

        //do the fire effect
        GameObject laserObj = Instantiate(MonoUtil.instance.laser, transform.position, Quaternion.identity);

        //auto destroy the laser after 1 seconds
        Destroy(laserObj,1);

        //clear highlights
        MonoUtil.instance.RemoveHighlights();

		//move rocket up
		iTween.MoveBy(this.gameObject, iTween.Hash("y", 10, "time",1f,"easetype",iTween.EaseType.linear));

		List<Tile> slots = TileRegion.instance.GetSlotsInBoard(currentIndex);
		// The count is taken before any removal and later passed to onRemoveBoxes; tiles that must
		// first be unlocked are not counted.
		List<Tile> boxes = slots.FindAll(x => Utils.IsExplodedByRocket(x) && !Utils.MustBeUnlock(x));


		for(int i=0;i<9;i++){
			//instantiate bomb explosion effect 
			Instantiate(MonoUtil.instance.bombExplosion, highlightPositions[i], Quaternion.identity);
			// The column may hold fewer than nine tiles; effects still play on all nine
			// highlighted cells.
			if(i < slots.Count)
			{
				Tile tile = slots[i];
				if (Utils.IsExplodedByRocket(tile))
				{
					TileRegion.instance.RemoveBoxes(CUtils.ToList(tile), true, false);
				}
			}
			// Nine steps of 0.1 s take about 0.9 s, roughly matching the one-second upward tween.
			yield return(new WaitForSeconds(0.1f));
			
		}

       //reset
        Reset();

        TileRegion.instance.CheckMoveBoxesDown();

        TileRegion.instance.onRemoveBoxes(boxes.Count);

        //wait for boxes effct finish
        yield return new WaitForSeconds(1);

        // The upward tween is stopped before the completion hook runs.
        iTween.Stop(gameObject);
        OnFireComplete();

        UpdateUI();
    }

    public int FindNearestColumn(Vector3 position)
    {
        Vector3 localPosition = TileRegion.instance.transform.InverseTransformPoint(position);
        float tileSize = TileRegion.instance.GetTileSize();
        // Positions are accepted within a 12-unit margin around the nine columns and rejected
        // below y = -50. With tileSize 10, x from -12 to 102 is accepted; x = -5 floors to -1 and
        // clamps to 0, and x = 95 gives 9, which clamps to 8.
        if (localPosition.x < -12f || localPosition.x > tileSize * 9 + 12f || localPosition.y < -50)
            return -1;
        int index = (int)Mathf.Floor(localPosition.x / tileSize) ;
        return Mathf.Clamp(index, 0, 8);
    }

    /// <summary>
    /// An empty hook that Fire calls after the column is cleared; UpdateUI below is the hook called
    /// at the very end.
    /// </summary>
    protected virtual void Reset()
    { 
    }

    protected virtual void UpdateUI()
    {
    }
}
