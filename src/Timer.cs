using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action once after a delay, as a coroutine of the given behaviour (so it stops with it).
/// </summary>
public class Timer
{
	public static Task Schedule(MonoBehaviour behaviour, float delay, Action action)
	{
		Task task = new Task();
		behaviour.StartCoroutine(task.Run(delay, action));
		return task;
	}

	public class Task
	{
		private bool cancelled;

		/// <summary>
		/// The action is not run if the delay has not passed yet.
		/// </summary>
		public void Cancel()
		{
			cancelled = true;
		}

		internal IEnumerator Run(float delay, Action action)
		{
			yield return new WaitForSeconds(delay);
			if (!cancelled)
			{
				action();
			}
		}
	}
}
