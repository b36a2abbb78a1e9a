using System.Linq;
using UnityEngine;
using Xunit;

public class BoosterTests : Play
{
	private static readonly string[] countLabels = { "HammerCount", "RocketBoosterCount", "BombCount", "CutterCount", "ColorBombCount" };

	private string Counts(int n)
	{
		return string.Join("\n", countLabels.Select(c => c + ": " + n));
	}

	/// <summary>Each booster dropped on the board does its work without a move; an invalid drop flies back refunded; counts are saved.</summary>
	[Fact]
	public void BoostersWorkByDragAndDrop()
	{
		StartLevel(25);
		Do("click OK");
		Assert.Contains(Counts(3), screen);
		Do("drag Cutter 0 0");
		Assert.Equal("10", Cell(0, 2) + Cell(0, 1));
		Do("drag Hammer 2 0");
		Assert.Equal("s", Cell(2, 0));
		Assert.Contains("HammerCount: 3", screen);
		// A drag begun while the hammer still flies back from far off the board is refused.
		Do("drag Hammer 4 22", "drag Hammer 3 4");
		Assert.NotEqual(".", Cell(3, 4));
		Assert.Contains("HammerCount: 3", Do("wait 2"));
		Do("drag Hammer 3 4");
		Assert.Equal(".", Cell(3, 4));
		Do("drag RocketBooster 5 3", "wait 1");
		Assert.Equal("0....", Cell(5, 0) + Cell(5, 1) + Cell(5, 2) + Cell(5, 3) + Cell(5, 4));
		Do("drag Bomb 2 3", "wait 1");
		Assert.All(new[] { 1, 2, 3 }, col => Assert.Equal("...", Cell(col, 2) + Cell(col, 3) + Cell(col, 4)));
		Assert.Equal("p", Cell(2, 1));
		Assert.Equal("2", Cell(0, 4));
		Do("drag ColorBomb 0 4", "wait 1");
		Assert.DoesNotContain(" 2 ", string.Join("\n", screen.Split('\n').Take(10).Select(l => l.Substring(1))));
		Assert.Contains("Moves: 30", screen);
		Assert.Contains(Counts(2), screen);
		Program.Launch();
		Assert.Contains(Counts(2), StartLevel(25));
	}

	/// <summary>A second bomb dropped on the cell of the last one clears the 3x3 there again.</summary>
	[Fact]
	public void SecondBombOnSameCell()
	{
		StartLevel(15);
		Do("click OK", "drag Bomb 4 0", "drag Bomb 4 0");
		Assert.Contains("Score: 420", screen);
		Assert.Contains("BombCount: 1", screen);
	}

	/// <summary>Each booster unlocks at its level, with its guide once and only at that exact level.</summary>
	[Fact]
	public void BoostersUnlockWithGuideOnce()
	{
		Assert.Contains("dialogs: none", StartLevel(6));
		Assert.Contains("HammerCount: 3", screen);
		Assert.DoesNotContain(countLabels[Booster.ROCKET], screen);
		for (int i = 0; i < 5; i++)
		{
			Program.Launch();
			StartLevel(5 * i + 5);
			Assert.Contains(BoosterController.GUIDE_MESSAGE[i], screen);
			Assert.Contains("dialogs: GuideDialog(Clone)", screen);
			Assert.All(countLabels.Take(i + 1), c => Assert.Contains(c + ": 3", screen));
			Assert.All(countLabels.Skip(i + 1), c => Assert.DoesNotContain(c, screen));
		}
		Program.Launch();
		Assert.Contains("dialogs: none", StartLevel(5));
	}

	/// <summary>A booster at 0 opens its dialog; the price follows the amount; Buy charges rubies or toasts; + opens the shop.</summary>
	[Fact]
	public void BuyBoosterWithRubies()
	{
		Booster.SetBoosterCount(Booster.ROCKET, 0);
		CurrencyController.CreditBalance(30);
		StartLevel(10);
		Do("click OK");
		Assert.Contains("RocketBoosterCount: +", screen);
		Assert.Contains("Price: 25\nBoosterName: Rocket", Do("click RocketBooster"));
		Assert.Contains("Price: 50", Do("click Up"));
		Assert.Contains("ToastText: Not enough rubies!", Do("click Buy"));
		Assert.Contains("RocketBoosterCount: +", screen);
		Do("click Down", "click Buy");
		Assert.Contains("RocketBoosterCount: 1", screen);
		Assert.Equal(5, CurrencyController.GetBalance());
		Assert.Equal(1, Booster.GetBoosterCount(Booster.ROCKET));
		Assert.Contains("dialogs: ShopDialog(Clone)", Do("click AddRuby"));
		Assert.Contains("dialogs: BoosterDialog(Clone)", Do("click Close"));
	}

	/// <summary>Drags the rocket onto a column with no play between its events.</summary>
	private static void DragAtOnce(Rocket rocket, int col)
	{
		Host.SetPointer(rocket.transform.position, true);
		rocket.OnBeginDrag(null);
		Host.SetPointer(Bravivio.Utils.GetWorldPosition(new Vector2(col, 0)), true);
		rocket.OnDrag(null);
		rocket.OnEndDrag(null);
		Host.SetPointer(Vector3.zero, false);
	}

	/// <summary>From level 3 the score charges the rocket; at 2000 it activates; dropped on a column it clears it, elsewhere it returns.</summary>
	[Fact]
	public void RocketMeterChargesAndFires()
	{
		StartLevel(3);
		Rocket rocket = Rocket.instance;
		Do("tap 5 5", "wait 2");
		Assert.Contains("Score: 660", screen);
		Assert.Equal(0.33f, rocket.progress.transform.localScale.y, 2);
		Assert.False(rocket.isActive);
		// Level 3's boxes score less than 2000 before its pets are home, so the rest of the charge is given.
		rocket.PlusScore(2000 - 660 - 1);
		Do("wait 1");
		Assert.False(rocket.isActive);
		rocket.PlusScore(1);
		Do("wait 1");
		Assert.True(rocket.isActive);
		Assert.True(rocket.GetComponent<Animator>().GetBool("action"));
		Vector3 home = rocket.transform.position;
		string board = screen;
		Do("drag Rocket 4 -3");
		Assert.Equal(home, rocket.transform.position);
		Assert.Equal(board, screen);
		Assert.True(rocket.isActive);
		// A second drag begun while the rocket still fires is refused: it neither moves nor fires it again.
		DragAtOnce(rocket, 1);
		DragAtOnce(rocket, 7);
		Do("wait 1");
		Assert.Equal("...", Cell(1, 2) + Cell(1, 3) + Cell(1, 4));
		Assert.Contains("Score: 2100", screen);
		Assert.Contains("Moves: 24", screen);
		Assert.False(rocket.isActive);
		Program.Launch();
		StartLevel(2);
		Assert.False(Rocket.instance.gameObject.activeSelf);
	}
}
