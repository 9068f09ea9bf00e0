/*
 * Drives the game from text: Start registers the scenes, loads the menu and runs frames, and Run
 * turns one command into a press, move, release, click or wait, then runs frames again. Both
 * return Screen's print of the active scene, theme colours, the game scene's boards and state,
 * visible texts, new sounds and reachable buttons. A sound is new only when it differs from heard,
 * which each Screen call updates, so every play is reported once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: starts in the menu scene, runs frames, takes touches and clicks as text
/// commands and prints the screen as text.
/// </summary>
public static class Host
{
	// Frames run after each command, so that moves and panels have finished.
	public const float Settle = 1f;

	/// <summary>
	/// Play count of each audio source at the last print. A source absent here counts as 0, so one
	/// that played twice before its first print is reported and then stored as 2.
	/// </summary>
	static readonly Dictionary<AudioSource, int> heard = new Dictionary<AudioSource, int>();

	public static string Start()
	{
		// Registration comes first, so that loading by name finds the menu's builder.
		Scenes.Register();
		SceneManager.LoadScene(Scenes.Menu);
		Engine.RunFor(Settle);
		return Screen();
	}

	/// <summary>down|move|up X Y (screen pixels), click NAME, wait SECONDS; returns the screen after it.</summary>
	public static string Run(string line)
	{
		// Runs of spaces give no empty words, and a blank line only prints the screen, with no
		// frames run.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return Screen();
		// Invariant culture reads 0.5 the same on every locale; a missing or malformed number
		// throws out of Run.
		Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "down": Input.Press(new Vector3(number(1), number(2), 0)); break;
			case "move": Input.mousePosition = new Vector3(number(1), number(2), 0); break;
			case "up": Input.Release(new Vector3(number(1), number(2), 0)); break;
			// Waits exactly the given seconds, without the extra Settle the other commands get.
			case "wait": Engine.RunFor(number(1)); return Screen();
			case "click":
				// NAME must match a label from Buttons, so the second button called Home is
				// clicked as Home#2.
				Button button = Buttons().Where(b => b.label == words[1]).Select(b => b.button).FirstOrDefault();
				// Both failures return at once and run no frames.
				if (button == null) return "no button " + words[1] + " on screen\n";
				if (!button.interactable) return "button " + words[1] + " is not interactable yet\n";
				button.onClick.Invoke();
				break;
			default: return "commands: down X Y, move X Y, up X Y, click NAME, wait SECONDS\n";
		}
		Engine.RunFor(Settle);
		return Screen();
	}

	/// <summary>Active buttons that a touch can reach, named as the screen lists them (NAME#2 for a second one).</summary>
	public static List<(string label, Button button)> Buttons()
	{
		var list = new List<(string, Button)>();
		foreach (Button b in All<Button>().Where(b => b.image == null || b.image.enabled))
		{
			// Counts earlier buttons of the same name, so a third Home becomes Home#3 in the order
			// the search returns them.
			int same = list.Count(x => x.Item2.name == b.name);
			list.Add((same == 0 ? b.name : b.name + "#" + (same + 1), b));
		}
		return list;
	}

	static IEnumerable<T> All<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	public static string Screen()
	{
		var s = new StringBuilder("== " + SceneManager.GetActiveScene().name + "\n");
		GameObject background = GameObject.FindGameObjectWithTag("ThemaBackground");
		if (background != null)
		{
			Image image = background.GetComponent<Image>();
			s.Append("background " + (image.sprite == null ? "-" : image.sprite.name) + " " + image.color + "\n");
		}
		GameObject[] menuCells = GameObject.FindGameObjectsWithTag("GlobalMenuCells");
		if (menuCells.Length > 0) s.Append("menu cells " + string.Join(" ", menuCells.Select(c => c.GetComponent<Image>().color)) + "\n");
		GameObject manager = GameObject.FindGameObjectWithTag("Manager");
		GridManager grids = manager == null ? null : manager.GetComponent<GridManager>();
		// Only the game scene has a Manager whose GridManager has a main board; the menu prints no
		// boards.
		if (grids != null && grids.mainGrid != null)
		{
			Board(s, "main board", grids.mainGrid, grids.rootMainGrid, grids.mainMap, true);
			Board(s, "current piece", grids.miniGrid, grids.rootMiniGrid, grids.miniMap, false);
			Board(s, "next piece", grids.miniGridNext, grids.rootMiniGridNext, grids.miniMapNext, false);
			Board(s, "item " + grids.actualItem, grids.itemGrid, grids.rootItemGrid, grids.itemMap, false);
			s.Append("state " + manager.GetComponent<GameManager>().gameState + "\n");
		}
		foreach (Text text in All<Text>().Where(t => t.enabled && t.text != ""))
			s.Append(text.name + ": " + text.text + "\n");
		foreach (AudioSource source in All<AudioSource>())
		{
			heard.TryGetValue(source, out int count);
			// Named only when its count changed since the last print, with the clip it last
			// played.
			if (source.playCount != count) s.Append("sound " + source.lastPlayed.name + " (volume " + source.volume + ")\n");
			heard[source] = source.playCount;
		}
		s.Append("buttons: " + string.Join(" ", Buttons().Select(b => "[" + b.label + (b.button.interactable ? "" : " (off)") + (b.button.image != null && b.button.image.sprite != null ? " " + b.button.image.sprite.name : "") + "]")) + "\n");
		return s.ToString();
	}

	/// <summary>Colour digits a row (1 is an empty main cell, * a highlighted one), and where cell (0, 0) lies on screen.</summary>
	static void Board(StringBuilder s, string title, RectGrid<PuzzleCell> grid, GameObject root, IMap<RectPoint> map, bool highlights)
	{
		Vector3 origin = Camera.main.WorldToScreenPoint(root.transform.position);
		// Projects cell (0, 1), scaled like the root, and keeps the x offset, so a step in Y is
		// measured along screen x.
		float cell = (Camera.main.WorldToScreenPoint(root.transform.position + Vector3.Scale(map[new RectPoint(0, 1)], root.transform.lossyScale)) - origin).x;
		s.Append(title + " at (" + Math.Round(origin.x) + ", " + Math.Round(origin.y) + ") px, cell " + Math.Round(cell) + " px\n");
		var lit = new HashSet<RectPoint>();
		// Each highlight's world position becomes a grid point by undoing the root's position and
		// scale before the map lookup.
		if (highlights)
			foreach (HighlightCell h in All<HighlightCell>())
				lit.Add(map[Vector3.Divide(h.transform.position - root.transform.position, root.transform.lossyScale)]);
		int rows = grid.Max(p => p.X) + 1, columns = grid.Max(p => p.Y) + 1;
		for (int x = 0; x < rows; x++)
		{
			s.Append("  ");
			for (int y = 0; y < columns; y++)
			{
				var p = new RectPoint(x, y);
				// A highlight hides the cell's colour digit.
				s.Append(lit.Contains(p) ? "*" : grid[p].TileColor.ToString());
			}
			s.Append("\n");
		}
	}
}
