using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of each scene's controller. numofEnterScene is how often this scene (this controller
/// type) has been entered in this run, this entry included.
/// </summary>
public class BaseController : MonoBehaviour
{
	private static Dictionary<Type, int> enterCounts = new Dictionary<Type, int>();

	protected int numofEnterScene;

	protected virtual void Awake()
	{
		int count;
		enterCounts.TryGetValue(GetType(), out count);
		numofEnterScene = count + 1;
		enterCounts[GetType()] = numofEnterScene;
	}

	protected virtual void Start()
	{
	}

	/// <summary>
	/// Forgets the counts, as at the start of a run.
	/// </summary>
	public static void ResetEnterCounts()
	{
		enterCounts.Clear();
	}
}
