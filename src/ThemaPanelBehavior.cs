using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// One row of the theme screen: the theme's name, its quote (or, while locked, how to unlock it) and
/// its icon, with a choose button and a preview button.
/// </summary>
public class ThemaPanelBehavior : MonoBehaviour
{
	public ThemaMasterData _thema;
	[HideInInspector]
	public bool isInPreview;

	[SerializeField]
	Text txtName;
	[SerializeField]
	Text txtQuote;
	[SerializeField]
	Image imgIcon;

	ThemaMasterData themaBeforePreview;

	public void SetPanelProperty(ThemaMasterData thema)
	{
		_thema = thema;
		txtName.text = thema.name;
		txtQuote.text = thema.visible ? thema.quote : thema.unlockDescription;
		imgIcon.sprite = Resources.Load<Sprite>("Icons/" + thema.icon);
	}

	/// <summary>
	/// The choose button: an unlocked theme is saved and applied, a locked one asks for a key.
	/// </summary>
	public void ChooseThema()
	{
		if (_thema.visible)
		{
			SaveThisSelectedThema();
			ApplySelectedThema();
		}
		else
		{
			Singleton<ThemaPanel>.Instance.ConfirmPanelUnlockThema(_thema, this);
		}
	}

	public void PreviewThema()
	{
		ActivePreview(true);
		Singleton<ThemaPanel>.Instance.OpenPreview();
	}

	/// <summary>
	/// ChangeThema saves the selected theme, so this must come before ApplySelectedThema.
	/// </summary>
	public void SaveThisSelectedThema()
	{
		ThemaController.Instance.actualSelectedThema = _thema;
	}

	public void ApplySelectedThema()
	{
		ApplyThema(_thema);
	}

	/// <summary>
	/// Shows this row's theme without saving it; false brings back the theme in use before.
	/// </summary>
	public void ActivePreview(bool state)
	{
		if (state)
		{
			themaBeforePreview = ThemaController.Instance.actualThema;
			ApplyThema(_thema);
		}
		else
		{
			ApplyThema(themaBeforePreview);
		}
		isInPreview = state;
	}

	void ApplyThema(ThemaMasterData thema)
	{
		ThemaController.Instance.ChangeThema(thema);

		if (SceneManager.GetActiveScene().name == "GlobalMenuScene")
		{
			ThemaController.Instance.ChangeGlobalMenuCells();
		}
		else
		{
			ThemaController.Instance.ChangeGridsColor();
		}
	}
}
