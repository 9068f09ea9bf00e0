using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Left where a cell is cleared: shows the cell's colour and sprite, shrinks away a little later for
/// each higher order, then hides itself so that the pool can reuse it.
/// </summary>
public class EffectCell : MonoBehaviour
{
	public float delayByOrder = 0.02f;
	public float duration = 0.3f;

	public void Active(Color newColor, Sprite newSprite, int order)
	{
		SpriteRenderer render = GetComponent<SpriteRenderer>();
		render.color = newColor;
		render.sprite = newSprite;
		transform.localScale = Vector3.one;

		StartCoroutine(PlayEffect(order * delayByOrder));
	}

	IEnumerator PlayEffect(float delay)
	{
		yield return new WaitForSeconds(delay);
		transform.DOScale(Vector3.zero, duration);
		yield return new WaitForSeconds(duration);
		gameObject.SetActive(false);
	}
}
