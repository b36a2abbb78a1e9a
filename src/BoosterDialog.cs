/*
 * Shows a booster's icon, name and description, prices the chosen quantity and buys it with
 * rubies. SetBoosterInfo must run before the number picker changes, because UpdatePrice is hooked
 * to the picker in Start and indexes unitPrices by the stored type.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterDialog : Dialog {
	public Text price;
	public Text balance;
	public Text boosterName;
	public Text description;
	public UpDownNumber amount;
	public Image icon;
	private int currentType;
	/// <summary>
	/// Ruby cost per unit, indexed by booster type; for example, type 1 at quantity 3 costs 3 * 25
	/// = 75.
	/// </summary>
	int[] unitPrices = { 10, 25, 20, 20, 30 };
	protected override void Start ()
	{
		base.Start ();
		amount.onNumberChanged += UpdatePrice;
	}
	public void SetBoosterInfo(int type){
		icon.sprite = MonoUtil.instance.boosters [type];
		boosterName.text = Booster.names [type];
		description.text = Booster.descriptions [type];
		currentType = type;
	}

	public void UpdatePrice(){
		price.text = (amount.Number * unitPrices [currentType]).ToString ();
	}

	public void BuyButtonClick(){
		Sound.instance.PlayButton (Sound.Button.Default);
		// The cost is read back from the displayed price text, so it is whatever UpdatePrice last
		// wrote there.
		int amountToBuy = int.Parse (price.text);
		if (CurrencyController.GetBalance () >= amountToBuy) {
			CurrencyController.DebitBalance(amountToBuy);
			BoosterController.instance.GetBooster(currentType).BoosterNumber += amount.Number;
		} else {
			Toast.instance.ShowMessage("Not enough rubies!", 2);
		}
	}

	public void AddRubyClick(){
		Sound.instance.PlayButton (Sound.Button.Default);
		DialogController.instance.ShowDialog (DialogType.Shop, DialogShow.STACK);
	}
}
