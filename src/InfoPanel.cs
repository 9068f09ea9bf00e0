/*
 * Runs the info panel. On enable it shows the golden-key note when InfoPlayer reports the key, and
 * the shop button otherwise. Opening slides the panel in, then opens the social menu and unlocks
 * the close button; closing locks the button, closes the social menu, slides the panel out and has
 * InfoController deactivate the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using DG.Tweening;

using System.Xml.Serialization;

using UnityEngine.Advertisements;

public class InfoPanel : Singleton<InfoPanel> {

	private float animTime = 0.6f;
	public AudioClip clic;

	public GameObject _thisPanel;
    public GameObject goldenKeyComment;
    public GameObject btnBuyShop;
    public Button btnClose;

    void OnEnable()
    {
        SetGoldenKeyInformation();
    }

    public void OpenMenu()
	{
        // Close stays locked through the slide-in and is unlocked only after it lands.
        btnClose.interactable = false;
        _thisPanel.transform.localPosition = new Vector3(0f, 0f);
        // From() slides the panel from y = -350 up to the centre set above over 0.6 s; the social
        // menu opens only once it arrives.
        _thisPanel.transform.DOLocalMoveY(-350f, animTime).From().SetEase(Ease.OutCirc).OnComplete(delegate () { ActiveSocialButtons(true);} );
    }


    void ActiveSocialButtons(bool state)
    {
        if (state)
        {
            SocialController.Instance.OpenMenu();
            // Close becomes usable 0.1 s after the social menu opens.
            StartCoroutine(waitBeforeActiveCloseButton());
        }
        else
        {
            SocialController.Instance.CloseMenu();
        }
    }


    IEnumerator waitBeforeActiveCloseButton()
    {
        yield return new WaitForSeconds(.1f);
        btnClose.interactable = true;
    }


    public void SetGoldenKeyInformation()
    {
        bool getKeyState = InfoPlayer.Instance.GetGoldenKey();
        goldenKeyComment.SetActive(getKeyState);
        btnBuyShop.SetActive(!getKeyState);
    }


	public void PlaySoundButton()
	{
		SoundManager.Instance.PlaySingle(clic);
	}

	public void CloseUIPanelMenu()
	{
        btnClose.interactable = false;
        // The social menu closes at once, at the start of the 0.6 s slide-down.
        ActiveSocialButtons(false);
        _thisPanel.transform.DOLocalMoveY(-350f, animTime).SetEase(Ease.InBack).OnComplete(ClosePanel);
	}

	void ClosePanel()
	{
		InfoController.Instance.CloseMenu();
	}


    public void OpenShopMenu()
    {
        ShopController.Instance.OpenMenu();
    }
}
