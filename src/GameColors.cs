using UnityEngine;

/// <summary>
/// Gives a cell the current theme's sprite for its colour index, from the theme's cellsSheet: the
/// main board sheet, or its Mini sheet on the small boards.
/// </summary>
public class GameColors
{
	public void ChangeSprite(GameObject cell, int colorIndex, bool onMainGrid)
	{
		string sheet = "CellsSheets/" + ThemaController.Instance.actualThema.cellsSheet + (onMainGrid ? "" : "Mini");
		Sprite[] sprites = Resources.LoadAll<Sprite>(sheet);
		cell.GetComponent<SpriteRenderer>().sprite = sprites[colorIndex];
	}
}
