/*
 * Runs the new-skin notice. It slides in from x = -350 and slides out to x = 350, after which
 * NewSkinController deactivates it. SetSkinName writes a rich-text message with the skin name in
 * green.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NewSkinPanel : Singleton<NewSkinPanel> {

    private float animTime = 0.6f;
    public AudioClip clic;

    public Text skinName;


    public GameObject _thisPanel;

    public void PlaySoundButton()
    {
        SoundManager.Instance.PlaySingle(clic);
    }

    public void SetSkinName(string sName)
    {
        // The colour tag is Unity UI rich text, so only the name is drawn green.
        string correctMsg = "You Unlocked The <color=#008000ff>" + sName + "</color> skin.";
        skinName.text = correctMsg;
    }

    public void OpenMenu()
    {
        _thisPanel.transform.localPosition = new Vector3(0f,0f);
        _thisPanel.transform.DOLocalMoveX(-350f, animTime).From().SetEase(Ease.OutCirc) ;
    }

    public void CloseUIPanelMenu()
    {
        _thisPanel.transform.DOLocalMoveX(350f, animTime).SetEase(Ease.InBack).OnComplete(ClosePanel);
    }

    void ClosePanel()
    {
        NewSkinController.Instance.CloseMenu();
    }

    /// <summary>
    /// Opens the theme menu and slides this notice out at the same time.
    /// </summary>
    public void OpenSkinMenu()
    {
        ThemaController.Instance.OpenMenu();
        CloseUIPanelMenu();
    }

}
