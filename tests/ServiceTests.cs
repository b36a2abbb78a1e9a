using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : Play
{
	[Fact] // Unpaid purchase credits nothing, a paid one credits and hides the notice; a video pays after OK and plays again once its cooldown has been played through; invite signed out toasts.
	public void Services()
	{
		Do("click Play", "click Shop", "click Buy2");
		Assert.Equal(0, CurrencyController.GetBalance());
		StoreStandIn.CompletePurchase("rubies_300");
		Assert.Equal(300, CurrencyController.GetBalance());
		Assert.DoesNotContain("Notice:", Do("click Close", "wait 1", "click Shop"));
		Assert.Contains("ToastText: Please connect to Facebook first", Do("click FreeRubies", "click Invite"));
		Do("click Video");
		Assert.Equal(300, CurrencyController.GetBalance());
		Do("click OK");
		Assert.Equal(300 + ConfigController.Config.rewardedVideoAmount, CurrencyController.GetBalance());
		string again = Do("click Video");
		Assert.Contains("VideoClock: 00:09:5", again);
		Assert.Contains("dialogs: FreeCoinDialog(Clone)\n", again + "\n");
		Assert.Contains("dialogs: FreeCoinDialog(Clone), OkDialog(Clone)", Do("wait 600", "click Video"));
	}

	[Fact] // The player's own picture on Home loads from its saved file and is kept; a friend's local picture loads, a remote address leaves the photo as it was.
	public void ProfilePictures()
	{
		string file = Path.GetTempFileName();
		File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
		FaceController.friendLevels = "9|9";
		FaceController.friendAvatarUrls = file + "|https://graph.facebook.com/1/picture";
		FaceController.SetFriendScores(0, "20");
		FaceController.SetFriendScores(1, "10");
		FaceController.myAvatarUrl = file;
		Program.Launch();
		Assert.NotNull(CGameState.userAvatar);
		Assert.Same(CGameState.userAvatar, GameObject.Find("MyPhoto").GetComponent<Image>().sprite);
		Do("click Play", "click Level1");
		Assert.Equal(100, GameObject.Find("Avatar0").GetComponent<Image>().sprite.texture.width);
		Assert.Null(GameObject.Find("Avatar1").GetComponent<Image>().sprite);
		File.Delete(file);
	}
}
