/*
 * Drives a level scene. After each board turn it decides whether the level is won, out of moves or
 * stuck with no combination, and latches levelComplete so this happens only once. A loss shows its
 * banner through a 1s + 2.5s coroutine and then the end-level dialog. A win starts rescue feedback
 * and autoplay, while the win dialog sequence is started separately through
 * StartShowLevelComplete. It also logs analytics, shows interstitials on re-entry and opens pause
 * on Escape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainController : BaseController {

	public TopInfoBanner topInfo;
	public static MainController instance;
	public Animator completeAnimator, noCombination, outOfMove, petRescued;
	/// <summary>
	/// Once true, later turns are ignored here and Tile drops pointer-up and pointer-enter input.
	/// </summary>
	[HideInInspector]
	public bool levelComplete = false;

	private int level;


    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

	protected override void Start () {
		base.Start();
		// This subscription is paired with the removal in OnDestroy, so a destroyed controller is
		// not called by TileRegion.
		TileRegion.instance.onTurnComplete += OnTurnComplete;
		if (numofEnterScene > 1)
		{
			CUtils.ShowInterstitialAd();			
		}

        level = LevelController.GetCurrentLevel();
		LevelController.IncreaseNumPlayLevel(level);
        GoogleAnalyticsV3.instance.LogEvent("Levels", "Start Level", "Level " + level, 0);
	}

	public void OnPauseClick() {
		DialogController.instance.ShowDialog(DialogType.Pause, DialogShow.REPLACE_CURRENT);
		Sound.instance.PlayButton(Sound.Button.Default);
	}
	
	public void ShowEndLevel(bool isWin) {
		//Play sound
        Sound.instance.Play(isWin ? Sound.Others.Win : Sound.Others.Lose);

		//If win, save num star
		if(isWin) {
			// Stars are stored before the dialog is built, and only for a win.
			LevelController.SetNumStar(LevelController.GetCurrentLevel(), topInfo.numStar);
		}
		LevelDialog dialog = (LevelDialog) DialogController.instance.GetDialog(DialogType.EndLevel);
		dialog.SetInfo(LevelController.GetCurrentLevel(), topInfo.GetNumStar(), isWin,
		               topInfo.IsEnoughPet(), topInfo.IsEnoughScore());
		
		DialogController.instance.ShowDialog(dialog, DialogShow.REPLACE_CURRENT);
        
		GoogleAnalyticsV3.instance.LogEvent("Levels", "Num stars", level.ToString(),  topInfo.GetNumStar());
		GoogleAnalyticsV3.instance.LogEvent("Levels", "Score", level.ToString(), topInfo.currentScore);
	}

	public void OnTurnComplete() {
		if(levelComplete) {
			return;
		}
		// The win check comes first, so completing the level on the last move counts as a win.
		if (topInfo.IsLevelCompleted()) {
            Sound.instance.Play(Sound.Others.PetRescued);
			petRescued.SetTrigger("fade_in_out");
			TileRegion.instance.StartAutoPlay();
			levelComplete = true;
		}
		else {
			// Out-of-moves and no-combination endings wait while the rocket is active, because a
			// later turn will run this check again.
			if(topInfo.remainingMove <= 0 && Rocket.instance.isActive == false) {
				StartCoroutine(ShowOutOfMove());
				levelComplete = true;
			}
			else if(! TileRegion.instance.HasCombination() && Rocket.instance.isActive == false) {
				StartCoroutine(ShowNoCombination());
				levelComplete = true;
			}
		}
	}

	/// <summary>
	/// Waits 1s, plays the sweep animation, waits 2.5s more, then opens the win dialog and logs how
	/// many times the level was played.
	/// </summary>
	IEnumerator ShowLevelComplete() {
		yield return new WaitForSeconds(1.0f);
		Sound.instance.Play(Sound.Others.LevelComplete);
		completeAnimator.SetTrigger("left_to_right");
		yield return new WaitForSeconds(2.5f);
		ShowEndLevel(true);
        GoogleAnalyticsV3.instance.LogEvent("Levels", "Complete", level.ToString(), LevelController.GetNumPlayLevel(level));
	}
	
	IEnumerator ShowNoCombination() {
		yield return new WaitForSeconds(1.0f);
		noCombination.SetTrigger("fade_in_out");
		yield return new WaitForSeconds(2.5f);
		ShowEndLevel(false);
	}

	IEnumerator ShowOutOfMove() {
		yield return new WaitForSeconds(1.0f);
		outOfMove.SetTrigger("fade_in_out");
		yield return new WaitForSeconds(2.5f);
		ShowEndLevel(false);
	}
	
	public void StartShowLevelComplete() {
		StartCoroutine(ShowLevelComplete());
	}

	public void OnDestroy() {
		TileRegion.instance.onTurnComplete -= OnTurnComplete;
	}

	public void Update() {
		// Escape opens pause only when no dialog is already showing, so it cannot stack pauses.
		if(Input.GetKeyDown(KeyCode.Escape) && ! DialogController.instance.IsDialogShowing()) {
			DialogController.instance.ShowDialog(DialogType.Pause, DialogShow.REPLACE_CURRENT);
		}
	}
}
