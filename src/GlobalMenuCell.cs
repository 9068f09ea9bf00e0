using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the menu's decoration, painted with a colour of the current theme.
/// </summary>
public class GlobalMenuCell : MonoBehaviour
{
	// Index into ThemaController.allCellColors.
	public int colorIndex = 2;

	public void ActiveThema()
	{
		GetComponent<Image>().color = ThemaController.Instance.allCellColors[colorIndex];
	}
}
