using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game through its own start, on clean saved data, and plays typed
/// commands as a player would; a script error fails the test.
/// </summary>
public abstract class Play : IDisposable
{
	protected string screen;

	protected Play()
	{
		Host.PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		UnityEngine.Random.InitState(7);
		Host.errors.Clear();
		Program.Launch();
		// The first launch shows the promotion popup, which covers Home until it is closed.
		Do("click Close");
	}

	/// <summary>Plays the commands and returns the screen after the last.</summary>
	protected string Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			screen = Program.Run(command);
		}
		return screen;
	}

	/// <summary>The code of a visible board cell on the last screen, row 0 at the bottom.</summary>
	protected string Cell(int col, int row)
	{
		return screen.Split('\n')[9 - row].Substring(2 + 4 * col, 3).Trim();
	}

	/// <summary>Opens a level from the map as a player who has unlocked it.</summary>
	protected string StartLevel(int level)
	{
		LevelController.SetUnlockLevel(Math.Max(level, LevelController.GetUnlockLevel()));
		return Do("click Play", "click Level" + level, "click Start");
	}

	public void Dispose()
	{
		File.Delete(Host.PrefsFile);
		Assert.Empty(Host.errors);
	}
}
