/*
 * A booster button that the player drags onto the board. Its stock is stored per booster type in
 * CPlayerPrefs. Starting a drag takes one from the stock and spawns an icon under the MainUI
 * object. Dragging moves the icon and calls HandleDragging. Releasing calls DoWork, which either
 * explodes explodeBoxes or tweens the icon back and refunds the booster. Subclasses override
 * IsValidTile and HandleDragging and are responsible for filling explodeBoxes; beingUsed stays
 * true from an accepted drag until the explosion or the return finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Bravivio;
using System.Collections.Generic;

public class Booster : CMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Both tables are indexed by the type constants below, HAMMER = 0 through COLOR_BOMB = 4.
    /// </summary>
    public static string[] names = new string[]
    {"Hammer","Rocket","Bomb","Cutter","Color Bomb"};

    public static string[] descriptions = new string[]
    {
        "Smash a block",
        "Clear a column of blocks",
        "Destroy 3x3 blocks",
        "Unlock all masked blocks",
        "Destroy on-screen blocks of the same color"
    };

    public GameObject boosterPrefab;

    protected GameObject currentBooster;
    protected List<GameObject> highlights;

    public Button button;
    public Text countTxt;
    public GameObject number;

    protected Tile currentTile;
    protected Tile lastTile;

    protected Vector2 currentPos;
    protected Vector2 lastPos;

    /// <summary>
    /// This class never assigns it; subclasses set it while dragging, and the explosion coroutine
    /// hands it to RemoveBoxes.
    /// </summary>
    protected List<Tile> explodeBoxes;

    Transform mainUI;

    public const int HAMMER = 0;
    public const int ROCKET = 1;
    public const int BOMB = 2;
    public const int CUTTER = 3;
    public const int COLOR_BOMB = 4;

    protected int boosterType;

    int boosterNumber;
    [HideInInspector]
    public bool beingUsed;
    // Set when a drag start is accepted; a drag refused while the booster is still in use moves
    // and drops nothing.
    protected bool isDragging;

    #region MonoBehaviour

    public void Start()
    {
        mainUI = GameObject.FindWithTag("MainUI").transform;
        highlights = new List<GameObject>();
        // Going through the property writes the value back and refreshes the count text.
        BoosterNumber = GetBoosterCount();//Read from playerpef
    }

    public virtual void OnBeginDrag(PointerEventData data)
    {
        // This is cleared first, so a refused drag leaves OnDrag and OnEndDrag inert.
        isDragging = false;
        if (BoosterNumber == 0 || !TileRegion.instance.IsAbleToInteract() || !button.interactable) return;
        beingUsed = true;
        isDragging = true;

        // One booster is used up as soon as the drag starts; CompleteMoving gives it back if the
        // drop is invalid.
        BoosterNumber--;
        currentBooster = Instantiate(boosterPrefab, transform.position, transform.rotation);
        currentBooster.transform.SetParent(mainUI);
        // SetParent keeps the world transform by default, which changes localScale, so the scale
        // is reset after reparenting.
        currentBooster.transform.localScale = Vector3.one;
    }

    public virtual void OnDrag(PointerEventData data)
    {

        if (!isDragging) return;
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Depth is zeroed so the icon stays on the UI plane.
        pos.z = 0;
        currentBooster.transform.position = pos;

        HandleDragging(pos);
    }

    public virtual void OnEndDrag(PointerEventData data)
    {
        if (!isDragging) return;

        MonoUtil.instance.RemoveHighlights();

        DoWork();
    }

    public void OnClick()
    {
        // A click only opens the booster dialog when the stock is empty; with stock left, the
        // booster is used by dragging.
        if (BoosterNumber == 0)
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            var dialog = (BoosterDialog)DialogController.instance.GetDialog(DialogType.Booster);
            dialog.SetBoosterInfo(boosterType);

            DialogController.instance.ShowDialog(dialog, DialogShow.REPLACE_CURRENT);
        } 
    }

    #endregion

    /*
     * Determine whether a booster can do work
     * override this function for each booster type
     * */

    protected virtual bool IsValidTile()
    {
        return currentTile != null && TileRegion.instance.IsInBoard(currentTile.position);
    }

    /// <summary>
    /// Handles when a booster is dragging
    /// </summary>
    /// <returns><c>true</c>, if dragging was handled, <c>false</c> otherwise.</returns>
    protected virtual bool HandleDragging(Vector3 pos)
    {
        // The world point is turned into a board cell, and the tile there is looked up for
        // IsValidTile.
        currentPos = TileRegion.instance.GetBoxPosition(pos);
        currentTile = TileRegion.instance.GetBox(currentPos);

        if(!IsValidTile())
        {
            MonoUtil.instance.RemoveHighlights();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Does the work.
    /// </summary>
    protected virtual void DoWork()
    {
        // Validity is checked again at release, using the cell last computed while dragging.
        if (IsValidTile())
        {
			this.ExplodeBoxes();
        }
        else
        {
            //move booster back
            MoveBoosterBack();
        }
    }

    void UpdateBoosterNumberUI()
    {
        // An empty stock shows "+", matching OnClick, which opens the booster dialog in that case.
        countTxt.text = BoosterNumber > 0 ? BoosterNumber.ToString() : "+";
    }

    #region Shared variable

    /* Booster number registry 
     * Read from PlayerPref
     * */

    public void SetBoosterCount(int value) 
        { SetBoosterCount(boosterType, value); }

    public void SetEnableBooster(bool enable)
    {
        button.interactable = enable;
        number.SetActive(enable);        
    }

    public int GetBoosterCount() 
        { return GetBoosterCount(boosterType); }

    public static void SetBoosterCount(int type, int value) 
        { CPlayerPrefs.SetInt("booster_" + type + "_count", value); }

    /// <summary>
    /// A type with no stored count starts with 3.
    /// </summary>
    public static int GetBoosterCount(int type) 
        { return CPlayerPrefs.GetInt("booster_" + type + "_count", 3); }

    #endregion
    /// <summary>
    /// Every assignment, including the decrement and refund, is persisted immediately.
    /// </summary>
    public int BoosterNumber
    {
        get { 
            return boosterNumber;
        }
        set
        {
            boosterNumber = value;
            this.SetBoosterCount(boosterNumber);
            UpdateBoosterNumberUI();
        }
    }

    /// <summary>
    ///  move the booster icon singnal  back to its bottom panel
    /// </summary>
    public void MoveBoosterBack()
    {
        // After the tween, iTween calls CompleteMoving on this object, which refunds the booster
        // and destroys the icon.
        iTween.MoveTo(currentBooster, iTween.Hash(
            "position", transform.position,
            "speed", 10,
            "oncompletetarget", gameObject,
            "oncomplete", "CompleteMoving"));

    }

    public void CompleteMoving()
    {
        BoosterNumber++;
        Destroy(currentBooster);
        beingUsed = false;
    }

    public void ExplodeBoxes(float time = 0)
    {
        if (boosterType == BOMB || boosterType == COLOR_BOMB)
        {
            Sound.instance.Play(Sound.Others.Bomb);
        }
        StartCoroutine(ExplodeBoxes(explodeBoxes, time));
    }

    /// <summary>
    /// Hides the currentt booster and explored the boxes list
    /// </summary>
    protected IEnumerator ExplodeBoxes(List<Tile> explodedTiles, float time)
    {
        // time is an extra delay before the effect; the default is 0.
        yield return new WaitForSeconds(time);

        //instantiate bomb explosion effect 
		Instantiate(MonoUtil.instance.bombExplosion, currentBooster.transform.position - Vector3.forward, Quaternion.identity);

        yield return new WaitForSeconds(0.5f);
        // beingUsed is cleared half a second after the effect spawns, just before the tiles are
        // removed.
        beingUsed = false;
        TileRegion.instance.RemoveBoxes(explodedTiles, true, true);
        //then destroy bomb icon
        Destroy(currentBooster);
    }
}
