/*
 * Shop dialog that hides its notice once an item has been bought, always shows the free ruby
 * button, stacks the free coins dialog on top, and passes each product button's index to
 * Purchaser.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : Dialog
{
    public Text notice;
    public GameObject freeRuby;

    protected override void Start()
    {
        base.Start();
        if (CUtils.IsBuyItem())
        {
            notice.gameObject.SetActive(false);
        }
        freeRuby.SetActive(true);
    }

    public void OnFreeRubyClick()
    {
        DialogController.instance.ShowDialog(DialogType.FreeCoins, DialogShow.STACK);
    }

    public void OnButtonClick(int index)
    {
        Purchaser.instance.BuyProduct(index);
    }
}
