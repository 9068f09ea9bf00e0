/*
 * Opens and closes the social menu, opens the store rating page, and reports the best score to the
 * Social leaderboard before showing it.
 */
using UnityEngine;
public class SocialController : Singleton<SocialController> {

    private string leaderBoardGuridoID = "guridoScore";
    private string storePageURL = "market://details?id=com.blockpuzzle.game";

    public GameObject socialUI;

    public void OpenMenu() {
        if (socialUI == null) {
            socialUI = Instantiate(Resources.Load("Prefabs/SocialUI", typeof(GameObject))) as GameObject;
        } else {
            socialUI.SetActive(true);
        }
    }

    public void CloseMenu() {
        socialUI.SetActive(false);
    }

    public void RateMyApp() {
        Application.OpenURL(storePageURL);
    }

    /// <summary>
    /// Reports the best score to the leaderboard, then shows the leaderboard.
    /// </summary>
    public void ShowLeaderBoard() {
        Social.ReportScore(Singleton<InfoPlayer>.Instance.GetBestScore(), leaderBoardGuridoID, success => { });
        // The leaderboard opens right after the report is sent, without waiting for its callback,
        // which ignores the result.
        Social.ShowLeaderboardUI();
    }
}
