/// <summary>
/// The shapes of the pieces (5x5) and of the items (3x3), as rows seen on screen: 1 marks a cell of
/// the shape.
/// </summary>
public class BlockPatterns
{
	public enum PatternsType { Single, TwoHorizontal, TwoVertical, ThreeHorizontal, ThreeVertical, Square, CornerUpLeft, CornerUpRight, CornerDownLeft, CornerDownRight, FourHorizontal, FourVertical, TShape, BigSquare }

	// Same order as the item sprite sheet Items/itemsBlocks.
	public enum ItemsType { Nothing, HorizontaleLine, VerticaleLine, LittleBomb, BigBomb, SelectedColor, DoubleDiagonale, ConnectedCells }

	public int[][] Patterns(PatternsType type)
	{
		switch (type)
		{
			case PatternsType.TwoHorizontal: return Rows(5, "11");
			case PatternsType.TwoVertical: return Rows(5, "1", "1");
			case PatternsType.ThreeHorizontal: return Rows(5, "111");
			case PatternsType.ThreeVertical: return Rows(5, "1", "1", "1");
			case PatternsType.Square: return Rows(5, "11", "11");
			case PatternsType.CornerUpLeft: return Rows(5, "11", "10");
			case PatternsType.CornerUpRight: return Rows(5, "11", "01");
			case PatternsType.CornerDownLeft: return Rows(5, "10", "11");
			case PatternsType.CornerDownRight: return Rows(5, "01", "11");
			case PatternsType.FourHorizontal: return Rows(5, "1111");
			case PatternsType.FourVertical: return Rows(5, "1", "1", "1", "1");
			case PatternsType.TShape: return Rows(5, "111", "010");
			case PatternsType.BigSquare: return Rows(5, "111", "111", "111");
			default: return Rows(5, "1");
		}
	}

	public int[][] ItemsForms(ItemsType type)
	{
		switch (type)
		{
			case ItemsType.Nothing: return Rows(3);
			case ItemsType.HorizontaleLine: return Rows(3, "111");
			case ItemsType.VerticaleLine: return Rows(3, "1", "1", "1");
			default: return Rows(3, "1");
		}
	}

	/// <summary>
	/// Fills size x size, so that dealing a shape also clears the rest of its board.
	/// </summary>
	static int[][] Rows(int size, params string[] rows)
	{
		int[][] pattern = new int[size][];
		for (int i = 0; i < size; i++)
		{
			pattern[i] = new int[size];
			for (int j = 0; i < rows.Length && j < rows[i].Length; j++)
			{
				pattern[i][j] = rows[i][j] - '0';
			}
		}
		return pattern;
	}
}
