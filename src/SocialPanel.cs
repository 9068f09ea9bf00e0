/*
 * Handles the social menu buttons: click sound, close, rating, sharing the best score through a
 * tweet link, and a leaderboard that needs sign-in first.
 */
using UnityEngine;
using DG.Tweening;

public class SocialPanel : Singleton<SocialPanel> {
    public AudioClip clic;
    public GameObject btnRank;

    public void PlaySoundButton() {
        Singleton<SoundManager>.Instance.PlaySingle(clic);
    }

    #region Close Panel
    public void CloseUIPanelMenu() {
        Singleton<SocialController>.Instance.CloseMenu();
    }
    #endregion

    public void ActiveRate() {
        Singleton<SocialController>.Instance.RateMyApp();
    }

    public void ActiveShare() {
        string message = "My best score is " + InfoPlayer.Instance.GetBestScore() + " points. Can you beat it?";
        // EscapeDataString keeps spaces and '?' from breaking the query; a best score of 1200
        // shares "My best score is 1200 points. Can you beat it?".
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(message));
    }

    /// <summary>
    /// Signs in first; without a signed-in player the rank button is hidden.
    /// </summary>
    public void ActiveLeaderBoard() {
        // The callback runs when sign-in ends, which may be after this method has returned.
        Social.localUser.Authenticate(success => {
            if (success) {
                Singleton<SocialController>.Instance.ShowLeaderBoard();
            } else {
                DeactiveRankButton();
            }
        });
    }

    public void DeactiveRankButton() {
        btnRank.SetActive(false);
    }
}
