/*
 * Creates the sound menu from its prefab on the first opening, reactivates that same instance
 * later, and hides it on close.
 */
using UnityEngine;

public class SoundController : Singleton<SoundController> {

    GameObject soundUI;

    public void OpenMenu() {
        if (soundUI == null) {
            soundUI = Instantiate(Resources.Load("Prefabs/SoundUI", typeof(GameObject))) as GameObject;
        } else {
            soundUI.SetActive(true);
        }
    }
    public void CloseMenu() {
        soundUI.SetActive(false);
    }
}
