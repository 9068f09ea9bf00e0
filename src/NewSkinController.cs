/*
 * Instantiates the new-skin UI from Resources on first open. Later opens reactivate it and replay
 * the panel's slide-in only when it is hidden. OpenMenuWithName opens it and then fills in the
 * unlock message.
 */
using UnityEngine;

public class NewSkinController : Singleton<NewSkinController> {

	public GameObject newSkinUI;

	public void OpenMenu()
	{
		if(newSkinUI == null)
		{
			newSkinUI = Instantiate(Resources.Load("Prefabs/NewSkinUI", typeof(GameObject))) as GameObject;
		}
		else
		{
		    // If the UI is already showing, nothing happens, so the slide-in is not restarted.
		    if (!newSkinUI.activeSelf)
                {
                    newSkinUI.SetActive(true);
                    newSkinUI.GetComponentInChildren<NewSkinPanel>().OpenMenu();

                }		    
		}
	}

    public void OpenMenuWithName(string skinName)
    {
        OpenMenu();
        // Relies on NewSkinPanel.Instance resolving to the panel inside the UI just opened.
        NewSkinPanel.Instance.SetSkinName(skinName);
    }

	public void CloseMenu()
	{
		newSkinUI.SetActive(false);
	}
}
