using UnityEngine;
using Xunit;

public class MapTests : Play
{
	[Fact] // The map scrolls to the unlocked level, advances the drop effect once per 30 minutes, goes home on Back or Escape, and opens the shop.
	public void Map()
	{
		LevelController.SetUnlockLevel(15);
		Do("click Play");
		Assert.Equal(-2232f, ((RectTransform)GameObject.Find("Content").transform).anchoredPosition.y, 1);
		Assert.NotNull(GameObject.Find("DropEffect1"));
		Assert.Contains("scene HOME", Do("click Back"));
		Do("click Play");
		Assert.NotNull(GameObject.Find("DropEffect1"));
		CUtils.SetActionTime("change_drop_effect", CUtils.GetCurrentTime() - 1801);
		Assert.Contains("scene HOME", Do("key escape"));
		Do("click Play");
		Assert.NotNull(GameObject.Find("DropEffect2"));
		Assert.Contains("dialogs: ShopDialog(Clone)", Do("click Shop"));
	}

	[Fact] // A level button opens its start dialog with stars, goals and a friend's avatar; Start plays that level.
	public void StartDialog()
	{
		LevelController.SetUnlockLevel(4);
		LevelController.SetNumStar(4, 2);
		FaceController.friendLevels = "9";
		FaceController.friendAvatarUrls = "friend.png";
		FaceController.SetFriendScores(0, "0|0|0|500");
		Assert.Contains("Title: LEVEL 4\nPetGoal: Rescue 1 pets\nPointGoal: Get 1000 points", Do("click Play", "click Level4"));
		Assert.NotNull(GameObject.Find("Star2"));
		Assert.Null(GameObject.Find("Star3"));
		Assert.Equal("friend.png", GameObject.Find("Avatar0").GetComponent<Photo>().url);
		Assert.Contains("Level: Level 4\nMoves: 20", Do("click Start"));
	}

	[Fact] // A shop purchase goes to the store, which answers unpaid: nothing credited; free rubies opens the offers.
	public void Shop()
	{
		string shop = Do("click Play", "click Shop", "click Buy1");
		Assert.Contains("ToastText: Purchase failed", shop);
		Assert.Contains("Notice: Any purchase removes ads", shop);
		Assert.Equal(0, CurrencyController.GetBalance());
		Assert.Contains("dialogs: FreeCoinDialog(Clone)", Do("click FreeRubies"));
	}
}
