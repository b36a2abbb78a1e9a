/*
 * Drives the daily bonus button. When the countdown finishes, the button becomes usable. A click
 * hides the button and spins the wheel. When the spin ends, the time is recorded under "bonus",
 * the wheel hides, and the button returns after a second with its countdown restarted. The ready
 * flag blocks a second spin until the next countdown completes.
 */
using UnityEngine;

public class DailyBonus : MonoBehaviour {
	public GameObject inactive;
	public GameObject bonusBtn;
	public ClockText clockText;
	public WheelPanel wheel;
	private bool ready;
	public static DailyBonus instance;
	[HideInInspector]
	public bool showing;

	void Awake(){
		instance = this;
	}

	public void OnEnable(){
		clockText.onClockComplete += OnReady;
		wheel.onRotateCompleted += OnRotateCompleted;
	}

	public void OnDisable(){
		clockText.onClockComplete -= OnReady;
		wheel.onRotateCompleted -= OnRotateCompleted;
	}

	// Use this for initialization
	public void Start () {
		clockText.ShowClockText ();
	}
	
	public void OnReady(){
		ready = true;
		inactive.SetActive (!ready);
	}

	public void OnClick(){
		if (ready) {
			ready = false;
			showing = true;
			UpdateBtn(false, 0.1f);
			wheel.ShowWheel();
		}
	}

	public void OnRotateCompleted(){
		UpdateBtn (true, 1f);
		CUtils.SetActionTime ("bonus");
		wheel.HideWheel ();
		showing = false;
	}

	public void UpdateBtn(bool show, float time){
		Timer.Schedule (this, time, delegate(){
			bonusBtn.SetActive(show);
			if(show){
				inactive.SetActive(!ready);
				clockText.ShowClockText();
			}
		});
	}

}
