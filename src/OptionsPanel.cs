/*
 * Runs the options panel. On each enable it locks the close button, hides the reset confirmation
 * and, in GlobalMenuScene, allows reset only when the scene manager reports a started party.
 * Opening slides the panel down from y = 350 and unlocks close when it lands. ExecuteReset clears
 * player state, fades a full-screen image to opaque and then loads another scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class OptionsPanel : Singleton<OptionsPanel> {

	private float animTime = 0.6f;

	public AudioClip clic;

	public GameObject _thisPanel;
    public Button btnClosePanel;

    [SerializeField]
    Button btnReset;
    [SerializeField]
    GameObject panelConfirmationReset;

    void OnEnable()
    {
        ActiveCloseButton(false);
        ActiveConfirmationReset(false);

        if (SceneManager.GetActiveScene().name == "GlobalMenuScene")
        {
            // Needs a GameObject named Manager with a GlobalMenuSceneManager in that scene;
            // without it Find returns null and this line throws.
            btnReset.interactable = GameObject.Find("Manager").GetComponent<GlobalMenuSceneManager>().playerHasStartingParty;
        }
    }

    public void OpenMenu()
	{
        _thisPanel.transform.localPosition = new Vector3(0f, 0f);
        // From() slides the panel from y = 350 to the centre set above over 0.6 s before close is
        // unlocked.
        _thisPanel.transform.DOLocalMoveY(350f, animTime).From().SetEase(Ease.OutCirc).OnComplete(delegate () { ActiveCloseButton(true); });
    }

    void ActiveCloseButton(bool state)
    {
        btnClosePanel.interactable = state;
    }

	public void PlaySoundButton()
	{
		SoundManager.Instance.PlaySingle(clic);
	}

	public void OpenSoundPanel()
	{
		SoundController.Instance.OpenMenu();
	}

	public void CloseUIPanelMenu()
	{
        ActiveCloseButton(false);
        _thisPanel.transform.DOLocalMoveY(350f, animTime).SetEase(Ease.InBack).OnComplete(ClosePanel);

	}

	void ClosePanel()
	{
		OptionsController.Instance.CloseMenu();
	}

    public void ExecuteReset()
    {
        InfoPlayer.Instance.ResetActualState();
        // A GameObject tagged FadeSprite with an Image must exist in the scene.
        Image fade = GameObject.FindGameObjectWithTag("FadeSprite").GetComponent<Image>();
        fade.enabled = true;
        // The fade to full alpha takes 0.5 s, and the scene loads only when it completes.
        fade.DOFade(1, .5f).OnComplete(delegate () {
            LoadMenuScene(); });
    }

    void LoadMenuScene()
    {
        // Loads the scene at build index 2.
        Application.LoadLevel(2);
    }

    public void ActiveConfirmationReset(bool state)
    {
        panelConfirmationReset.SetActive(state);
    }
}
