using System;
using System.Globalization;
using System.IO;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the example does, on a fresh save folder and a seeded Random, and gives
/// touches in screen pixels as a player would.
/// </summary>
public abstract class GameTest
{
	protected string menu;

	protected GameTest()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "puzzle-tests", Guid.NewGuid().ToString());
		UnityEngine.Random.InitState(7);
		Social.SetSignInAnswerForTests(false);
		Billing.Store.SetAnswerPaidForTests(false);
		menu = Host.Start();
	}

	protected static GridManager Grids { get { return GameObject.FindGameObjectWithTag("Manager").GetComponent<GridManager>(); } }
	protected static GameManager Game { get { return GameObject.FindGameObjectWithTag("Manager").GetComponent<GameManager>(); } }

	protected static string At(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>Picks up the board at root and drops it so that its cell (0, 0) lands on target; returns the screen while over it.</summary>
	protected static string Drag(GameObject root, RectPoint target)
	{
		Host.Run("down " + At(root.transform.position));
		string over = At(Grids.rootMainGrid.transform.position + Grids.mainMap[target] - new Vector3(0, .6f, 0));
		string screen = Host.Run("move " + over);
		Host.Run("up " + over);
		return screen;
	}

	protected static void Fill(Func<RectPoint, int> color)
	{
		foreach (RectPoint p in Grids.mainGrid) Grids.InitCell(Grids.mainGrid[p], color(p), true);
	}

	/// <summary>A checkerboard of colours 2 and 3, where no same-colour group forms.</summary>
	protected static int Checker(RectPoint p) { return 2 + (p.X + p.Y) % 2; }

	protected static void SetPiece(int color, params RectPoint[] cells)
	{
		GridManager g = Grids;
		foreach (RectPoint p in g.miniGrid) g.InitCell(g.miniGrid[p], 0, false);
		g.miniGridOccupedCellsList.Clear();
		foreach (RectPoint p in cells)
		{
			g.InitCell(g.miniGrid[p], color, false);
			g.miniGridOccupedCellsList.Add(p);
		}
	}

	protected static int Color(int x, int y) { return Grids.mainGrid[new RectPoint(x, y)].TileColor; }

	protected static string Play() { return Host.Run("click Play"); }
}
