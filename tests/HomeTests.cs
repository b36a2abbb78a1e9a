using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HomeTests : Play
{
	[Fact] // Play opens the map, an interstitial only from the second Home entry, Facebook logs in and hides, Settings shows then hides the panel.
	public void Home()
	{
		var log = new StringWriter();
		var old = Console.Out;
		Console.SetOut(log);
		Program.Launch();
		string map = Do("click Play");
		string first = log.ToString();
		Do("click Back");
		Console.SetOut(old);
		Assert.Contains("scene LEVEL", map);
		Assert.DoesNotContain("[ad]", first);
		Assert.Contains("[ad] interstitial shown", log.ToString());
		Do("click Facebook", "click Settings", "click Settings");
		Assert.Null(GameObject.Find("Facebook"));
		Assert.True(CUtils.IsLoggedInFb());
		Assert.Equal(new[] { "show", "hide" }, GameObject.Find("SettingPanel").GetComponent<Animator>().triggers);
	}

	[Fact] // A ready wheel opens and spins; OK grants the slot's rubies and restarts the cooldown clock.
	public void DailyWheel()
	{
		Assert.Contains("BonusClock: 00:00:00", Program.Screen());
		Do("click Bonus", "click Spin", "wait 7");
		Assert.Equal(0, CurrencyController.GetBalance());
		Do("click OK", "wait 1");
		Assert.Equal(5, CurrencyController.GetBalance());
		Assert.Contains("BonusClock: 23:59:5", Do("click Bonus"));
		Assert.Equal(new[] { "show", "hide" }, GameObject.Find("Wheel").GetComponent<Animator>().triggers);
	}

	[Fact] // Quit asks to quit: No plays on, Yes quits; with a QuitDialog promotion it shows the promoted quit dialog.
	public void QuitDialogs()
	{
		Assert.Contains("Message: Do you want to quit?\nBonusClock: 00:00:00\nbuttons: Yes, No\ndialogs: QuitDialog(Clone)", Do("click Quit"));
		Do("click No");
		Assert.False(Host.quitRequested);
		Do("click Quit", "click Yes");
		Assert.True(Host.quitRequested);
		PromoteController.instance.promotes = new[] { new Promote { type = PromoteType.QuitDialog, package = "q" } };
		Assert.Contains("dialogs: PromoteQuitDialog(Clone)", Do("click Quit"));
	}

	[Fact] // The popup promotion shows once a period; the map's Promote opens the promoted game's store page.
	public void Promotions()
	{
		PlayerPrefs.DeleteAll();
		Program.Launch();
		Assert.Contains("dialogs: PromotePopupDialog(Clone)", Program.Screen());
		Program.Launch();
		Assert.Contains("dialogs: none", Program.Screen());
		CUtils.SetActionTime("promote_popup", CUtils.GetCurrentTime() - 86401);
		Program.Launch();
		Assert.Contains("dialogs: PromotePopupDialog(Clone)", Program.Screen());
		var log = new StringWriter();
		var old = Console.Out;
		Console.SetOut(log);
		Do("click Close", "click Play", "click Promote");
		Console.SetOut(old);
		Assert.Contains("[open] https://play.google.com/store/apps/details?id=com.bravivio.bomber", log.ToString());
	}

	[Fact] // Old facebook_* data moves into FaceController on the next launch, and only once.
	public void Migration()
	{
		PlayerPrefs.DeleteAll();
		string[] keys = { "friends_avatar_urls", "my_avatar_url", "my_scores", "friends_levels", "friends_scores_1" };
		string[] values = { "a0|a1", "me.png", "10|20", "3|5", "7|8" };
		for (int i = 0; i < keys.Length; i++)
		{
			PlayerPrefs.SetString("facebook_" + keys[i], values[i]);
		}
		Program.Launch();
		PlayerPrefs.SetString("facebook_friends_avatar_urls", "new");
		Program.Launch();
		Assert.Equal("a0|a1", FaceController.friendAvatarUrls);
		Assert.Equal("me.png", FaceController.myAvatarUrl);
		Assert.Equal(20, FaceController.GetMyScore(2));
		Assert.Equal(new[] { 1 }, FaceController.GetFriendIndexesPassed(4));
		Assert.Equal(8, FaceController.GetFriendScore(1, 2));
	}

	[Fact] // The Mover follows the complex_1 nodes and stops on the last.
	public void Movement()
	{
		Transform mover = GameObject.Find("Mover").transform;
		Do("wait 2");
		Assert.True(Vector3.Distance(mover.position, new Vector3(3, 2)) < 0.1f);
		Do("wait 5");
		Assert.True(Vector3.Distance(mover.position, new Vector3(0, 1)) < 0.01f);
	}
}
