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
        // Deactivates the panel at once, with no slide animation unlike the shop.
        Singleton<SocialController>.Instance.CloseMenu();
    }
    #endregion

    public void ActiveRate() {
        Singleton<SocialController>.Instance.RateMyApp();
    }

    public void ActiveShare() {
    }

    public void ActiveLeaderBoard() {
    }

    public void DeactiveRankButton() {
        // Hides the leaderboard button for good until something reactivates it.
        btnRank.SetActive(false);
    }
}
