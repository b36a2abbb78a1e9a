using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


/// <summary>
/// Wheel panel.
/// </summary>
public class WheelPanel : MonoBehaviour {
	/// <summary>
	/// The wheel panel.
	/// </summary>
	public GameObject wheelPanel;
	/// <summary>
	/// The overlay.
	/// </summary>
	public GameObject overlay;
	/// <summary>
	/// The circle.
	/// </summary>
	public GameObject circle;
	/// <summary>
	/// The bonus sprites.
	/// </summary>
	public Sprite[] bonusSprites;
	/// <summary>
	/// The on rotate completed.
	/// </summary>
	public Action onRotateCompleted;
	/// <summary>
	/// The percents.
	/// </summary>
	static int[] percents = new int[] { 8, 35, 3, 20, 4, 10, 5, 7, 5, 3 };
	/// <summary>
	/// The bonus boosters rubies.
	/// </summary>
	static int[] bonus_boosters_rubies = new int[] { 0, 5, 4, 8, 1, 12, 3, 15, 2, 30 };
	/// <summary>
	/// The rotated.
	/// </summary>
	bool rotated = false;

	/// <summary>
	/// Shows the wheel.
	/// </summary>
	public void ShowWheel() {
		GetComponent<Animator> ().SetTrigger ("show");
		rotated = false;
	}

	/// <summary>
	/// Hides the wheel.
	/// </summary>
	public void HideWheel() {
		GetComponent<Animator> ().SetTrigger ("hide");
	}
		
	/// <summary>
	/// Rotates the wheel.
	/// </summary>
	public void RotateWheel() {
		// Allows one spin per showing; ShowWheel clears the flag.
		if (!rotated) {
			rotated = true;

			// The weights sum to 100 and Range excludes 100, so every value lands in a slot. For
			// example, 50 passes the running sums 8, 43 and 46, stops at 66, and gives i = 3: 8
			// rubies. Index i selects the slot in percents, bonus_boosters_rubies and bonusSprites
			// alike.
			int value = UnityEngine.Random.Range (0, 100);
			int sum = 0, i = 0;
			foreach (int percent in percents) {
				sum += percent;
				if (value < sum) {
					break;
				}
				i++;
			}
			// RotateBy counts whole turns: 5 turns less a tenth per slot, one tenth for each of
			// the ten slots. The spin lasts 6 seconds.
			iTween.RotateBy (circle, new Vector3 (0, 0, (5 - (i * 0.1f))), 6f);
			// Odd slots hold ruby amounts, and even slots hold booster indices.
			bool isRuby = i % 2 == 1;

			StartCoroutine (ShowBonus (isRuby, bonus_boosters_rubies[i], bonusSprites[i]));
		}
	}

	/// <summary>
	/// Shows the bonus.
	/// </summary>
	/// <returns>The bonus.</returns>
	/// <param name="isRuby">If set to <c>true</c> is ruby.</param>
	/// <param name="bonus">Bonus.</param>
	public IEnumerator ShowBonus(bool isRuby, int bonus, Sprite bonusSprite) {
		// Waits 6.5 seconds so the dialog appears after the 6-second spin stops.
		yield return new WaitForSeconds (6.5f);
		Action onOkListener = () => {
			// The reward is granted only in the OK callback, not when the spin ends.
			if (isRuby) {
				CurrencyController.CreditBalance(bonus);
			} else  {
				int count = Booster.GetBoosterCount(bonus);
				Booster.SetBoosterCount (bonus, count + 1);
			}
			if (onRotateCompleted != null) {
				onRotateCompleted ();
			}
		};

		string mess = "You have just received " + 
			(isRuby ? bonus + " rubies"  : "a " + Booster.names [bonus]);
		
		DialogController.instance.ShowOkDialog (null, mess, bonusSprite, onOkListener, DialogShow.OVER_CURRENT);

	}
}
