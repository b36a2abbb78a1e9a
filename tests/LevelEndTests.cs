using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelEndTests : Play
{
	private string Stars()
	{
		TopInfoBanner top = MainController.instance.topInfo;
		return string.Concat(new[] { top.star1, top.star2, top.star3 }.Select(s => s.gameObject.activeSelf ? "*" : "-"));
	}

	private string WinLevel1()
	{
		return Do("tap 1 0", "wait 2", "tap 6 0", "wait 20");
	}

	/// <summary>The banner shows level, moves, score and pets, and fills the star bar and stars as the score grows.</summary>
	[Fact]
	public void BannerShowsProgress()
	{
		StartLevel(1);
		Assert.Contains("Level: Level 1\nMoves: 15\nScore: 0\nPets: 0/2", screen);
		Assert.Equal("---", Stars());
		Assert.Equal(0f, MainController.instance.topInfo.starProgress.transform.localScale.x);
		Do("tap 1 0", "wait 2");
		Assert.Contains("Moves: 14\nScore: 1160\nPets: 1/2", screen);
		Assert.Equal("*--", Stars());
		Assert.Equal(1160f / 3000, MainController.instance.topInfo.starProgress.transform.localScale.x, 3);
		Do("tap 6 0", "wait 1");
		Assert.Contains("Pets: 2/2", screen);
		Assert.Equal("**-", Stars());
	}

	/// <summary>Goals met show the rescue banner, the moves left are auto-played, then the complete banner and the win dialog.</summary>
	[Fact]
	public void GoalsMetEndsInWin()
	{
		StartLevel(4);
		Do("wait 2", "tap 4 0", "wait 2", "tap 4 0", "wait 1");
		MainController main = MainController.instance;
		Assert.Contains("Pets: 1/1", screen);
		Assert.Contains("fade_in_out", main.petRescued.triggers);
		Assert.Empty(main.completeAnimator.triggers);
		Do("wait 2");
		Assert.Contains("Moves: 14", screen);
		Assert.Contains("dialogs: none", Do("wait 14"));
		Assert.Contains("Moves: 0", screen);
		Assert.Contains("left_to_right", main.completeAnimator.triggers);
		Assert.Contains("dialogs: LevelDialog(Clone)", Do("wait 3"));
		Assert.Equal("win", Object.FindObjectOfType<LevelDialog>().status.sprite.name);
	}

	/// <summary>The last move used without the goals shows the out-of-moves banner and the lose dialog; RetryCenter replays.</summary>
	[Fact]
	public void OutOfMovesEndsInLoss()
	{
		StartLevel(1);
		MainController.instance.topInfo.remainingMove = 1;
		Do("tap 4 0", "wait 1");
		Assert.Contains("Moves: 0", screen);
		Assert.Contains("fade_in_out", MainController.instance.outOfMove.triggers);
		Assert.Contains("dialogs: LevelDialog(Clone)", Do("wait 3"));
		LevelDialog dialog = Object.FindObjectOfType<LevelDialog>();
		Assert.Equal("lose", dialog.status.sprite.name);
		Assert.Equal("goal_open", dialog.petStatus.GetComponent<Image>().sprite.name);
		Assert.Equal(1, LevelController.GetUnlockLevel());
		Assert.Contains("Level: Level 1\nMoves: 15", Do("click RetryCenter"));
	}

	/// <summary>A move that leaves no combination ends the level in the lose dialog.</summary>
	[Fact]
	public void NoCombinationEndsInLoss()
	{
		string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/Levels/level_24.json");
		System.IO.File.WriteAllText(file, "{\"move\": 9, \"pets\": 1, \"points\": 100, \"box_pos\": \"1 1 2 3 4 0 1 2 3 . 2 3 4 0 1 2 3 4 0\"}");
		try
		{
			StartLevel(24);
		}
		finally
		{
			System.IO.File.Delete(file);
		}
		Do("tap 0 1", "wait 1");
		Assert.Contains("fade_in_out", MainController.instance.noCombination.triggers);
		Assert.Contains("dialogs: LevelDialog(Clone)", Do("wait 3"));
		Assert.Equal("lose", Object.FindObjectOfType<LevelDialog>().status.sprite.name);
	}

	/// <summary>The win dialog shows stars, goals and score (100 more for each move left), saves progress; Retry replays, Next and Quit go to the map.</summary>
	[Fact]
	public void ResultDialogSavesAndLeads()
	{
		StartLevel(1);
		WinLevel1();
		LevelDialog dialog = Object.FindObjectOfType<LevelDialog>();
		Assert.True(dialog.star3.GetBool("show"));
		Assert.Contains("Title: LEVEL 1\nScore: 3250\nPetStatusText: Rescue 2 pets\nPointStatusText: Get 1000 points", screen);
		Assert.Equal("goal_done", dialog.pointStatus.GetComponent<Image>().sprite.name);
		Assert.Equal(2, LevelController.GetUnlockLevel());
		Assert.Equal(3, LevelController.GetNumStar(1));
		Assert.Equal(3250, FaceController.GetMyScore(1));
		Assert.Contains("Level: Level 1\nMoves: 15", Do("click Retry"));
		WinLevel1();
		Assert.StartsWith("scene LEVEL", Do("click Next"));
		Assert.True(GameObject.Find("Level2").GetComponent<Button>().interactable);
		Do("click Level1", "click Start");
		WinLevel1();
		Assert.StartsWith("scene LEVEL", Do("click Quit"));
	}
}
