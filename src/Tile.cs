/*
 * A board tile that forwards pointer events to listeners and moves one axis at a time with iTween.
 * Moves requested while one is running are queued. When each move ends, listeners get
 * onTileUpdated and the next queued move starts. position is counted from the bottom of the
 * region, and boardPosition shifts it by the hidden rows.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class Tile : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, 
					IPointerEnterHandler, IPointerExitHandler {
	
	public const float SIZE = 64f;
	public const float DEFAULT_SPEED = 5;
	
	public enum Mark {
		Normal,
		Checking,
		MustRemove
	}

	public enum State {
		Normal,
		Destroyed
	}

	/// <summary>
	/// Listeners get the tile itself, so one handler can serve the whole board.
	/// </summary>
	public System.Action<Tile> onPointerDown, onPointerUp, onPointerEnter, onPointerExit, onTileUpdated;

	/// <summary>
	/// Row 0 is the bottom of the region, which includes rows hidden below the visible board.
	/// </summary>
	public Vector2 position; //position relative to bottom of region
	public Vector2 boardPosition {
		get {
			// For example, with NumRowBelow 2, region row 5 is board row 3.
			return position - Vector2.up * TileRegion.instance.NumRowBelow;
		}
	}
	public string type;
	public Mark mark = Mark.Normal;
	public State state = State.Normal;
	public bool isMoving = false;
	public MoveAction currentMove;

	/// <summary>
	/// Holds moves requested while isMoving is true; they run in order as each one completes.
	/// </summary>
	private Queue<MoveAction> queueAction = new Queue<MoveAction>();

	public void OnPointerDown(PointerEventData eventData) {
		if(onPointerDown != null) {
			onPointerDown(this);
		}
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		// Pointer-up and pointer-enter are dropped after the level ends, but pointer-down and
		// pointer-exit still go through.
		if(MainController.instance.levelComplete) {
			return ;
		}
		if(onPointerUp != null) {
			onPointerUp(this);
		}
	}
	
	public void OnPointerEnter(PointerEventData eventData) {
		if(MainController.instance.levelComplete) {
			return ;
		}
		if(onPointerEnter != null) {
			onPointerEnter(this);
		}
	}
	
	public void OnPointerExit(PointerEventData eventData) {
		if(onPointerExit != null) {
			onPointerExit(this);
		}
	}

	public void MoveBy(Vector2 moveVector, float speed, float delay) {
		MoveAction moveAction = new MoveAction();
		moveAction.moveVector = moveVector;
		moveAction.speed = speed;
		moveAction.delay = delay;
		// A new move starts at once only when the tile is idle; otherwise it waits in the queue.
		if(! isMoving) {
			Move(moveAction);
		}
		else {
			queueAction.Enqueue(moveAction);
		}
	}

	public void Move (MoveAction action) {
		currentMove = action;
		isMoving = true;
		// Only one axis is moved. If both components are nonzero, only x is used.
		bool moveByX = (action.moveVector.x != 0);
		// The vector is in tiles and is converted to world units. For example, y = -1 gives -1 *
		// 64 / 100 = -0.64.
		float moveUnit = (moveByX ? action.moveVector.x : action.moveVector.y) * Tile.SIZE / 100f;
		iTween.MoveBy(gameObject, iTween.Hash(moveByX ? "x" : "y", moveUnit, 
		                                      "speed", action.speed, "delay", action.delay,
		                                      "oncomplete", "OnMoveComplete"));
		//Change parent
		int id = (int)(this.position.x * TileRegion.instance.numRows + position.y);
		// The parent slot index is column-major: with numRows 10, a tile at (2, 3) goes under
		// child 23. It uses the current position, so that position must already be the
		// destination.
		this.transform.SetParent(TileRegion.instance.transform.GetChild(id));
	}

	//When move complete, notify to region to handle logic
	protected virtual void OnMoveComplete() {
		if(onTileUpdated != null) {
			onTileUpdated(this);
		}
		// isMoving is cleared before the next move is taken, and Move sets it again, so a move
		// queued by a listener still runs.
		isMoving = false;
		if (queueAction.Count == 0) {
			return ;
		}
		MoveAction action = queueAction.Dequeue();
		Move(action);
	}

	public void Destroy() {
		isMoving = false;
		// Guards against destroying the GameObject twice when Destroy is called again.
		if(state != State.Destroyed) {
			Destroy(gameObject);
		}
		state = State.Destroyed;
	}
	
	public virtual void LoadSprite (){
	}

	public class MoveAction {
		public Vector2 moveVector;
		public float speed;
		public float delay;
	}
}
