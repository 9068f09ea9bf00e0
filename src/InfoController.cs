/*
 * Instantiates the info UI prefab from Resources on first open and reactivates it on later opens,
 * then starts the panel's slide-in; closing only deactivates it.
 */
using UnityEngine;

public class InfoController : Singleton<InfoController> {

	public GameObject infoUI;

	public void OpenMenu()
	{
		if(infoUI == null)
		{
			infoUI = Instantiate(Resources.Load("Prefabs/InfoUI", typeof(GameObject))) as GameObject;
		}
		else
		{
			infoUI.SetActive(true);
		}

        InfoPanel.Instance.OpenMenu();
	}

	public void CloseMenu()
	{
		infoUI.SetActive(false);
	}
}
