using System.Collections.Generic;
using System.Linq;
using Xunit;

public class FrameworkTests : Play
{
	[Fact] // Split gives the non-empty runs between separators; GetArrList the runs of matching items.
	public void Runs()
	{
		var list = new List<int> { 0, 1, 2, 0, 0, 3, 0 };
		Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3 } }, CUtils.Split(list, x => x == 0).Select(r => r.ToArray()));
		Assert.Equal(new[] { new[] { 0 }, new[] { 0, 0 }, new[] { 0 } }, CUtils.GetArrList(list, x => x == 0).Select(r => r.ToArray()));
		Assert.Empty(CUtils.Split(new List<int> { 0, 0 }, x => x == 0));
	}

	[Fact] // An action is available at first unless availableFirstTime is false, not within its period, and again after it.
	public void Cooldowns()
	{
		Assert.True(CUtils.IsActionAvailable("a", 60));
		Assert.False(CUtils.IsActionAvailable("a", 60, false));
		CUtils.SetActionTime("a");
		Assert.False(CUtils.IsActionAvailable("a", 60));
		CUtils.SetActionTime("a", CUtils.GetCurrentTime() - 61);
		Assert.True(CUtils.IsActionAvailable("a", 60, false));
	}

	[Fact] // Start and result dialogs show the friends past the level by score, the player placed by score, three at most.
	public void Ranking()
	{
		FaceController.friendLevels = "9|9|1|9|9";
		FaceController.friendAvatarUrls = "f0|f1|f2|f3|f4";
		int[] scores = { 300, 500, 900, 100, 200 };
		for (int i = 0; i < 5; i++)
		{
			FaceController.SetFriendScores(i, "0|" + scores[i]);
		}
		FaceController.myAvatarUrl = "me";
		FaceController.SetMyScore(2, 400);
		LevelController.SetUnlockLevel(2);
		Do("click Play", "click Level2");
		Assert.Equal(new[] { "f1", "me", "f0" }, ((StartLevelDialog)DialogController.instance.Current).avatars.Select(a => a.url));
		Do("click Start");
		FaceController.friendLevels = "9|1|1|1|9";
		FaceController.SetMyScore(2, 150);
		LevelDialog end = (LevelDialog)DialogController.instance.GetDialog(DialogType.EndLevel);
		end.SetInfo(2, 0, false, false, false);
		Assert.Equal(new[] { "f0", "f4", "me" }, end.avatars.Select(a => a.url));
	}
}
