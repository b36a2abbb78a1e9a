using UnityEngine;
using UnityEngine.UI;
using System;


/// <summary>
/// Top info banner.
/// </summary>
public class TopInfoBanner : MonoBehaviour {
	/// <summary>
	/// The pet.
	/// </summary>
	public Text pet;
	/// <summary>
	/// The move.
	/// </summary>
	public Text move;
	/// <summary>
	/// The score.
	/// </summary>
	public Text score;
	/// <summary>
	/// The level.
	/// </summary>
	public Text level;
	/// <summary>
	/// The star progress.
	/// </summary>
	public Image starProgress;
	/// <summary>
	/// The star1.
	/// </summary>
	public Image star1;
	/// <summary>
	/// The star2.
	/// </summary>
	public Image star2;
	/// <summary>
	/// The star3.
	/// </summary>
	public Image star3;
	/// <summary>
	/// The target pet.
	/// </summary>
	[HideInInspector] public int targetPet;
	/// <summary>
	/// The num star.
	/// </summary>
	public int numStar;
	/// <summary>
	/// The remaining move.
	/// </summary>
	[HideInInspector] public int remainingMove;
	/// <summary>
	/// The current pet.
	/// </summary>
	[HideInInspector] public int currentPet;
	/// <summary>
	/// The target score.
	/// </summary>
	[HideInInspector] public int targetScore;
	/// <summary>
	/// The current score.
	/// </summary>
	[HideInInspector] public int currentScore;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake () {
		// Both targets start at 1, so the level cannot count as completed, and the star divisor is
		// not zero, before Start reads the real values.
		remainingMove = 1;
		currentPet = 0;
		targetPet = 1;
		currentScore = 0;
		targetScore = 1;
	}

	// Use this for initialization
	void Start () {
		level.text = "Level " + LevelController.GetCurrentLevel();

		// GameState.LoadedLevelNode must be loaded before this runs, and int.Parse throws if a
		// value is not a plain integer.
		targetPet = int.Parse (GameState.LoadedLevelNode ["pets"].Value.Trim ());
		remainingMove = int.Parse (GameState.LoadedLevelNode ["move"].Value.Trim ());
		targetScore = int.Parse (GameState.LoadedLevelNode ["points"].Value.Trim ());

		currentPet = 0;
		currentScore = 0;
		numStar = 0;

		UpdateInfo ();
		// TileRegion.instance must exist by Start. OnDestroy removes these same three handlers, so
		// it must also exist at destroy time.
		TileRegion.instance.onUseAMove += OnUseAMove;
		TileRegion.instance.onRemoveBoxes += OnRemoveBoxes;
		TileRegion.instance.onPetRescued += OnPetRescued;
	}

	/// <summary>
	/// Determines whether this instance is level completed.
	/// </summary>
	/// <returns><c>true</c> if this instance is level completed; otherwise, <c>false</c>.</returns>
	public bool IsLevelCompleted() {
		// Both goals must be met, and remaining moves play no part here.
		if (currentPet >= targetPet && currentScore >= targetScore) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is enough pet.
	/// </summary>
	/// <returns><c>true</c> if this instance is enough pet; otherwise, <c>false</c>.</returns>
	public bool IsEnoughPet() {
		return currentPet >= targetPet;
	}

	/// <summary>
	/// Determines whether this instance is enough score.
	/// </summary>
	/// <returns><c>true</c> if this instance is enough score; otherwise, <c>false</c>.</returns>
	public bool IsEnoughScore() {
		return currentScore >= targetScore;
	}

	/// <summary>
	/// Ons the use a move.
	/// </summary>
	public void OnUseAMove() {
		remainingMove --;
		UpdateInfo ();
	}

	/// <summary>
	/// Ons the pet rescued.
	/// </summary>
	public void OnPetRescued() {
		currentPet ++;
		// Each rescued pet adds a flat 1000 points on top of the pet count.
		currentScore += 1000;
		UpdateStars ();
		UpdateInfo ();
	}
		
	/// <summary>
	/// Ons the remove boxes.
	/// </summary>
	/// <param name="count">Count.</param>
	public void OnRemoveBoxes(int count) {
		// Each further box in one removal is worth 10 more than the last: 3 boxes give 10+20+30 =
		// 60, in general 5*n*(n+1). A count of 0 gives 0.
		int score = 0;
		for (int i = 0; i < count; i++) {
			score += (i + 1) * 10;
		}
		Rocket.instance.PlusScore (score);
		currentScore += score;

		UpdateStars ();
		UpdateInfo ();
	}

	public void UpdateStars() {
		// Progress is measured against three times the target. With a target of 1000: 1000 points
		// gives 0.33 (1 star), 2000 gives 0.67 (2 stars), and above 2700 gives 3 stars. The bar
		// scale is capped at 1.
		float progress = currentScore / (targetScore * 3f);
		numStar = progress > 0.9f ? 3 : progress > 0.65f ? 2 : progress > 0.3f ? 1 : 0;

		star1.gameObject.SetActive (numStar >= 1);
		star2.gameObject.SetActive (numStar >= 2);
		star3.gameObject.SetActive (numStar >= 3);	
		starProgress.transform.SetLocalScaleX(Mathf.Min(1, progress));
	}

	/// <summary>
	/// Gets the number star.
	/// </summary>
	/// <returns>The number star.</returns>
	public int GetNumStar() {
		return numStar;
	}
		
	/// <summary>
	/// Updates the info.
	/// </summary>
	public void UpdateInfo() {
		pet.text = currentPet + "/" + targetPet;
		move.text = remainingMove.ToString ();
		score.text = currentScore.ToString ();

	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void OnDestroy() {
		TileRegion.instance.onUseAMove -= OnUseAMove;
		TileRegion.instance.onRemoveBoxes -= OnRemoveBoxes;
		TileRegion.instance.onPetRescued -= OnPetRescued;
	}
}
