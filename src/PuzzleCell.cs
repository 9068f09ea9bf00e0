using UnityEngine;

/// <summary>
/// One cell of a board: its colour index, its colour on the SpriteRenderer and the icon shown on an
/// item cell.
/// </summary>
public class PuzzleCell : MonoBehaviour
{
	public GameObject itemIcon;

	// Cell size in world units, which the boards' maps space the cells by.
	public Vector2 Dimensions = new Vector2(0.5f, 0.5f);

	[HideInInspector]
	public int TileColor;
	[HideInInspector]
	public bool IsMoving;

	public Color Color
	{
		get { return GetComponent<SpriteRenderer>().color; }
		set { GetComponent<SpriteRenderer>().color = value; }
	}

	public Vector3 Center
	{
		get { return transform.position; }
	}
}
