/*
 * Builds a nine-column tile board from the level's box_pos text, turns pointer input into removals
 * of matching groups and special boxes, then settles the board in a fixed chain of steps. A
 * removal ends in CheckMoveBoxesDown, which drops stacks into gaps and, once their animations
 * stop, runs TranslateBoxes; that slides stacks off stones, then slides stacks at the bottom
 * visible row left, looping while anything moved, and finally MoveRegion scrolls the view and
 * OnMovingRegionComplete raises onTurnComplete. Tiles live in listBoxes keyed by level (column,
 * row) with row 0 at the bottom, and aboveTiles holds each column's highest tile. NumRowBelow
 * counts level rows scrolled below the nine visible ones, and objectsCauseLocking pauses both the
 * chain and input while pet or ice effects play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bravivio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake publishes the scene's single instance through the static field, which OnTileUpdated also
/// goes through.
/// </summary>
public class TileRegion : MonoBehaviour
{
	public Pooler pooler;

	public Pet[] petPrefabs;

	public PlusScore plusScorePrefab;

	public GameObject touchGuide;

	/// <summary>
	/// Visible width; GetPositions uses the literal 8 as the last column, so it must stay NUM_COL -
	/// 1.
	/// </summary>
	private const int NUM_COL = 9;

	/// <summary>
	/// Visible height only; a level may hold more rows (numRows), and the extra ones sit below the
	/// window.
	/// </summary>
	private const int NUM_ROW = 9;
    
	/// <summary>
	/// Keys are level coordinates, always whole numbers because they come from ints and integer
	/// move vectors. Caged pets and gift pets in flight are left out. Dictionary.Add throws on an
	/// occupied key, so every move must remove a tile's old key before adding its new one.
	/// </summary>
	[HideInInspector]
	public Dictionary<Vector2, Tile> listBoxes = new Dictionary<Vector2, Tile>();

	/// <summary>
	/// Per column, the tile with the highest row, or null for an empty column. Vertical walks in
	/// GetPositions and GetHighestTile use it as their upper bound, so every move or removal has to
	/// keep it current.
	/// </summary>
	[HideInInspector]
	public Tile[] aboveTiles = new Tile[NUM_COL];

	public Status status;

	public static TileRegion instance;

	public Action onUseAMove;

	public Action onTurnComplete;

	public Action<int> onRemoveBoxes;

	public Action onPetRescued;

	/// <summary>
	/// Filled by OnPointerEnter as a preview and consumed by OnPointerUp, so the removed set is the
	/// one built on hover, not one built on release.
	/// </summary>
	private List<Tile> selectedBoxes = new List<Tile>();

	/// <summary>
	/// Tiles whose move animation has started; AreBoxesMoving drops them once they stop, and
	/// CheckMoveBoxesComplete waits until it empties.
	/// </summary>
	private List<Tile> movingBoxes = new List<Tile>();

	/// <summary>
	/// Pets released by gift boxes in this cascade; they stay out of listBoxes until MoveToTop
	/// lifts them to their landing cell.
	/// </summary>
	private List<Tile> giftPets = new List<Tile>();

	private List<Tile> listPets = new List<Tile>();

	/// <summary>
	/// Locked boxes still waiting for a key; the key clears every visible one at once.
	/// </summary>
	private List<Tile> lockedBoxes = new List<Tile>();

	/// <summary>
	/// This list and beingUnlockedBoxes keep a chained RemoveBoxes call from handling a tile twice
	/// within one cascade; CheckMoveBoxesDown clears both.
	/// </summary>
	private List<Tile> beingRemovedBoxes = new List<Tile>();

	private List<Tile> beingUnlockedBoxes = new List<Tile>();

	/// <summary>
	/// Distinct level rows that hold stones, in load order; MoveBoxesOnStone walks them from last
	/// to first.
	/// </summary>
	private List<int> stoneRows = new List<int>();

	/// <summary>
	/// While non-empty, IsAbleToInteract is false and TranslateBoxes stops at once, leaving
	/// RemoveObjectCauseLocking to restart the chain.
	/// </summary>
	private List<object> objectsCauseLocking = new List<object>();

	public Text rowsBelow;

	public GameObject rowsBelowBg;

	public int numRows;

	/// <summary>
	/// Level rows hidden below the window: level row r shows as visible row r - numRowBelow. With
	/// 3, rows 3..11 are visible.
	/// </summary>
	private int numRowBelow;

	public int NumRowBelow
	{
		get
		{
			return numRowBelow;
		}
		// The setter also writes the label, so rowsBelow must be assigned before the first scroll.
		set
		{
			numRowBelow = value;
			rowsBelow.text = numRowBelow.ToString();
		}
	}

	/// <summary>
	/// Per-load offset in 0..9 added to digits in item codes in SpawnItem, taken mod 5.
	/// </summary>
	private int plusRandom;

	private bool hasMove;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Settling runs a quarter second after loading, so the opening layout goes through the same
	/// stone, ground and scroll steps as a move does.
	/// </summary>
	private void Start()
	{
		if (!Utils.IsShowedTouchGuide())
		{
			touchGuide.SetActive(true);
		}
		Load();
		Timer.Schedule(this, 0.25f, delegate
		{
			TranslateBoxes();
		});
	}

	/// <summary>
	/// Slots are made before any tile and in column-major order, so child index col * numRows + row
	/// finds a cell's slot. Tiles are parented to the region first and moved under their slot
	/// after, which keeps those indices fixed.
	/// </summary>
	private void Load()
	{
		plusRandom = UnityEngine.Random.Range(0, 10);
		// Rows are split on '.' and the first row read is the top of the level. With "- p . p -"
		// the loop below takes "p -" first as row 0, so a pet lands at (0,0) and another at (1,1).
		string[] rows = GameState.LoadedLevelNode["box_pos"].Value.Trim().Split('.');
		numRows = rows.Length;
		for (int i = 0; i < NUM_COL; i++)
		{
			for (int j = 0; j < numRows; j++)
			{
				GameObject slot = Instantiate(MonoUtil.instance.tileSlot);
				slot.name = "Tile (" + i + "," + j + ")";
				slot.transform.SetParent(transform);
				slot.transform.localScale = Vector3.one;
				slot.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;
			}
		}
		for (int k = 0; k < rows.Length; k++)
		{
			string row = rows[rows.Length - 1 - k].Trim();
			// Cells are split on runs of whitespace, so a cell's index in its row is its column.
			string[] cells = System.Text.RegularExpressions.Regex.Split(row, "\\s+");
			for (int l = 0; l < cells.Length; l++)
			{
				Tile item = SpawnItem(cells[l], k, l);
				if (item != null)
				{
					Vector2 position = item.position;
					// Example with numRows 12: a tile at (3,5) goes under child 3 * 12 + 5 = 41.
					int index = (int)(position.x * numRows + position.y);
					item.transform.SetParent(transform.GetChild(index));
				}
			}
		}
		// The hidden-rows counter is shown only when the level is taller than the window.
		SetRowBelowActive(rows.Length > NUM_ROW);
	}

	/// <summary>
	/// The first character picks pet, empty or pooled box. For boxes the checks run in order, so
	/// "cg" and "cp" are caught before the general 'c' colour bomb. A code that matches none of
	/// them leaves boxType as the pooled object already had it.
	/// </summary>
	private Tile SpawnItem(string itemType, int row, int col)
	{
		Tile tile = null;
		switch (itemType[0])
		{
			case 'p':
			{
				Pet pet = Instantiate(petPrefabs[UnityEngine.Random.Range(0, petPrefabs.Length)]);
				listPets.Add(pet);
				tile = pet;
				break;
			}
			case '-':
				return null;
			default:
			{
				Box box = pooler.GetPooledObject().GetComponent<Box>();
				if (Utils.IsNormalLocked(itemType))
				{
					box.boxType = Box.BoxType.NormalLocked;
					lockedBoxes.Add(box);
				}
				else if (Utils.IsNormalMasked(itemType))
				{
					// A masked code two characters long is the plain masked type; a longer one is
					// the second masked type.
					if (itemType.Length == 2)
					{
						box.boxType = Box.BoxType.NormalMasked;
					}
					else
					{
						box.boxType = Box.BoxType.NormalMasked2;
					}
				}
				else if (itemType == "cg")
				{
					box.boxType = Box.BoxType.Cage;
				}
				else if (itemType == "cp")
				{
					box.boxType = Box.BoxType.CageWithPet;
				}
				else if (itemType[0] == 's')
				{
					box.boxType = Box.BoxType.Stone;
					if (!stoneRows.Contains(row))
					{
						stoneRows.Add(row);
					}
				}
				else if (itemType[0] == 'c')
				{
					box.boxType = Box.BoxType.ColorBomb;
				}
				else if (itemType[0] == 'g')
				{
					box.boxType = Box.BoxType.Gift;
				}
				else if (itemType[0] == 'r')
				{
					box.boxType = Box.BoxType.Rocket2;
				}
				else if (itemType[0] == 'b')
				{
					box.boxType = Box.BoxType.Bomb;
				}
				else if (itemType[0] == 'k')
				{
					box.boxType = Box.BoxType.Key;
				}
			    else if (itemType[0] == 'w')
			    {
			        box.boxType = Box.BoxType.Wood;
			    }
			        
				// Only the first of the digits 0 to 4 found, tried in that order, is shifted, and
				// Replace changes every copy of it. With plusRandom 7, each '3' becomes (3 + 7) %
				// 5 = 0. boxType was set from the code before the shift, while tile.type gets the
				// shifted code.
				char[] digits = new char[5]
				{
					'0',
					'1',
					'2',
					'3',
					'4'
				};
				foreach (char c in digits)
				{
					if (itemType.IndexOf(c) != -1)
					{
						int digit = (int)char.GetNumericValue(c);
						int shifted = (digit + plusRandom) % 5;
						itemType = itemType.Replace(digit.ToString(), shifted.ToString());
						break;
					}
				}
				tile = box;
				break;
			}
		}
		if (tile != null)
		{
			tile.transform.SetParent(transform);
			tile.transform.localScale = Vector3.one;
			tile.position = new Vector2(col, row);
			// Keeps aboveTiles on the highest row seen per column while rows load from the bottom
			// up.
			if (aboveTiles[col] == null || row > aboveTiles[col].position.y)
			{
				aboveTiles[col] = tile;
			}
			tile.GetComponent<RectTransform>().anchoredPosition = GetAnchoredPosition(tile.boardPosition);
			tile.type = itemType;
			tile.LoadSprite();
			tile.onPointerDown = OnPointerDown;
			tile.onPointerUp = OnPointerUp;
			tile.onPointerEnter = OnPointerEnter;
			tile.onPointerExit = OnPointerExit;
			tile.onTileUpdated += OnTileUpdated;
			// SpawnItem adds the inner pet to listBoxes, and it is taken out at once so the cage
			// can claim that key below; leaving it in would make Add2ListBox throw for the cage.
			if (Utils.IsCageWithPet(tile))
			{
				Pet pet = (Pet)SpawnItem("p", row, col);
				RemoveBoxFromList(pet);
				Transform cage = tile.transform.Find("Cage");
				pet.petHolder = cage.Find("PetHolder");
				pet.position = tile.position;
				pet.status = Pet.Status.IsInCage;
				pet.transform.SetParent(pet.petHolder);
			}
			if (tile is Box || tile is Pet)
			{
				Add2ListBox(tile);
			}
		}
		return tile;
	}

	public void OnDrawGizmos()
	{
	}

	private void MoveRegion()
	{
		// GetHighestTiles gives one entry per column with null for none, so nulls are filtered out
		// first.
		List<Tile> list = GetHighestTiles((Tile x) => !Utils.IsStone(x)).FindAll((Tile x) => x != null);
		if (list.Count == 0)
		{
			OnMovingRegionComplete();
			return;
		}
		// filledRows is the number of rows occupied, counting up to the highest non-stone tile in
		// any column.
		int filledRows = (int)list.Max((Tile x) => x.position.y) + 1;
		// Scrolls so the highest non-stone tile sits on the top visible row, clamped so
		// NumRowBelow never drops below zero. With NumRowBelow 3 and a top row of 13, shift = 14 -
		// 9 - 3 = 2; with a top row of 1, shift = -10 is clamped to -3.
		int shift = filledRows - NUM_ROW - NumRowBelow;
		if (shift < -NumRowBelow)
		{
			shift = -NumRowBelow;
		}
		if (shift == 0)
		{
			OnMovingRegionComplete();
			return;
		}
		NumRowBelow += shift;

		// Only the views move here: level positions do not change, because raising NumRowBelow
		// shifts the window, not the tiles.
		Direct direct = ((shift > 0) ? Direct.Down : Direct.Up);
		DoMoveBoxes(listBoxes.Values.ToList(), direct, Mathf.Abs(shift), 0f, 2f);

		StartCoroutine(CheckMoveBoxesComplete(OnMovingRegionComplete));
	}

	/// <summary>
	/// The first check runs at once, and then the check repeats every 0.2 s until every tracked
	/// tile has stopped.
	/// </summary>
	private IEnumerator CheckMoveBoxesComplete(Action onMoveBoxesComplete)
	{
		while (AreBoxesMoving(movingBoxes))
		{
			yield return new WaitForSeconds(0.2f);
		}
		onMoveBoxesComplete();
	}

	private bool AreBoxesMoving(List<Tile> boxes)
	{
		bool result = false;
		// Walks backwards so RemoveAt does not skip the next element; pruning finished tiles is a
		// side effect callers rely on.
		for (int i = boxes.Count - 1; i >= 0; i--)
		{
			Tile tile = boxes[i];
			if (!tile.isMoving)
			{
				boxes.RemoveAt(i);
				continue;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// End of the settle chain. onTurnComplete is held back while a pet still sits on row 0,
	/// because its rescue coroutine will remove it and call RemoveBoxes again.
	/// </summary>
	private void OnMovingRegionComplete()
	{

		movingBoxes.Clear();
		status = Status.Normal;
		if (onTurnComplete != null && !HasRescuedPet())
		{
			onTurnComplete();
		}
		// A pointer held down through the settle gets its highlight rebuilt for the tile now under
		// it, since the earlier selection no longer fits the board.
		if (!MainController.instance.levelComplete && Input.GetMouseButton(0))
		{
			EnterBelowPointer();
		}
	}

	private void EnterBelowPointer()
	{
		Vector2 boxPosition = GetBoxPosition(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		Tile box = GetBox(boxPosition);
		if (box != null)
		{
			OnPointerEnter(box);
		}
	}

	private bool HasRescuedPet()
	{
		return listPets.Find((Tile x) => x.position.y == 0f) != null;
	}

	/// <summary>
	/// The result is sorted bottom row first, and marks are cleared afterwards so the next search
	/// starts with no tile marked Checking.
	/// </summary>
	private List<Tile> GetSelectedBoxes(Tile belowPointer)
	{
		List<Tile> list = new List<Tile>();
		GetSelectedBoxes(belowPointer, list);
		list = list.OrderBy((Tile x) => x.position.y).ToList();
		ResetAllTileMark();
		return list;
	}

	/// <summary>
	/// Depth-first fill. Each visited tile is marked so it is not entered twice. Tiles not in the
	/// Normal state are left out of the result yet still passed through, and a neighbour is
	/// followed only if it matches by Utils.IsMatchToChoose and lies in the visible window.
	/// </summary>
	private void GetSelectedBoxes(Tile currentBox, List<Tile> selectedBoxes)
	{
		currentBox.mark = Tile.Mark.Checking;
		if (currentBox.state == Tile.State.Normal)
		{
			selectedBoxes.Add(currentBox);
		}
		List<Tile> sideBoxes = GetSideBoxes(currentBox);
		foreach (Tile item in sideBoxes)
		{
			if (item.mark != Tile.Mark.Checking)
			{
				if (!Utils.IsMatchToChoose(currentBox, item) || !IsInBoard(item.position))
				{
					continue;
				}
				GetSelectedBoxes(item, selectedBoxes);
			}
		}
	}

	private List<Tile> GetSideBoxes(Tile box)
	{
		return GetSideBoxes(box.position);
	}

	/// <summary>
	/// Returns up to four orthogonal neighbours, leaving out empty cells.
	/// </summary>
	private List<Tile> GetSideBoxes(Vector2 center)
	{
		List<Tile> list = new List<Tile>();
		Tile left = GetBox(center - Vector2.right);
		Tile right = GetBox(center + Vector2.right);
		Tile above = GetBox(center + Vector2.up);
		Tile below = GetBox(center - Vector2.up);
		if (left != null)
		{
			list.Add(left);
		}
		if (right != null)
		{
			list.Add(right);
		}
		if (above != null)
		{
			list.Add(above);
		}
		if (below != null)
		{
			list.Add(below);
		}
		return list;
	}

	private List<Tile> GetAboveBoxes(Vector2 position)
	{
		// Skips empty cells and stops at the first fixed box, so the result is the loose stack
		// above a position.
		return GetAboveBoxes(position, (Tile x) => x == null, Utils.IsFixedBox);
	}

	private List<Tile> GetAboveBoxes(Vector2 position, Predicate<Tile> skip, Predicate<Tile> forBreak)
	{
		return GetTiles(position, Direct.Up, false, skip, forBreak);
	}

	/// <summary>
	/// Walks cells from next to position toward the edge or the column top, excluding cells that
	/// skip matches and stopping at the first that forBreak matches. A vertical walk in an empty
	/// column returns nothing. isInBoard clamps vertical walks to the window, and step, when given,
	/// replaces the computed count.
	/// </summary>
	private List<Vector2> GetPositions(Vector2 position, Direct direct, bool isInBoard, Predicate<Tile> skip, Predicate<Tile> forBreak, int? step = null)
	{
		List<Vector2> list = new List<Vector2>();
		int col = (int)position.x;
		int row = (int)position.y;
		Tile topTile = aboveTiles[col];
		if (topTile == null && IsVertical(direct))
		{
			return list;
		}
		float start = ((direct == Direct.Left) ? (position.x - 1f) : ((direct == Direct.Right) ? (position.x + 1f) : ((direct != Direct.Up) ? (position.y - 1f) : (position.y + 1f))));
		float end = ((direct == Direct.Left) ? 0f : ((direct == Direct.Right) ? 8f : ((direct == Direct.Up) ? topTile.position.y : 0f)));
		// Because start is clamped into range, a walk from an edge cell can include the start cell
		// itself: Left from column 0 gives start 0 and returns (0,row).
		start = ((!IsHorizontal(direct)) ? Mathf.Clamp(start, 0f, topTile.position.y) : Mathf.Clamp(start, 0f, 8f));
		if (isInBoard && IsVertical(direct))
		{
			start = Mathf.Clamp(start, NumRowBelow, NumRowBelow + NUM_ROW - 1);
			end = Mathf.Clamp(end, NumRowBelow, NumRowBelow + NUM_ROW - 1);
		}
		// When start equals end, steps is 0 and one cell is still visited. Right from x = 3 visits
		// x = 4..8.
		float sign = ((end <= start) ? (-1) : 1);
		int steps = (step.HasValue ? step.Value : ((int)Mathf.Abs(end - start)));
		int i = 0;
		while (i <= steps)
		{
			float value = start + i * sign;
			i++;
			Vector2 cell = ((!IsHorizontal(direct)) ? new Vector2(col, value) : new Vector2(value, row));
			Tile box = GetBox(cell);
			if (skip(box))
			{
				continue;
			}
			if (forBreak(box))
			{
				break;
			}
			list.Add(cell);
		}
		return list;
	}

	private List<Tile> GetTiles(List<Vector2> positions)
	{
		List<Tile> list = new List<Tile>();
		foreach (Vector2 position in positions)
		{
			list.Add(GetBox(position));
		}
		return list;
	}

	private Tile GetTile(Vector2 position, Direct direct, int step = 1)
	{
		Vector2 moveVector = GetMoveVector(direct, step);
		return GetBox(position + moveVector);
	}

	private List<Tile> GetTiles(Vector2 position, Direct direct, bool isInBoard, Predicate<Tile> skip, Predicate<Tile> forBreak, int? step = null)
	{
		List<Vector2> positions = GetPositions(position, direct, isInBoard, skip, forBreak, step);
		return GetTiles(positions);
	}

	private List<Tile> GetTiles(Vector2 position, Direct direct, int step)
	{
		// Visits step + 1 cells with no filtering, clamping rows to the window when walking
		// vertically.
		return GetTiles(position, direct, true, (Tile x) => false, (Tile x) => false, step);
	}

	private List<Tile> GetBoxesOnGround(int col)
	{
		// Starts one row under the window, so the walk begins at the bottom visible row; it skips
		// empty cells and stops at the first fixed box.
		return GetAboveBoxes(new Vector2(col, -1 + NumRowBelow));
	}

	public List<Tile> GetAllBoxesOnCol(int col)
	{
		// Starts at row -1 so row 0 is included; returns every tile in the column, fixed or not.
		return GetAboveBoxes(new Vector2(col, -1f), (Tile x) => x == null, (Tile x) => false);
	}

	public Tile GetHighestTile(int col, Predicate<Tile> match)
	{
		Tile aboveTile = aboveTiles[col];
		if (aboveTile == null)
		{
			return null;
		}
		// Scans down from the column top, so the first match found is the highest one.
		for (float y = aboveTile.position.y; y >= 0f; y -= 1f)
		{
			Vector2 position = new Vector2(col, y);
			Tile box = GetBox(position);
			if (box != null && match(box))
			{
				return box;
			}
		}
		return null;
	}

	public List<Tile> GetHighestTiles(Predicate<Tile> match)
	{
		List<Tile> list = new List<Tile>();
		for (int i = 0; i < NUM_COL; i++)
		{
			list.Add(GetHighestTile(i, match));
		}
		return list;
	}

	public List<Tile> GetBoxesInBoard()
	{
		return listBoxes.Values.ToList().FindAll((Tile x) => IsInBoard(x.position));
	}

	public List<Tile> GetBoxesInBoard(int col)
	{
		return GetAllBoxesOnCol(col).FindAll((Tile x) => IsInBoard(x.position));
	}

	public List<Tile> GetSlotsInBoard(int col)
	{
		// Returns one entry per visible cell up to the column top, including nulls for empty
		// cells, which MoveToTop splits on.
		return GetTiles(new Vector2(col, -1f), Direct.Up, true, (Tile x) => false, (Tile x) => false);
	}

	public List<Tile> GetSlotsInRow(int row)
	{
		return GetTiles(GetPositionsInRow(row));
	}

	public List<Vector2> GetPositionsInRow(int row)
	{
		Vector2 start = new Vector2(0f, row);
		// A Right walk starts one cell past its origin, so column 0 is inserted by hand to cover
		// all nine cells.
		List<Vector2> positions = GetPositions(start, Direct.Right, true, (Tile x) => false, (Tile x) => false);
		positions.Insert(0, start);
		return positions;
	}

	private List<Tile> GetBoxesInBoard(Predicate<Tile> match)
	{
		return GetBoxesInBoard().FindAll(match);
	}

	/// <summary>
	/// Cell centres: with tile size S, cell (2,0) maps to (2.5 S, 0.5 S).
	/// </summary>
	public Vector2 GetAnchoredPosition(Vector2 position)
	{
		float x = (position.x + 0.5f) * GetTileSize();
		float y = (position.y + 0.5f) * GetTileSize();
		return new Vector2(x, y);
	}

	public Tile GetBox(Vector2 position)
	{
		return listBoxes.ContainsKey(position) ? listBoxes[position] : null;
	}

	public Tile GetBox(Vector3 position)
	{
		Vector2 boxPosition = GetBoxPosition(position);
		return GetBox(boxPosition);
	}

	public Vector2 GetBoxPosition(Vector3 position)
	{
		Vector3 localPosition = transform.InverseTransformPoint(position);
		float tileSize = GetTileSize();
		// Floors local coordinates by tile size, then adds NumRowBelow to turn a visible row into
		// a level row. Local (1.2 S, 0.7 S) with NumRowBelow 3 gives (1,3).
		int col = (int)Mathf.Floor(localPosition.x / tileSize);
		int row = (int)Mathf.Floor(localPosition.y / tileSize);
		return new Vector2(col, row) + NumRowBelow * Vector2.up;
	}

	public List<Tile> GetTilesExplodedByBomb(Tile bomb)
	{
		List<Tile> tilesAround = GetTilesAround(bomb.position, 1);
		// Covers the 3x3 square, so the bomb itself is included when Utils.IsExplodedByBomb
		// accepts it.
		return tilesAround.FindAll((Tile x) => Utils.IsExplodedByBomb(x) && IsInBoard(x.position));
	}

	private void Add2ListBox(Tile box)
	{
		listBoxes.Add(box.position, box);
	}

	private void RemoveBoxFromList(Tile box)
	{
		listBoxes.Remove(box.position);
	}

	/// <summary>
	/// The order matters: the tile leaves listBoxes before its effects run, so chained bombs,
	/// rockets and colour bombs can no longer find it. A gift box leaves behind a pet in giftPets,
	/// kept out of listBoxes until MoveToTop places it.
	/// </summary>
	public void RemoveBox(Tile box, bool destroy = true)
	{
		if (box is Box && box != null && box.gameObject != null)
		{
			((Box)box).ExplodeEffect();
		}
		RemoveBoxFromList(box);
		if (destroy)
		{
			box.Destroy();
		}
		if (Utils.IsGiftBox(box))
		{
			Tile pet = SpawnItem("p", (int)box.position.y, (int)box.position.x);
			giftPets.Add(pet);
			RemoveBoxFromList(pet);
		}
		int col = (int)box.position.x;
		// When the removed tile was its column's top, the next tile below takes its place, or
		// null.
		if (aboveTiles[col] == box)
		{
			aboveTiles[col] = GetBelowTile(box.position);
		}
		if (Utils.IsBombBox(box) || Utils.IsColorBombBox(box))
		{
			Sound.instance.Play(Sound.Others.Bomb);
			Instantiate(MonoUtil.instance.bombExplosion, box.transform.position - Vector3.forward, Quaternion.identity);
		}
		if (Utils.IsBombBox(box))
		{
			// Chained removals pass checkMoving false, so only the outermost RemoveBoxes call
			// starts the settle.
			RemoveBoxes(GetTilesExplodedByBomb(box), true, false);
		}
		else if (Utils.IsRocket2(box))
		{
			FireRocket2Direct(box);
		}
		else if (Utils.IsColorBombBox(box))
		{
			
			string color = ((Box)box).colorType;
			List<Tile> removeBoxes = GetBoxesInBoard().FindAll((Tile x) => Utils.IsNormalBox(x, color));
			RemoveBoxes(removeBoxes, true, false);
		}
	}

	public void RemoveBoxes(List<Tile> boxes, bool destroy = true, bool checkMoving = true)
	{
		// Tiles already in progress and tiles not in the Normal state are dropped first.
		// onRemoveBoxes is called without a null check, so it must be set before the first
		// removal.
		boxes = boxes.Except(beingRemovedBoxes).Except(beingUnlockedBoxes).ToList();
		boxes = boxes.FindAll((Tile x) => x.state == Tile.State.Normal);
		onRemoveBoxes(boxes.Count);
		// Tiles that Utils.MustBeUnlock accepts are unlocked instead of removed, and
		// CheckMoveBoxesDown later passes them through OnTileUpdated.
		List<Tile> toUnlock = boxes.FindAll(Utils.MustBeUnlock);
		List<Tile> toRemove = boxes.Except(toUnlock).ToList();
		if (toUnlock.Count > 0)
		{
			beingUnlockedBoxes.AddRange(toUnlock);
			UnlockBoxes(toUnlock);
			Sound.instance.Play(Sound.Others.LockCrash);
		}
		if (toRemove.Count > 0)
		{
			// Tiles join beingRemovedBoxes before RemoveBox runs. That is what stops a rocket:
			// FireRocket2Direct passes the rocket back into RemoveBoxes, and this guard filters it
			// out instead of recursing.
			beingRemovedBoxes.AddRange(toRemove);
			Utils.MarkTiles(toRemove, Tile.Mark.MustRemove);
			foreach (Tile item in toRemove)
			{
				RemoveBox(item, destroy);
			}
			if (!Utils.IsShowedTouchGuide())
			{
				touchGuide.SetActive(false);
				Utils.SetShowedTouchGuide();
			}
			if (checkMoving)
			{
				CheckMoveBoxesDown();
			}
		}
		boxes.Clear();
		Sound.instance.Play(Sound.Others.BoxCrash);
	}

	public void CheckMoveBoxesDown()
	{
		// Input stays blocked from here until OnMovingRegionComplete, or until TranslateBoxes
		// stops for a lock.
		status = Status.MovingTiles;
		foreach (Tile beingUnlockedBox in beingUnlockedBoxes)
		{
			// For a cage with a pet, the tile now keyed at that cell is the one updated.
			Tile tile = ((!Utils.IsCageWithPet(beingUnlockedBox)) ? beingUnlockedBox : GetBox(beingUnlockedBox.position));
			OnTileUpdated(tile);
		}
		beingUnlockedBoxes.Clear();
		
		List<Vector2> positions = beingRemovedBoxes.Select((Tile x) => x.position).ToList();
		beingRemovedBoxes.Clear();
		// Gaps are the removed cells plus any empty visible cell under a loose box. Distinct stops
		// the same gap being handled twice.
		positions.AddRange(GetMissingPositions());
		positions = positions.Distinct().ToList();
		UnlockNearBoxes(positions);
		foreach (Vector2 item in positions)
		{
			int col = (int)item.x;
			// Only gaps below the column top can have anything to fall. Each gap is checked again
			// because an earlier drop in the same column may already have filled it.
			if (aboveTiles[col] != null && item.y < aboveTiles[col].position.y)
			{

				if (GetBox(item) == null)
				{

					List<Tile> aboveBoxes = GetAboveBoxes(item, (Tile x) => false, Utils.IsFixedBox);
					if (aboveBoxes.Count > 0)
					{
						MoveBoxesDown(aboveBoxes);
					}
				}
			}
		}
		if (giftPets.Count > 0)
		{
			MoveToTop(giftPets);
			giftPets.Clear();
		}
		// Once every drop and lift has finished animating, the chain goes on to the stone and
		// ground slides.
		StartCoroutine(CheckMoveBoxesComplete(TranslateBoxes));
	}

	private List<Vector2> GetMissingPositions()
	{
		// Catches gaps that no removal made, such as cells left empty by unlocks or by earlier
		// slides.
		List<Tile> looseBoxes = GetBoxesInBoard().FindAll((Tile x) => !Utils.IsFixedBox(x));
		List<Vector2> positions = new List<Vector2>();
		foreach (Tile item in looseBoxes)
		{
			Vector2 position = item.position - Vector2.up;
			if (IsInBoard(position))
			{
				Tile box = GetBox(position);
				if (box == null)
				{
					positions.Add(position);
				}
			}
		}
		return positions;
	}

	private void TranslateBoxes()
	{
		// A pending pet or ice effect halts the chain and re-enables input; its
		// RemoveObjectCauseLocking call runs TranslateBoxes again.
		if (objectsCauseLocking.Count > 0)
		{
			status = Status.Normal;
			return;
		}
		hasMove = false;
		MoveBoxesOnStone();
	}

	/// <summary>
	/// The first pass slides stacks left off each stone group in every visible stone row. The
	/// second pass tries the right side, but only for stones that cannot move left. The routine
	/// repeats until nothing moves, then waits for animations before MoveBoxesOnGround.
	/// </summary>
	private void MoveBoxesOnStone()
	{
		for (int i = stoneRows.Count - 1; i >= 0; i--)
		{
			int row = stoneRows[i];
			if (row < NumRowBelow)
			{
				continue;
			}
			List<Tile> slotsInRow = GetSlotsInRow(row);
			List<List<Tile>> stoneRuns = CUtils.GetArrList(slotsInRow, Utils.IsStone);
			foreach (List<Tile> stones in stoneRuns)
			{
				// Stones are skipped, so positions[0] is the nearest non-stone cell left of the
				// group. For a group at column 0 the walk returns only the stone itself, which is
				// skipped, so the list is empty.
				List<Vector2> positions = GetPositions(stones[0].position, Direct.Left, true, Utils.IsStone, (Tile x) => false);
				if (positions.Count == 0)
				{
					continue;
				}
				foreach (Tile stone in stones)
				{
					if (IsAbleToMove(stone, Direct.Left))
					{
						hasMove |= MoveBoxesOnStone(stone, positions[0], Direct.Left);
					}
				}
			}
		}
		for (int i = stoneRows.Count - 1; i >= 0; i--)
		{
			int row = stoneRows[i];
			if (row < NumRowBelow)
			{
				continue;
			}
			List<Tile> slotsInRow = GetSlotsInRow(row);
			List<List<Tile>> stoneRuns = CUtils.GetArrList(slotsInRow, Utils.IsStone);
			foreach (List<Tile> stones in stoneRuns)
			{
				List<Vector2> positions = GetPositions(stones[0].position, Direct.Right, true, Utils.IsStone, (Tile x) => false);
				if (positions.Count == 0)
				{
					continue;
				}
				// Walks the group from its rightmost stone, the one nearest the free side.
				for (int j = stones.Count - 1; j >= 0; j--)
				{
					Tile stone = stones[j];
					if (!IsAbleToMove(stone, Direct.Left))
					{
						hasMove |= MoveBoxesOnStone(stone, positions[0], Direct.Right);
					}
				}
			}
		}
		if (hasMove)
		{
			hasMove = false;
			MoveBoxesOnStone();
		}
		else
		{
			StartCoroutine(CheckMoveBoxesComplete(MoveBoxesOnGround));
		}
	}

	private bool MoveBoxesOnStone(Tile stone, Vector2 sidePos, Direct direct)
	{
		// Takes the loose stack resting on the stone; an empty stack means nothing to slide.
		List<Tile> aboveBoxes = GetAboveBoxes(stone.position);
		if (aboveBoxes.Count == 0)
		{
			return false;
		}
		Tile box = GetBox(sidePos);
		// The step is the distance to the side cell, one less if that cell is occupied. Stone at x
		// = 4 with side cell x = 2: step 2 if empty, 1 if filled. MoveBoxesHorizontal may then cut
		// it shorter.
		int step = (int)(sidePos - stone.position).x;
		step = Mathf.Abs(step);
		if (box != null)
		{
			step--;
		}
		return MoveBoxesHorizontal(aboveBoxes, direct, step);
	}

	/// <summary>
	/// True when the row just above the stone holds no stone across the slide distance. Stone (4,r)
	/// with nearest free cell (2,r): step 2, and cells x = 3, 2, 1 on row r + 1 are checked.
	/// </summary>
	private bool IsAbleToMove(Tile stone, Direct direct)
	{
		List<Vector2> positions = GetPositions(stone.position, direct, true, Utils.IsStone, (Tile x) => false);
		if (positions.Count == 0)
		{
			return false;
		}
		Vector2 lastPos = positions[0];
		Vector2 ontopStone = stone.position + Vector2.up;
		int step = (int)Mathf.Abs(ontopStone.x - lastPos.x);
		List<Tile> tiles = GetTiles(stone.position + Vector2.up, direct, step);
		return tiles.Find(Utils.IsStone) == null;
	}

	/// <summary>
	/// Each column's stack from the bottom visible row slides left as far as it can. Any move runs
	/// the whole chain again; otherwise the view is scrolled once animations stop.
	/// </summary>
	private void MoveBoxesOnGround()
	{
		for (int i = 0; i < NUM_COL; i++)
		{
			List<Tile> boxesOnGround = GetBoxesOnGround(i);
			hasMove |= MoveBoxesHorizontal(boxesOnGround, Direct.Left, null);
		}
		if (hasMove)
		{
			TranslateBoxes();
		}
		else
		{
			StartCoroutine(CheckMoveBoxesComplete(MoveRegion));
		}
	}

	private void UnlockNearBoxes(List<Vector2> removedBoxesPos)
	{
		int count = 0;
		foreach (Vector2 item in removedBoxesPos)
		{
			// Only masked boxes right beside a gap are unlocked.
			List<Tile> masked = GetSideBoxes(item).FindAll(Utils.IsNormalMasked);
			UnlockBoxes(masked);
			count += masked.Count;
		}
		if (count > 0)
		{
			Sound.instance.Play(Sound.Others.LockCrash);
		}
	}

	public void UnlockBoxes(List<Tile> boxes)
	{
		// Each entry is cast to Box, so callers must pass boxes only.
		foreach (Tile box in boxes)
		{
			((Box)box).UnlockBox();
		}
	}

	private bool IsAbleToMove(List<Vector2> boxVectors, Direct direct, int step = 1)
	{
		Vector2 moveVector = GetMoveVector(direct, step);
		if (IsHorizontal(direct))
		{
			// Every target must be empty and within the column bounds.
			foreach (Vector2 boxVector in boxVectors)
			{
				Vector2 target = boxVector + moveVector;
				if (target.x < 0f || target.x > NUM_COL)
				{
					return false;
				}
				if (GetBox(target) != null)
				{
					return false;
				}
			}
			return true;
		}
		// Vertical moves check only the leading end: the last entry going up, the first going
		// down. That relies on lists being ordered bottom to top.
		Vector2 end = ((direct == Direct.Up) ? boxVectors[boxVectors.Count - 1] : boxVectors[0]);
		Vector2 position = end + moveVector;
		if (position.y < 0f)
		{
			return false;
		}
		return GetBox(position) == null;
	}

	private int GetMoveStep(List<Tile> boxes, Direct direct)
	{
		List<Vector2> positions = Utils.GetPositions(boxes);
		return GetMoveStep(positions, direct);
	}

	/// <summary>
	/// Raises the step while the move one cell further still fits, so the result is the longest
	/// free run. A stack at x = 5 with cells 4 and 3 free and 2 taken gives 2.
	/// </summary>
	private int GetMoveStep(List<Vector2> boxes, Direct direct)
	{
		int step = 0;
		while (IsAbleToMove(boxes, direct, step + 1))
		{
			step++;
		}
		return step;
	}

	private Vector2 GetMoveVector(Direct direct, int step = 1)
	{
		switch (direct)
		{
			case Direct.Left:
				return -Vector2.right * step;
			case Direct.Right:
				return Vector2.right * step;
			case Direct.Up:
				return Vector2.up * step;
			case Direct.Down:
				return -Vector2.up * step;
			default:
				return Vector2.zero;
		}
	}

	private void MoveBoxesDown(List<Tile> boxes)
	{
		// Empty cells split the column into separate stacks. Lower stacks drop first and update
		// listBoxes at once, so an upper stack's step is measured against where the lower one
		// landed.
		List<List<Tile>> list = CUtils.Split(boxes, (Tile x) => x == null);
		foreach (List<Tile> item in list)
		{
			MoveBoxes(item, Direct.Down);
		}
	}

	private bool MoveBoxes(List<Tile> boxes, Direct direct)
	{
		if (boxes.Count == 0)
		{
			return false;
		}
		int moveStep = GetMoveStep(boxes, direct);
		if (moveStep == 0)
		{
			return false;
		}
		MoveBoxes(boxes, direct, moveStep);
		return true;
	}

	private bool MoveBoxesHorizontal(List<Tile> boxes, Direct direct, int? maxStep)
	{
		if (boxes.Count == 0)
		{
			return false;
		}
		if (maxStep.HasValue && maxStep == 0)
		{
			return false;
		}
		// If the whole stack is blocked, ever shorter bottom parts are tried. With rows 0..3 and
		// only (x - 1, 3) taken, rows 0..2 slide, and the row-3 box then drops into the gap left
		// behind.
		int moveStep = GetMoveStep(boxes, direct);
		if (moveStep == 0)
		{
			for (int i = 1; i < boxes.Count; i++)
			{
				List<Tile> range = boxes.GetRange(0, boxes.Count - i);
				int rangeMoveStep = GetMoveStep(range, direct);
				if (rangeMoveStep > 0)
				{
					int rangeStep = ((!maxStep.HasValue) ? rangeMoveStep : Mathf.Min(rangeMoveStep, maxStep.Value));
					MoveBoxes(range, direct, rangeStep);
					MoveBoxesDown(range);
					MoveBoxesDown(boxes.Except(range).ToList());
					return true;
				}
			}
			return false;
		}
		int step = ((!maxStep.HasValue) ? moveStep : Mathf.Min(moveStep, maxStep.Value));
		MoveBoxes(boxes, direct, step);
		MoveBoxesDown(boxes);
		return true;
	}

	private void MoveBoxes(List<Tile> boxes, Direct direct, int step)
	{
		if (step == 0)
		{
			return;
		}
		if (boxes.Count == 0)
		{
			return;
		}
		if (IsHorizontal(direct))
		{
			// UpdateAboveTiles reads positions from before the move, so it has to run first.
			UpdateAboveTiles(boxes, direct, step);
		}
		Vector2 moveVector = GetMoveVector(direct, step);
		// Keys are swapped one tile at a time, which relies on bottom-first order when moving
		// down: each target cell is already vacated before Add runs, and Dictionary.Add would
		// throw otherwise.
		foreach (Tile box in boxes)
		{
			RemoveBoxFromList(box);
			box.position += moveVector;
			Add2ListBox(box);
		}
		DoMoveBoxes(boxes, direct, step, (!IsHorizontal(direct)) ? 0.02f : 0f);
	}

	/// <summary>
	/// Only animates and tracks the tiles; level positions must already be updated. Each tile's
	/// delay grows with its index, giving a staggered fall.
	/// </summary>
	private void DoMoveBoxes(List<Tile> boxes, Direct direct, int step, float delay = 0f, float speed = Tile.DEFAULT_SPEED)
	{
		movingBoxes.AddRange(boxes);
		Vector2 moveVector = GetMoveVector(direct, step);
		int i = 0;
		foreach (Tile box in boxes)
		{
			box.MoveBy(moveVector, speed, delay * i);
			i++;
		}
	}

	private void MoveToTop(List<Tile> boxes)
	{
		// The pet rises to the cell above the highest group of slots whose top cell still has room
		// inside the window and is not a stone above the pet; with none, it lands on the bottom
		// visible row. Pet at row 4 with a non-stone group topping at row 7 lands at 8, step 4.
		foreach (Tile box in boxes)
		{
			int col = (int)box.position.x;
			float landingY = NumRowBelow;
			List<List<Tile>> runs = CUtils.Split(GetSlotsInBoard(col), (Tile x) => x == null);
			for (int i = runs.Count - 1; i >= 0; i--)
			{
				List<Tile> run = runs[i];
				Tile tile = run[run.Count - 1];
				if (IsInBoard(tile.position + Vector2.up) && (!Utils.IsStone(tile) || tile.position.y <= box.position.y))
				{
					landingY = tile.position.y + 1f;
					break;
				}
			}
			int step = (int)(landingY - box.position.y);
			box.position = box.position + Vector2.up * step;
			Add2ListBox(box);
			if (aboveTiles[col] == null || landingY >= aboveTiles[col].position.y)
			{
				aboveTiles[col] = box;
			}
			DoMoveBoxes(CUtils.ToList(box), Direct.Up, step);
		}
	}

	private void FireRocket2Direct(Tile rocket)
	{
		Sound.instance.Play(Sound.Others.Rocket);
		((Box)rocket).ExplodeEffect();
		RemoveBoxes(CUtils.ToList(rocket), true, false);
		List<Tile> leftTiles = GetTiles(rocket.position, Direct.Left, true, (Tile x) => x == null || !Utils.IsExplodedByRocket(x), (Tile x) => false);
		List<Tile> rightTiles = GetTiles(rocket.position, Direct.Right, true, (Tile x) => x == null || !Utils.IsExplodedByRocket(x), (Tile x) => false);
		List<Tile> list = new List<Tile>();
		list.AddRange(leftTiles);
		list.AddRange(rightTiles);
		list.Add(rocket);
		// The row's rocket-explodable tiles are counted now, before the projectiles clear them.
		List<Tile> removed = GetSlotsInRow((int)rocket.position.y).FindAll(Utils.IsExplodedByRocket);
		StartCoroutine(FireRocket(rocket, Direct.Left));
		StartCoroutine(FireRocket(rocket, Direct.Right));
		// Waits until the longer side is done at 0.2 s per cell plus a margin: a rocket at x = 2
		// gives max(2, 6) * 0.2 + 0.3 = 1.5 s, then scores the row and starts the settle.
		float flightTime = Mathf.Max(rocket.position.x, NUM_COL - rocket.position.x - 1f) * 0.2f + 0.3f;
		Timer.Schedule(this, flightTime, delegate
		{
			onRemoveBoxes(removed.Count);
			CheckMoveBoxesDown();
		});
	}

	private IEnumerator FireRocket(Tile rocket, Direct direct)
	{
		GameObject prefab = ((direct == Direct.Right) ? MonoUtil.instance.rocketRight : MonoUtil.instance.rocketLeft);
		GameObject rocketObj = Instantiate(prefab, rocket.transform.position - Vector3.forward, Quaternion.identity);
		rocketObj.transform.SetParent(transform);
		rocketObj.transform.localScale = Vector3.one * 1.5f;
		iTween.MoveBy(rocketObj, iTween.Hash("x", (direct == Direct.Left) ? (-8) : 8, "speed", 4.5f, "easetype", iTween.EaseType.linear));
		// Cells are exploded one by one along the row, 0.2 s apart, matching the projectile's
		// travel; only tiles the rocket can explode are removed, without starting a settle.
		List<Vector2> positions = GetPositions(rocket.position, direct, true, (Tile x) => false, (Tile x) => false);
		for (int i = 0; i < positions.Count; i++)
		{
			Vector3 position = Utils.GetWorldPosition(Utils.GetBoardPosition(positions[i])) - Vector3.forward;
			Instantiate(MonoUtil.instance.bombExplosion, position, Quaternion.identity);
			Tile slot = GetBox(positions[i]);
			if (Utils.IsExplodedByRocket(slot))
			{
				RemoveBoxes(CUtils.ToList(slot), true, false);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// For a horizontal move of one column's stack, given bottom first: the target column's top
	/// becomes the stack's highest box if that is higher, and if the stack held the source column's
	/// top, the tile below its bottom takes over.
	/// </summary>
	private void UpdateAboveTiles(List<Tile> boxes, Direct direct, int step)
	{
		Vector2 moveVector = GetMoveVector(direct, step);
		Vector2 position = boxes[0].position;
		int fromCol = (int)position.x;
		int toCol = (int)(position + moveVector).x;
		Tile fromTop = aboveTiles[fromCol];
		Tile toTop = aboveTiles[toCol];
		Tile lastBox = boxes[boxes.Count - 1];
		if (toTop == null || lastBox.position.y > toTop.position.y)
		{
			aboveTiles[toCol] = lastBox;
		}
		if (lastBox == fromTop)
		{
			aboveTiles[fromCol] = GetBelowTile(boxes[0].position);
		}
	}

	/// <summary>
	/// Steps down before looking, so it never returns the tile at position itself; null if nothing
	/// lies below.
	/// </summary>
	public Tile GetBelowTile(Vector2 position)
	{
		Tile result = null;
		for (Vector2 below = position; result == null && below.y >= 0f; )
		{
			below -= Vector2.up;
			result = GetBox(below);
		}
		return result;
	}

	/// <summary>
	/// Returns the occupied cells of the (2r + 1) x (2r + 1) square, centre included.
	/// </summary>
	public List<Tile> GetTilesAround(Vector2 center, int radius)
	{
		List<Tile> list = new List<Tile>();
		int centerX = (int)center.x;
		int centerY = (int)center.y;
		for (int i = centerX - radius; i <= centerX + radius; i++)
		{
			for (int j = centerY - radius; j <= centerY + radius; j++)
			{
				Vector2 position = new Vector2(i, j);
				Tile box = GetBox(position);
				if (box != null)
				{
					list.Add(box);
				}
			}
		}
		return list;
	}

	public bool IsInBoard(Vector2 position)
	{
		Vector2 boardPosition = position - NumRowBelow * Vector2.up;
		return position.x >= 0f && position.x < NUM_COL && boardPosition.y >= 0f && boardPosition.y < NUM_ROW;
	}

	public float GetTileSize()
	{
		return Tile.SIZE;
	}

	private void ResetAllTileMark()
	{
		Utils.MarkTiles(listBoxes.Values.ToList(), Tile.Mark.Normal);
	}

	public void SetRowBelowActive(bool active)
	{
		rowsBelowBg.SetActive(active);
	}

	private bool IsHorizontal(Direct direct)
	{
		return direct == Direct.Left || direct == Direct.Right;
	}

	private bool IsVertical(Direct direct)
	{
		return !IsHorizontal(direct);
	}

	public bool IsAbleToInteract()
	{
		return status == Status.Normal && !Rocket.instance.beingUsed && !BoosterController.instance.IsBeingUsed() && objectsCauseLocking.Count == 0;
	}

	public void OnPointerDown(Tile tile)
	{
	}

	public void OnPointerUp(Tile tile)
	{
		// The released tile only picks the action; the tiles removed come from the selection built
		// on hover, filtered again to Normal state in case they changed meanwhile.
		if (!IsAbleToInteract() || IsOutOfMove())
		{
			return;
		}
		selectedBoxes = selectedBoxes.FindAll((Tile x) => x.state == Tile.State.Normal);
		MonoUtil.instance.RemoveHighlights();
		if (IsUsableTile(tile))
		{
			if (onUseAMove != null)
			{
				onUseAMove();
			}
			RemoveBoxes(selectedBoxes);
		}
		else if (Utils.IsKeyBox(tile))
		{
			// A key unlocks every visible locked box at once and drops them from lockedBoxes. The
			// delayed settle gives the unlock animation time to play, and the key is then removed
			// as a move of its own.
			List<Tile> list = lockedBoxes.FindAll((Tile x) => IsInBoard(x.position));
			if (list.Count > 0)
			{
				lockedBoxes = lockedBoxes.Except(list).ToList();
				UnlockBoxes(list);
				Sound.instance.Play(Sound.Others.LockCrash);
				Timer.Schedule(this, 0.5f, delegate
				{
					CheckMoveBoxesDown();
				});
			}
			if (onUseAMove != null)
			{
				onUseAMove();
			}
			RemoveBoxes(CUtils.ToList(tile));
		}
		else if (Utils.IsRocket2(tile))
		{
			if (onUseAMove != null)
			{
				onUseAMove();
			}
			// checkMoving is false because FireRocket2Direct schedules its own settle after the
			// flight.
			RemoveBoxes(CUtils.ToList(tile), true, false);
		}
	}

	public void OnPointerEnter(Tile tile)
	{
		if (tile == null)
		{
			return;
		}
		if (!IsAbleToInteract() || IsOutOfMove())
		{
			return;
		}
		if (Utils.IsNormalBox(tile) || Utils.IsGiftBox(tile))
		{
			// Groups are highlighted only from two tiles up, the same threshold IsUsableTile
			// applies.
			selectedBoxes = GetSelectedBoxes(tile);
			if (selectedBoxes.Count >= 2)
			{
				MonoUtil.instance.Highlight(selectedBoxes);
			}
			return;
		}
		if (Utils.IsBombBox(tile))
		{
			// The selection includes the bomb itself, but the highlight leaves it out.
			selectedBoxes = GetTilesExplodedByBomb(tile);
			MonoUtil.instance.Highlight(selectedBoxes.Except(CUtils.ToList(tile)).ToList());
			return;
		}
		if (Utils.IsColorBombBox(tile))
		{
			string color = ((Box)tile).colorType;
			selectedBoxes = GetBoxesInBoard().FindAll((Tile x) => Utils.IsNormalBox(x, color));
			selectedBoxes.Add(tile);
			selectedBoxes = selectedBoxes.OrderBy((Tile x) => x.position.y).ToList();
			MonoUtil.instance.Highlight(selectedBoxes.Except(CUtils.ToList(tile)).ToList());
			return;
		}
		if (Utils.IsRocket2(tile))
		{
			// A rocket only highlights its row; selectedBoxes is left as it was, and OnPointerUp
			// acts on the rocket tile itself.
			int index = (int)tile.position.y - NumRowBelow;
			List<Vector3> worldPositions = Utils.GetWorldPositions(GetPositionsInRow(index));
			MonoUtil.instance.Highlight(worldPositions);
			return;
		}
	}

	/// <summary>
	/// True if any visible tile starts a group of two or more, or is a bomb, colour bomb, key or
	/// rocket.
	/// </summary>
	public bool HasCombination()
	{
		List<Tile> list = GetBoxesInBoard();
		foreach (Tile item in list)
		{
			if (Utils.IsNormalBox(item) || Utils.IsGiftBox(item))
			{
				List<Tile> selectedBoxes = GetSelectedBoxes(item);
				if (selectedBoxes.Count >= 2)
				{
					return true;
				}
				continue;
			}
			if (Utils.IsBombBox(item) || Utils.IsColorBombBox(item) || Utils.IsKeyBox(item) || Utils.IsRocket2(item))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsOutOfMove()
	{
		return MainController.instance.topInfo.remainingMove <= 0;
	}

	public void StartAutoPlay()
	{
		StartCoroutine(AutoPlay());
	}

	/// <summary>
	/// Each second, hovers tiles in listBoxes order and uses the first usable one or key. When none
	/// is left, each remaining move is turned into 100 points and the level-complete screen is
	/// shown.
	/// </summary>
	private IEnumerator AutoPlay()
	{
		while (MainController.instance.topInfo.remainingMove != 0)
		{
			yield return new WaitForSeconds(1f);
			List<Tile> list = listBoxes.Values.ToList();
			bool used = false;
			foreach (Tile item in list)
			{
				OnPointerEnter(item);
				if (IsUsableTile(item) || Utils.IsKeyBox(item))
				{
					OnPointerUp(item);
					used = true;
					break;
				}
			}
			if (used)
			{
				continue;
			}
			int nMove = MainController.instance.topInfo.remainingMove;
			for (int i = 0; i < nMove; i++)
			{
				ShowPlusScore(transform.position + new Vector3(UnityEngine.Random.Range(0.5f, 5f), UnityEngine.Random.Range(0.5f, 5f)), 100);
				yield return new WaitForSeconds(0.5f);
				MainController.instance.topInfo.currentScore += 100;
				MainController.instance.topInfo.UpdateStars();
				MainController.instance.topInfo.OnUseAMove();
			}
			break;
		}
		MainController.instance.StartShowLevelComplete();
	}

	private bool IsUsableTile(Tile tile)
	{
		bool isBomb = Utils.IsBombBox(tile) || Utils.IsColorBombBox(tile);
		bool isGroup = Utils.IsNormalBox(tile) || Utils.IsGiftBox(tile);
		// Bombs need a non-empty selection and groups at least two tiles; other tiles are never
		// usable here.
		return isBomb && selectedBoxes.Count > 0 || (isGroup && selectedBoxes.Count >= 2);
	}

	public void OnPointerExit(Tile tile)
	{
		if (IsAbleToInteract())
		{
			MonoUtil.instance.RemoveHighlights(0.1f);
			selectedBoxes.Clear();
		}
	}

	/// <summary>
	/// The lock pauses the chain until RemovePet releases it 0.7 s later.
	/// </summary>
	private void OnPetRescued(Tile pet)
	{
		objectsCauseLocking.Add(pet);
		StartCoroutine(RemovePet(pet));
	}

	private IEnumerator OnMovePetToCage(Pet pet, Tile cage)
	{
		// The lock holds until OnMoveToCageComplete parents the pet to the cage.
		objectsCauseLocking.Add(pet);
		yield return new WaitForSeconds(0.4f);
		DoMoveBoxes(CUtils.ToList<Tile>(pet), Direct.Down, 1);
		Transform cageTrf = cage.transform.Find("Cage");
		cageTrf.GetComponent<Animator>().SetTrigger("open");
		pet.petHolder = cageTrf.Find("PetHolder");
		listPets.Remove(pet);
		StartCoroutine(OnMoveToCageComplete(pet));
		// The pet's key is removed while it still holds its own cell; setting its position to the
		// cage's first would make RemoveBoxes delete the cage's key. destroy is false so the pet
		// object survives inside the cage.
		RemoveBoxes(CUtils.ToList<Tile>(pet), false);
		pet.position = cage.position;
		((Box)cage).boxType = Box.BoxType.CageWithPet;
	}

	private IEnumerator OnMoveToCageComplete(Pet pet)
	{
		yield return new WaitForSeconds(0.4f);
		pet.status = Pet.Status.IsInCage;
		pet.transform.SetParent(pet.petHolder);
		RemoveObjectCauseLocking(pet);
	}

	/// <summary>
	/// A pet on row 0 is rescued; a pet whose first tile below is a cage moves into it; pets that
	/// are rescued, caged or already moving are ignored.
	/// </summary>
	private void OnTileUpdated(Tile tile)
	{
		if (tile is Pet)
		{
			Pet pet = (Pet)tile;
			if (pet.status == Pet.Status.Rescued)
			{
				return;
			}
			if (pet.status == Pet.Status.IsInCage)
			{
				return;
			}
			if (pet.status == Pet.Status.MovingToCage)
			{
				return;
			}
			if (tile.position.y == 0f)
			{
				pet.status = Pet.Status.Rescued;
				OnPetRescued(pet);
			}
			else
			{
				Tile belowTile = instance.GetBelowTile(pet.position);
				if (Utils.IsCage(belowTile))
				{
					pet.status = Pet.Status.MovingToCage;
					StartCoroutine(OnMovePetToCage(pet, belowTile));
				}
			}
		}
		else if (tile is Box)
		{
			if (Utils.IsIced(tile))
			{
				Tile belowTile = GetBelowTile(tile.position);
				// Ice breaks only after a vertical move that lands on a tile allowing it, or on
				// row 0. The lock is taken and released at once, so the release restarts
				// TranslateBoxes.
				if ((Utils.IsAbleToUnlockIce(belowTile) || tile.position.y == 0f) && tile.currentMove.moveVector.y != 0f)
				{
					objectsCauseLocking.Add(tile);
					UnlockBoxes(CUtils.ToList(tile));
					RemoveObjectCauseLocking(tile);
				}
			}
			else if (Utils.IsCage(tile) && tile.position.y == 0f)
			{
				RemoveBoxes(CUtils.ToList(tile));
			}
		}
	}

	private void RemoveObjectCauseLocking(object obj)
	{
		// TranslateBoxes stops at once while any other lock remains, so only the last release
		// resumes the chain.
		objectsCauseLocking.Remove(obj);
		TranslateBoxes();
	}

	private IEnumerator RemovePet(Tile pet)
	{
		yield return new WaitForSeconds(0.7f);
		listPets.Remove(pet);
		objectsCauseLocking.Remove(pet);
		if (onPetRescued != null)
		{
			onPetRescued();
		}
		ShowPlusScore(pet.transform.position, 1000);
		RemoveBoxes(CUtils.ToList(pet));
	}

	private void ShowPlusScore(Vector3 position, int score)
	{
		// The popup is parented to the region, moved to the given point and destroyed after 0.6 s.
		PlusScore plusScore = Instantiate(plusScorePrefab, transform.position, Quaternion.identity);
		plusScore.transform.SetParent(transform);
		plusScore.transform.localScale = transform.localScale;
		plusScore.transform.position = position;
		plusScore.SetText("+" + score);
		Destroy(plusScore.gameObject, 0.6f);
	}

	private enum Direct
	{
		Up,
		Down,
		Left,
		Right
	}

	public enum Status
	{
		Normal,
		MovingTiles
	}
}
