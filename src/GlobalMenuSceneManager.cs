using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu scene's start: applies the saved theme to the menu and tells whether a game has been
/// played. Play opens the game scene.
/// </summary>
public class GlobalMenuSceneManager : MonoBehaviour
{
	[HideInInspector]
	public bool playerHasStartingParty;

	void Start()
	{
		playerHasStartingParty = Singleton<InfoPlayer>.Instance.GetBestScore() > 0;

		ThemaController.Instance.LoadSavingThema();
		ThemaController.Instance.ChangeGlobalMenuCells();
	}

	public void Play()
	{
		SceneManager.LoadScene("GameScene");
	}
}
