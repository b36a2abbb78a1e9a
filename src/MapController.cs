using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Map controller.
/// </summary>
public class MapController : BaseController {
	/// <summary>
	/// The level buttons.
	/// </summary>
	public Transform levelButtons;
	/// <summary>
	/// The drop effects.
	/// </summary>
	public GameObject[] dropEffects;
	/// <summary>
	/// The content.
	/// </summary>
	public RectTransform content;
	 
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake() {
		base.Awake ();

		float height = content.sizeDelta.y;
		float screenHeight = UICamera.instance.GetHeight() * 100;

		// Clamped so an unlock level past the last button scrolls to the last button. The unlock
		// level must be at least 1, or the index goes negative.
		int current = Mathf.Min (LevelController.GetUnlockLevel () - 1, levelButtons.childCount - 1);
		float pos = levelButtons.GetChild (current).localPosition.y;

		float minY = -(height - (screenHeight * 2) + 91);
		float maxY = 0;
		// Puts the current level button 0.6 of a screen height from the content origin. The result
		// is then clamped to [minY, 0] so the view never scrolls past either end.
		float value = -(pos - screenHeight * 0.6f);
		value = Mathf.Clamp (value, minY, maxY);
		content.anchoredPosition = new Vector2 (0, value);


	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start () {
		base.Start ();
		ChooseDropEffect ();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update () {

		if ((Input.GetKeyDown (KeyCode.Escape) && !DialogController.instance.IsDialogShowing ())) {
			CUtils.LoadScene ((int)Scene.HOME);
		}
	}

	/// <summary>
	/// Chooses the drop effect.
	/// </summary>
	void ChooseDropEffect() {
		int dropEffect = Bravivio.Utils.GetDropEffect();
		// The effect advances at most once per 30 * 60 interval and wraps to 0 after the last. The
		// stored index must stay below dropEffects.Length.
		if (CUtils.IsActionAvailable ("change_drop_effect", 30 * 60)) {
			dropEffect = (dropEffect + 1) % dropEffects.Length;
			CUtils.SetActionTime ("change_drop_effect");
			Bravivio.Utils.SetDropEffect (dropEffect);
		}
		GameObject o = dropEffects[dropEffect];
		// Null entries are allowed and simply show no effect.
		if (o != null) {
			o.SetActive (true);
		}
	}
}
