/*
 * Show waits 0.6 seconds, then shows the promotional popup if a PopupDialog promote exists and no
 * other dialog is showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowPromoteDialog : MonoBehaviour 
{
  private static Timer.Task dd;

  public void Show()
  {
    Timer.Schedule(this, .6f, () =>
    {
      // The promote is looked up when the timer fires, not when Show is called.
      var promote = PromoteController.instance.GetPromote(PromoteType.PopupDialog);
      if (promote != null)
      {
        DialogController.instance.ShowDialog(DialogType.PromotePopup, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
      }
    });
  }
}
