/*
 * Presents the end-of-level result: buttons, status sprite, stars, goal checklist, score and up to
 * three leaderboard avatars. On a win it also unlocks the next level and stores a new best score
 * before the avatars are ranked. The buttons only close the dialog and set a flag; the scene load
 * happens in OnDialogCompleteClosed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelDialog : Dialog {
	public GameObject retryBtn;
	public GameObject nextButton;
	public GameObject retryCenterBtn;
	public GameObject rotatingLight;
	public Animator star1;
	public Animator star2;
	public Animator star3;
	public Text currentPoint;
	public Image status;
	public Sprite[] statusSprites;
	public CButton petStatus;
	public CButton pointStatus;
	public Photo[] avatars;
	private int currentLevel;
	private bool loadMap;
	private bool loadLevel;
	protected override void Start ()
	{
		base.Start ();
		loadMap = false;
		loadLevel = false;
	}

	public void SetInfo(int level, int numStar, bool isWin, bool enoughPet, bool enoughScore){
		// A win shows the next button and the side retry button; a loss shows only the centered
		// retry button.
		retryCenterBtn.SetActive (!isWin);
		nextButton.SetActive (isWin);
		retryBtn.SetActive (isWin);
		title.SetText ("LEVEL " + level);
		rotatingLight.SetActive (isWin);
		if (isWin) {
			status.sprite = statusSprites[0];
		} else {
			status.sprite = statusSprites[1];
		}
		status.SetNativeSize ();
		this.currentLevel = level;
		if (isWin) {
			StartCoroutine(ShowStars(numStar));
		}
		// The goal counts come from the loaded level data and must parse as integers.
		int petNumber = int.Parse (GameState.LoadedLevelNode ["pets"].Value.Trim ());
		int pointNumber = int.Parse (GameState.LoadedLevelNode ["points"].Value.Trim ());
		petStatus.SetActiveSprite (enoughPet);
		petStatus.SetText ("Rescue " + petNumber + " pets");
		pointStatus.SetActiveSprite (enoughScore);
		pointStatus.SetText ("Get " + pointNumber + " points");
		int score = MainController.instance.topInfo.currentScore;
		currentPoint.text = score + "";
		if (isWin) {
			if (LevelController.GetUnlockLevel () < level + 1) {
				LevelController.SetUnlockLevel (level + 1);
			}
			// The best score is written before GetMyScore is read again below, so a new record
			// already counts in the ranking.
			if (FaceController.GetMyScore (level) < score) {
				FaceController.SetMyScore (level, score);
			}
		}


		List<int> indexes = FaceController.GetFriendIndexesPassed (level);
		// An ascending sort followed by Reverse orders friends from highest to lowest score.
		indexes.Sort (delegate(int x, int y) {
			int cmpX = FaceController.GetFriendScore(x, level);
			int cmpY = FaceController.GetFriendScore(y, level);
			return cmpX.CompareTo(cmpY);
		});
		indexes.Reverse ();

		int myScore = FaceController.GetMyScore (level);
		int indexAvatar = 0;
		bool checkMe = false;
		// Friends scoring above the player fill slots first. At the first friend not above the
		// player, the player takes a slot and i-- re-examines that friend; after that, checkMe
		// lets every remaining friend in. For example, player 500 with friends 800, 400, 300 gives
		// 800, player, 400. With myScore 0 the player is never placed, and friends not above 0 are
		// skipped.
		for (int i=0; i<indexes.Count; i++) {
			if(indexAvatar >= 3){
				break;
			}
			int friendScore = FaceController.GetFriendScore(indexes [i], level);
			if (friendScore > myScore || checkMe) {
				Bravivio.Utils.LoadPhoto(avatars[indexAvatar], FaceController.GetFriendAvatarUrl(indexes[i]));
				indexAvatar ++;
			} else if (!checkMe  && indexAvatar < 3 && myScore > 0) {
				Bravivio.Utils.LoadPhoto(avatars[indexAvatar], FaceController.myAvatarUrl, true);
				checkMe = true;
				indexAvatar++;
				i--;
			}
		}
		// If every listed friend outscored the player and a slot remains, the player takes the
		// last slot.
		if (!checkMe  && indexAvatar < 3 && myScore > 0) {
			Bravivio.Utils.LoadPhoto (avatars [indexAvatar], FaceController.myAvatarUrl);
		}
	}

	private IEnumerator ShowStars(int numStar){
		if (numStar >= 1) {
			star1.SetBool("show", true);
		}
		yield return new WaitForSeconds (0.3f);
		if (numStar >= 2) {
			star2.SetBool("show", true);
		}
		yield return new WaitForSeconds (0.3f);
		if (numStar >= 3) {
			star3.SetBool("show", true);
		}
	}

	public void RestartLevel(){
		Sound.instance.PlayButton (Sound.Button.Default);
		LevelController.SetCurrentLevel (currentLevel);
		Close ();
		loadLevel = true;
	}

	public void StartNextLevel(){
		Sound.instance.PlayButton (Sound.Button.Default);
		GoToMap ();
	}

	public void Quit(){
		GoToMap ();
	}

	private void GoToMap(){
		Close ();
		loadMap = true;
	}

	public override void OnDialogCompleteClosed ()
	{
		base.OnDialogCompleteClosed ();
		if (loadMap) {
			CUtils.LoadScene ((int)Scene.LEVEL);
		}
		if (loadLevel) {
			CUtils.LoadScene ((int)Scene.GAME);
		}
	}
}
