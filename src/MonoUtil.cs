using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Mono util.
/// </summary>
public class MonoUtil : MonoBehaviour {
	/// <summary>
	/// The highlight region.
	/// </summary>
	public Transform highlightRegion;
	/// <summary>
	/// The bomb explosion.
	/// </summary>
	public GameObject bombExplosion;
	/// <summary>
	/// The box highlight.
	/// </summary>
	public GameObject boxHighlight;
	/// <summary>
	/// The laser.
	/// </summary>
	public GameObject laser;
	/// <summary>
	/// The mask explosion.
	/// </summary>
	public GameObject maskExplosion;
	/// <summary>
	/// The lock explosion.
	/// </summary>
	public GameObject lockExplosion;
	/// <summary>
	/// The ice explosion.
	/// </summary>
	public GameObject iceExplosion;
	/// <summary>
	/// The box explosions.
	/// </summary>
	public GameObject[] boxExplosions;
	/// <summary>
	/// The color bombs.
	/// </summary>
	public Sprite[] colorBombs;
	/// <summary>
	/// The large color bombs.
	/// </summary>
	public Sprite[] largeColorBombs;
	/// <summary>
	/// The gifts.
	/// </summary>
	public Sprite[] gifts;
	/// <summary>
	/// The boosters.
	/// </summary>
	public Sprite[] boosters;
	/// <summary>
	/// The stones.
	/// </summary>
	public Sprite[] stones;
	/// <summary>
	/// The woods.
	/// </summary>
	public Sprite[] woods;

	/// <summary>
	/// The rocket right.
	/// </summary>
	public GameObject rocketRight;
	/// <summary>
	/// The rocket left.
	/// </summary>
	public GameObject rocketLeft;

	/// <summary>
	/// The tile slot.
	/// </summary>
	public GameObject tileSlot;

	/// <summary>
	/// The instance.
	/// </summary>
	public static MonoUtil instance;

	/// <summary>
	/// The highlights.
	/// </summary>
	private List<GameObject> highlights = new List<GameObject> ();
	/// <summary>
	/// The highlighted tiles.
	/// </summary>
	private List<Tile> highlightedTiles = new List<Tile> ();
	/// <summary>
	/// The being highlighted.
	/// </summary>
	private bool beingHighlighted;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		// Singleton: the most recently awakened instance replaces any earlier one.
		instance = this;
	}

	/// <summary>
	/// Highlight the specified positions.
	/// </summary>
	/// <param name="positions">Positions.</param>
	public void Highlight(List<Vector3> positions) {
		// This overload does not record tiles, so IsOldHighlight never matches a highlight made
		// from positions.
		RemoveHighlights ();
		beingHighlighted = true;

		foreach (Vector3 pos in positions) {
			GameObject o = Instantiate (boxHighlight, pos, Quaternion.identity);
			o.transform.SetParent (highlightRegion);
			highlights.Add (o);
		}
	}
		
	/// <summary>
	/// Highlight the specified tiles.
	/// </summary>
	/// <param name="tiles">Tiles.</param>
	public void Highlight(List<Tile> tiles) {

		// When the same tiles are highlighted again, the existing objects are kept. Setting the
		// flag cancels any pending delayed removal.
		if (IsOldHighlight (tiles)) {
			beingHighlighted = true;
			return;
		}

		RemoveHighlights ();
		beingHighlighted = true;

		highlightedTiles.AddRange (tiles);
		foreach (Tile tile in tiles) {
			GameObject o = Instantiate (boxHighlight, tile.transform.position, Quaternion.identity);
			// Parented to the tile, so the highlight follows the tile as it moves.
			o.transform.SetParent (tile.transform);
			highlights.Add (o);
		}
	}

	/// <summary>
	/// Removes the highlights.
	/// </summary>
	public void RemoveHighlights() {
		foreach (GameObject o in highlights) {
			Destroy (o);
		}
		highlights.Clear ();
		highlightedTiles.Clear ();
		beingHighlighted = false;
	}

	/// <summary>
	/// Determines whether this instance has highlight.
	/// </summary>
	/// <returns><c>true</c> if this instance has highlight; otherwise, <c>false</c>.</returns>
	public bool HasHighlight() {
		// Counts the highlight objects, not the beingHighlighted flag.
		return highlights.Count > 0;
	}


	/// <summary>
	/// Removes the highlights unless a new highlight was made meanwhile.
	/// </summary>
	private void IRemoveHighlights() {
		if (beingHighlighted) {
			return;
		}
		RemoveHighlights ();
	}


	/// <summary>
	/// Removes the highlights.
	/// </summary>
	/// <param name="delay">Delay.</param>
	public void RemoveHighlights(float delay) {
		// Any Highlight call within the delay sets the flag again, and IRemoveHighlights then
		// skips the removal. The method is invoked by name, so renaming it breaks this without a
		// compile error.
		beingHighlighted = false;
		Invoke ("IRemoveHighlights", delay);

	}
	private bool IsOldHighlight(List<Tile> tiles) {
		if (this.highlightedTiles.Count != tiles.Count) {
			return false;
		}
		// Order is ignored: [A,B] matches [B,A]. Intersect drops duplicates, so a list that
		// repeats a tile never matches.
		return this.highlightedTiles.Intersect (tiles).ToList ().Count == tiles.Count;
	}
}
