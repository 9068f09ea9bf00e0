/*
 * Instantiates the options UI from Resources on first open and reactivates it later, then starts
 * OptionsPanel's slide-in; closing only deactivates it.
 */
using UnityEngine;

public class OptionsController : Singleton<OptionsController> {

	GameObject optionsUI;
	
	public void OpenMenu()
	{
		if(optionsUI == null)
		{
			optionsUI = Instantiate(Resources.Load("Prefabs/OptionsUI", typeof(GameObject))) as GameObject;
		}
		else
		{
			optionsUI.SetActive(true);
		}

		OptionsPanel.Instance.OpenMenu();
	}

	public void CloseMenu()
	{
		optionsUI.SetActive(false);
	}
}
