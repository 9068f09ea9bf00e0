/*
 * Sets the colour and sprite of the SpriteRenderer on its own GameObject whenever Active is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HighlightCell : MonoBehaviour
{
	public void Active(Color newColor, Sprite newSprite)
	{
		SpriteRenderer render = gameObject.GetComponent<SpriteRenderer>();
		render.color = newColor;
		render.sprite = newSprite;
	}
}
