/*
 * Plays the game scene through GameTest's helpers. Fill paints the main board, SetPiece replaces
 * the current piece, and Drag drops a board so that its cell (0, 0) lands on a target cell, using
 * screen touches as a player would. Colour 1 is the empty cell throughout. The Checker pattern
 * keeps filled cells from forming a same-colour group, so only the cells a test arranges can
 * clear. The tests then read colours, score, item slot and game state straight from the
 * GridManager and GameManager found by the Manager tag.
 */
using System;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : GameTest
{
	static RectPoint P(int x, int y) { return new RectPoint(x, y); }

	[Fact]
	public void GameStartBuildsEmptyBoardAndDealsPieces()
	{
		string screen = Play();

		Assert.Contains("== GameScene", screen);
		Assert.Contains("background Paper #F5F5F0", screen);
		// Every cell starts at colour 1, the empty colour all these tests rely on.
		Assert.All(Grids.mainGrid, p => Assert.Equal(1, Grids.mainGrid[p].TileColor));
		Assert.NotEmpty(Grids.miniGridOccupedCellsList);
		Assert.NotEmpty(Grids.miniGridNextOccupedCellsList);
		Assert.Equal(BlockPatterns.ItemsType.Nothing, Grids.actualItem);
		Assert.Equal(GameManager.GameState.player, Game.gameState);
	}

	[Fact]
	public void DragHighlightsThenPlacesPieceAndMovesNextIn()
	{
		Play();
		// These are snapshots of the current and next pieces, taken before the drag changes them.
		var piece = Grids.miniGridOccupedCellsList.Select(p => (p, Grids.miniGrid[p].TileColor)).ToList();
		var next = Grids.miniGridNextOccupedCellsList.Select(p => (p, Grids.miniGridNext[p].TileColor)).ToList();

		// Drag returns the screen while the piece hovers over (2, 3). Each highlighted cell shows
		// as a '*', so the count of stars must equal the piece's cells.
		string over = Drag(Grids.rootMiniGrid, P(2, 3));

		Assert.Equal(piece.Count, over.Count(c => c == '*'));
		// A piece cell p lands at p + (2, 3); for example, its cell (1, 0) is painted on board
		// cell (3, 3) in its own colour.
		foreach (var (p, color) in piece) Assert.Equal(color, Color(p.X + 2, p.Y + 3));
		// The next piece becomes the current one, cells and colours alike, and a new next piece is
		// dealt.
		Assert.Equal(next, Grids.miniGridOccupedCellsList.Select(p => (p, Grids.miniGrid[p].TileColor)).ToList());
		Assert.NotEmpty(Grids.miniGridNextOccupedCellsList);
		Assert.Equal("0", Game.scoreText.text);
	}

	[Fact]
	public void DropOnTakenCellIsRejectedWithoutHighlightAndBoardUntouched()
	{
		Play();
		// Cell (5, 6) is taken, so the upright two-cell piece dropped at (5, 5) would need both
		// (5, 5) and (5, 6) and cannot go there.
		Grids.InitCell(Grids.mainGrid[P(5, 6)], 4, true);
		SetPiece(2, P(0, 0), P(0, 1));
		Vector3 home = Grids.rootMiniGrid.transform.position;

		string over = Drag(Grids.rootMiniGrid, P(5, 5));

		Assert.DoesNotContain("*", over);
		Assert.Equal(1, Color(5, 5));
		Assert.Equal(4, Color(5, 6));
		// The piece stays whole, the mini board returns to where it started, and the cancel sound
		// is the last effect played.
		Assert.Equal(2, Grids.miniGridOccupedCellsList.Count);
		Assert.True(home == Grids.rootMiniGrid.transform.position);
		Assert.Equal("cancelPutBlockOnGrid", SoundManager.Instance.efxSourceMultiple.lastPlayed.name);
	}

	[Fact]
	public void SameColourGroupClearsScoresAndDealsItem()
	{
		Play();
		// Cells (0, 0) to (0, 3) hold colour 2, so the colour-2 piece at (0, 4) makes a run of
		// five, which clears and leaves the board empty.
		Fill(p => p.X == 0 && p.Y < 4 ? 2 : 1);
		SetPiece(2, P(0, 0));

		Drag(Grids.rootMiniGrid, P(0, 4));

		Assert.All(Grids.mainGrid, p => Assert.Equal(1, Grids.mainGrid[p].TileColor));
		Assert.InRange(Game.actualScore, 50, 70);
		Assert.Equal(Game.actualScore.ToString(), Game.scoreText.text);
		// With the default thresholds, clearing those five cells earns an item.
		Assert.NotEqual(BlockPatterns.ItemsType.Nothing, Grids.actualItem);
	}

	[Fact]
	public void ClearOfExactlyTheThresholdEarnsNoItem()
	{
		Play();
		// With a threshold of 4, the three colour-2 cells plus the piece make a group of exactly
		// 4. It clears and scores but earns no item.
		Game.comboCatchItem = new[] { 4 };
		Fill(p => p.X == 0 && p.Y < 3 ? 2 : 1);
		SetPiece(2, P(0, 0));

		Drag(Grids.rootMiniGrid, P(0, 3));

		Assert.True(Game.actualScore > 0);
		Assert.Equal(BlockPatterns.ItemsType.Nothing, Grids.actualItem);
	}

	[Theory]
	[InlineData(BlockPatterns.ItemsType.HorizontaleLine, 10)]
	[InlineData(BlockPatterns.ItemsType.VerticaleLine, 10)]
	[InlineData(BlockPatterns.ItemsType.LittleBomb, 4)]
	[InlineData(BlockPatterns.ItemsType.BigBomb, 10)]
	[InlineData(BlockPatterns.ItemsType.SelectedColor, 41)]
	[InlineData(BlockPatterns.ItemsType.DoubleDiagonale, 18)]
	[InlineData(BlockPatterns.ItemsType.ConnectedCells, 50)]
	public void ItemClearsItsAreaScoresAndEmptiesSlot(BlockPatterns.ItemsType item, int cleared)
	{
		Play();
		while (Grids.actualItem != item) Grids.CreateItemPatternForDebug();
		// form is read as form[x][y] over a 3 by 3 block whose cell (0, 0) sits at (4, 4). Board
		// cells under entries above 0 are left empty for the drop, as is every cell with y = 5,
		// and cells above y = 5 get colour 4.
		int[][] form = Game._blockPatterns.ItemsForms(item);
		// A checkerboard left of an empty column 5, colour 4 right of it, and room for the item at (4, 4).
		Fill(p => p.Y == 5 || (p.X >= 4 && p.X < 7 && p.Y >= 4 && p.Y < 7 && form[p.X - 4][p.Y - 4] > 0) ? 1 : p.Y > 5 ? 4 : Checker(p));
		// This count is taken before the drop, so it includes the footprint cells the item is
		// about to fill.
		int emptyBefore = Grids.mainGrid.Count(p => Grids.mainGrid[p].TileColor == 1);

		Drag(Grids.rootItemGrid, P(4, 4));

		int placed = form.Sum(row => row.Count(c => c > 0));
		// This adds the rise in empty cells to the item's own cells. For example, if a one-cell
		// form is dropped and it and three filled cells end up empty, the count rises by 3, and 3
		// + 1 = 4.
		Assert.Equal(cleared, Grids.mainGrid.Count(p => Grids.mainGrid[p].TileColor == 1) - emptyBefore + placed);
		Assert.True(Game.actualScore > 0);
		// Using the item empties the item slot.
		Assert.Equal(BlockPatterns.ItemsType.Nothing, Grids.actualItem);
	}

	[Fact]
	public void GameOverShowsScoresUnlocksMilestoneThemeAndGoesHome()
	{
		Play();
		// Every cell but (9, 9) is filled in checker colours 2 and 3. The colour-5 single cell
		// matches none of its neighbours, so filling (9, 9) clears nothing and leaves the board
		// full.
		Fill(p => p.X == 9 && p.Y == 9 ? 1 : Checker(p));
		SetPiece(5, P(0, 0));
		// By the assertions below, these 1500 points become the best score and unlock Ocean, theme
		// 15.
		Game.AddScore(1500);

		string screen = Drag(Grids.rootMiniGrid, P(9, 9));
		// The game-over screen is read after the host's wait 1 command, not straight after the
		// drop.
		screen = Host.Run("wait 1");

		Assert.Equal(GameManager.GameState.gameover, Game.gameState);
		Assert.Contains("txtScore: 1500", screen);
		Assert.Contains("txtBestScore: 1500", screen);
		Assert.Equal(1500, InfoPlayer.Instance.GetBestScore());
		Assert.Contains("You Unlocked The <color=#008000ff>Ocean</color> skin.", screen);
		Assert.Equal(new[] { 15 }, InfoPlayer.Instance.GetAvailableThema());
		Assert.Contains("== GlobalMenuScene", Host.Run("click Home"));
	}

	[Fact]
	public void GameOverOnlyWhenNoFreePlaceTakesThePiece()
	{
		Play();
		SetPiece(2, P(0, 0), P(1, 0), P(1, 1));
		// The L piece fits with its cell (0, 0) on (3, 7), covering exactly the free cells (3, 7),
		// (4, 7) and (4, 8).
		Fill(p => (p.X == 3 && p.Y == 7) || (p.X == 4 && (p.Y == 7 || p.Y == 8)) ? 1 : Checker(p));
		Assert.False(Game._gridController.CheckGameOver());

		// Filling (4, 8) leaves two free cells, too few for the three-cell piece, so CheckGameOver
		// now reports true without any drop.
		Grids.InitCell(Grids.mainGrid[P(4, 8)], 3, true);
		Assert.True(Game._gridController.CheckGameOver());
	}
}
