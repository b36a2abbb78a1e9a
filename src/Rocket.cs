/*
 * Charges the in-level rocket from score. From level UNLOCK_ROCKET_LEVEL on, PlusScore grows a
 * progress bar until 2000 points. At that point the bar is reset and the rocket graphic is shown
 * and animated. The first time, a guide is also shown, and it is hidden and marked as seen after
 * the first fire.
 */
using UnityEngine;
using System.Collections;
using Bravivio;

public class Rocket : BaseRocket {
	
	public UnityEngine.UI.Image progress, rocket, front;
	public const int UNLOCK_ROCKET_LEVEL = 3;
	public static Rocket instance;
	
	private int score = 0;
	public GameObject rocketGuide;
	
	void Awake() {
		instance = this;
	}
	
	void Start() {
		// Below the unlock level the whole rocket object is hidden.
		gameObject.SetActive(LevelController.GetCurrentLevel() >= UNLOCK_ROCKET_LEVEL);
		UpdateUI();
	}
	
	protected override void UpdateUI() {
		// Gauge updates are skipped while the rocket is being used or still locked.
		if(beingUsed || LevelController.GetCurrentLevel() < UNLOCK_ROCKET_LEVEL) {
			return ;
		}

		// For example, a score of 1000 gives scale 0.5, so the bar is drawn at half height. A
		// score of 2500 gives 1.25, which is clamped to full height and activates the rocket.
		float scale = score / 2000f;
		if (isActive == false) {
			iTween.ScaleTo(progress.gameObject, new Vector3(1, Mathf.Min(1, scale)), .3f);
			if(scale >= 1) {
				StartCoroutine(ActiveRocket());
			}
			else {
				rocket.gameObject.SetActive(false);
				progress.gameObject.SetActive(true);
				front.gameObject.SetActive(true);
				GetComponent<Animator>().SetBool("action", false);
			}
		}
	}
	public IEnumerator ActiveRocket() {
		// isActive is set before the wait, so further score gains during the 0.3s do not start a
		// second activation.
		isActive = true;
		yield return new WaitForSeconds(.3f);
		// The bar drops to zero height, ready for the next charge.
		progress.transform.localScale = new Vector3(1, 0);
		
		if(Utils.IsShowedRocketGuide() == false) {
			rocketGuide.SetActive(true);
		}
		rocket.gameObject.SetActive(true);
		progress.gameObject.SetActive(false);
		front.gameObject.SetActive(false);
		GetComponent<Animator>().SetBool("action", true);
	}
	
	/// <summary>
	/// Clears the charge and usage state, including currentIndex set to -1.
	/// </summary>
	protected override void Reset() {
		beingUsed = false;
		isActive = false;
		score = 0;
		currentIndex = -1;
	}
	
	public void PlusScore(int newScore) {
		this.score += newScore;
		UpdateUI();
	}
	
	public override void ReturnRocket() {
		transform.position = beginPosition;
		beingUsed = false;
	}
	
	/// <summary>
	/// After firing, the rocket goes back to its start position.
	/// </summary>
	public override void OnFireComplete() {
		transform.position = beginPosition;
		if (LevelController.GetCurrentLevel() >= UNLOCK_ROCKET_LEVEL) {
			if(Utils.IsShowedRocketGuide() == false) {
				rocketGuide.SetActive(false);
				Utils.SetShowedRocketGuide();
			}
		}
	}
}
