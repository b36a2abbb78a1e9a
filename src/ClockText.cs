using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows, in the Text beside it, the time left of action's cooldown of duration seconds, counts
/// it down each second and calls onClockComplete at zero.
/// </summary>
public class ClockText : MonoBehaviour
{
	public string action;
	public int duration;
	public System.Action onClockComplete;
	private int timeLeft;

	public void ShowClockText()
	{
		StopAllCoroutines();
		UpdateTimeClockText();
		if (timeLeft > 0)
		{
			StartCoroutine(CountDown());
		}
		else if (onClockComplete != null)
		{
			onClockComplete();
		}
	}

	public void UpdateTimeClockText()
	{
		timeLeft = Mathf.Max(0, duration - (int)CUtils.GetActionDeltaTime(action));
		ShowTime();
	}

	private IEnumerator CountDown()
	{
		while (timeLeft > 0)
		{
			yield return new WaitForSeconds(1);
			timeLeft--;
			ShowTime();
		}
		if (onClockComplete != null)
		{
			onClockComplete();
		}
	}

	private void ShowTime()
	{
		GetComponent<Text>().text = string.Format("{0:00}:{1:00}:{2:00}", timeLeft / 3600, timeLeft / 60 % 60, timeLeft % 60);
	}
}
