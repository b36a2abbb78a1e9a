using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : Play
{
	private int CountCells(string code)
	{
		return screen.Split('\n').Skip(1).Take(9).Sum(line => line.Substring(2).Split(' ').Count(c => c == code));
	}

	/// <summary>A tap clears a group, uses a move, scores 10+20+..., the boxes above fall and slide along the ground.</summary>
	[Fact]
	public void TapClearsGroupAndBoxesFallAndSlide()
	{
		StartLevel(1);
		string nextColumn = Cell(2, 0);
		Do("tap 1 0");
		Assert.Contains("Moves: 14", screen);
		Assert.Contains("Score: 150", screen);
		Assert.Equal("p", Cell(1, 0));
		Assert.Equal(".", Cell(1, 1));
		Do("wait 2");
		Assert.Equal(nextColumn, Cell(1, 0));
		Assert.Equal(".", Cell(8, 0));
	}

	/// <summary>A colour bomb clears its colour, a bomb 3x3 with the wood and a caged pet, a tapped rocket its row, firing once; ice landing on a box stays.</summary>
	[Fact]
	public void SpecialTilesClearWhatTheyHit()
	{
		StartLevel(3);
		Do("tap 4 3", "wait 2");
		Assert.Equal(0, CountCells("0"));
		Assert.Contains("Score: 450", screen);
		Do("tap 1 1", "wait 2");
		Assert.Equal("...g4", Cell(0, 2) + Cell(1, 1) + Cell(2, 2) + Cell(3, 2));
		Assert.Equal(1, CountCells("w"));
		Assert.Contains("Pets: 1/2", screen);
		Do("tap 8 0");
		Assert.All(Enumerable.Range(2, 7), col => Assert.Equal(".", Cell(col, 0)));
		Do("wait 3");
		Assert.Contains("Score: 2360", screen);
		Assert.Equal("bi1", Cell(4, 1) + Cell(4, 0));
	}

	/// <summary>A pet reaching row 0 is rescued: +1 pet, +1000 points.</summary>
	[Fact]
	public void PetOnBottomRowIsRescued()
	{
		StartLevel(1);
		Do("tap 7 0", "wait 2");
		Assert.Contains("Pets: 1/2", screen);
		Assert.Contains("Score: 1160", screen);
		Assert.Equal(1, CountCells("p"));
	}

	/// <summary>Falls: boxes above a removal fall, an iced one breaking on the floor; a locked box stays and holds those above it.</summary>
	[Fact]
	public void BoxesFallButLockedBoxHolds()
	{
		StartLevel(2);
		string col5 = Cell(5, 2) + Cell(5, 3) + Cell(5, 4), col6 = Cell(6, 1) + Cell(6, 2) + Cell(6, 3) + Cell(6, 4);
		Do("tap 5 0", "wait 2");
		Assert.Equal("0" + col5 + ".", Cell(5, 0) + Cell(5, 1) + Cell(5, 2) + Cell(5, 3) + Cell(5, 4));
		Assert.Equal(col6, Cell(6, 0) + "0l" + Cell(6, 3) + Cell(6, 4));
		Assert.Equal(".0l", Cell(6, 1) + Cell(6, 2));
	}

	/// <summary>Slides: boxes on stones slide off beside them into a gap, a pet among them; stones stay.</summary>
	[Fact]
	public void BoxesSlideOffStones()
	{
		StartLevel(2);
		string col2 = Cell(2, 2) + Cell(2, 3) + Cell(2, 4), col4 = Cell(4, 1) + Cell(4, 2) + Cell(4, 3) + Cell(4, 4);
		Do("tap 1 0", "wait 2");
		Assert.Contains("Pets: 1/2", screen);
		Assert.Equal(col2, Cell(1, 0) + Cell(1, 1) + Cell(1, 2));
		Assert.Equal(col4, Cell(3, 1) + Cell(3, 2) + Cell(3, 3) + Cell(3, 4));
		Assert.Equal("sss.", Cell(2, 0) + Cell(3, 0) + Cell(4, 0) + Cell(4, 1));
	}

	/// <summary>Scrolling: a 12-row level shows its top rows; only visible boxes are chosen; the view scrolls down as it empties.</summary>
	[Fact]
	public void TallLevelScrollsDown()
	{
		StartLevel(4);
		Do("wait 2");
		Assert.Contains("RowsBelow: 3", screen);
		Assert.Equal("p", Cell(4, 8));
		Do("tap 4 0", "wait 2");
		Assert.Contains("Score: 360", screen);
		Assert.Contains("RowsBelow: 0", screen);
		Assert.Equal(Cell(4, 0) + Cell(4, 0) + Cell(4, 0) + "p", Cell(4, 0) + Cell(4, 1) + Cell(4, 2) + Cell(4, 3));
		Assert.NotEqual(".", Cell(0, 8));
	}

	/// <summary>Ice: an iced box can't be chosen; it breaks when it lands on a stone.</summary>
	[Fact]
	public void IceBreaksOnLanding()
	{
		StartLevel(2);
		Do("tap 7 2");
		Assert.Contains("Moves: 30", screen);
		Do("tap 8 1", "wait 2");
		Assert.Equal("4s", Cell(7, 1) + Cell(7, 0));
	}

	/// <summary>Masks: a masked box can't be chosen; a removal beside opens a mask, a double mask takes two.</summary>
	[Fact]
	public void MasksOpenByRemovalBeside()
	{
		StartLevel(2);
		Do("tap 0 1");
		Assert.Contains("Moves: 30", screen);
		Do("tap 0 4", "wait 2");
		Assert.Equal("1m", Cell(0, 2));
		Assert.Equal("0m", Cell(0, 1));
		Do("tap 1 0", "wait 2");
		Assert.Equal("1", Cell(0, 2));
		Assert.Equal("0", Cell(0, 1));
	}

	/// <summary>Keys: a key opens every locked box in view and goes; the opened boxes then match as normal.</summary>
	[Fact]
	public void KeyOpensLocks()
	{
		StartLevel(2);
		Do("tap 6 4", "wait 2");
		Assert.Contains("Moves: 29", screen);
		Assert.Equal(0, CountCells("k"));
		Assert.Equal(Cell(6, 3), Cell(6, 2));
		Assert.Equal("4", Cell(8, 2));
		Do("tap 6 2", "wait 2");
		Assert.Contains("Moves: 28", screen);
		Assert.Equal(".", Cell(6, 3));
	}

	/// <summary>Cages: a pet falls into an empty cage and stays there; a rocket breaks the cage and the freed pet is rescued.</summary>
	[Fact]
	public void PetFallsIntoCageAndIsFreed()
	{
		StartLevel(3);
		Do("tap 6 1", "wait 2");
		Assert.Equal(0, CountCells("p"));
		Assert.Equal("cg", Cell(6, 0));
		Assert.Equal(Box.BoxType.CageWithPet, ((Box)TileRegion.instance.GetBox(new Vector2(6, 0))).boxType);
		Do("tap 8 0", "wait 3");
		Assert.Contains("Pets: 2/2", screen);
	}

	/// <summary>Gifts: a gift matches boxes of its colour; it leaves a pet that goes to the top of its column.</summary>
	[Fact]
	public void GiftLeavesPetOnTop()
	{
		StartLevel(3);
		Assert.Equal("g" + Cell(3, 3), Cell(3, 2));
		string below = Cell(3, 1), above = Cell(3, 4);
		Do("tap 3 3", "wait 2");
		Assert.Contains("Score: 30", screen);
		Assert.Equal(below + above + "g" + "p" + ".", Cell(3, 1) + Cell(3, 2) + Cell(3, 3) + Cell(3, 4) + Cell(3, 5));
	}
}
