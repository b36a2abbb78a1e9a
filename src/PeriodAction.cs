/*
 * Runs once on Start and fires onActionReached when the named action's stored time shows a full
 * periodInSeconds has passed, using CUtils and a key of actionName plus "_time".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PeriodAction : MonoBehaviour
{
	public UnityEvent onActionReached;
	public string actionName = string.Empty;
	public int startInSeconds;
	public int periodInSeconds = 1;

  private void Start()
  {
    if (!CPlayerPrefs.HasKey(actionName + "_time"))
    {
      // On first run, stores now minus period plus start, e.g. now 1000, period 60, start 10
      // stores 950.
      CUtils.SetActionTime(actionName, CUtils.GetCurrentTime() - periodInSeconds + startInSeconds);
    }

    if (CUtils.IsActionAvailable(actionName, periodInSeconds, true))
    {
      // Resetting the stored time before invoking restarts the period.
      CUtils.SetActionTime(actionName);

      if (onActionReached != null) onActionReached.Invoke();
    }
  }
}
