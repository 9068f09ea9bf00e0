/*
 * Runs the theme selection screen: on enable it slides the theme camera in, hides the social and
 * info menus while remembering their state, and shows the player's keys. Picking a locked theme
 * opens either a need-key panel or a confirm panel; confirming spends a key unless the golden key
 * is owned, saves the unlock and applies the theme. Closing slides out, restores the hidden menus
 * and resets the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class ThemaPanel : Singleton<ThemaPanel> {
	
	public GameObject themaContainer; 
	public GameObject cameraThemaUI;

	[SerializeField]
	private GameObject BtnClosePreview;

	[SerializeField]
	private AudioClip clic;
	[SerializeField]
	private GameObject pnlNeedKey;
	[SerializeField]
	private GameObject pnlConfirmUnlock;
	[SerializeField]
	private Text txtUnlockInfo;

	[SerializeField]
	private Text keyInformation;
	[SerializeField]
	private GameObject goldenKeyInformation;
	[SerializeField]
	private GameObject BtnBuyKey;

	private ThemaMasterData selectThemaToUnlock;
	private ThemaPanelBehavior panelConcernToUnlock;
	/// <summary>
	/// Whether the social and info UIs were active when this screen opened; they are updated only
	/// while that UI exists, and ClosePanelAfterAnim reactivates only those that were.
	/// </summary>
	private bool oldStateSocial;
	private bool oldStateInfo;
	private float animMoveMenu = 0.6f;

	void OnEnable(){
		// Buttons stay disabled until the slide-in tween ends, when MoveMenuFrom enables them
		// again.
		ActiveButton (false);
		MoveMenuFrom (350);//menu
		BtnClosePreviewState (false);
		if (Singleton<SocialController>.Instance.socialUI != null) {
			oldStateSocial = Singleton<SocialController>.Instance.socialUI.activeSelf;
			Singleton<SocialController>.Instance.socialUI.SetActive (false);
		}
		if (Singleton<InfoController>.Instance.infoUI != null) {
			oldStateInfo = Singleton<InfoController>.Instance.infoUI.activeSelf;
			Singleton<InfoController>.Instance.infoUI.SetActive (false);						
		}
		PanelNeedKeyOpening (false);
		PanelConfirmUnlockSkin (false);
		GoldenKeyInformation (false);
		SetKeyInformations ();
	}

	void BtnClosePreviewState(bool state){
		foreach(var a in BtnClosePreview.GetComponentsInChildren<Image>()){
			a.enabled = state;
		}
	}

	#region Menus_MAnagement

	public void CloseUIPanelMenu(){
		MoveMenuAndClose (-350);//menu
	}
		
	void ClosePanelAfterAnim(){
		
		if (Singleton<SocialController>.Instance.socialUI != null && oldStateSocial == true) {
			Singleton<SocialController>.Instance.socialUI.SetActive (true);
		}
		if (Singleton<InfoController>.Instance.infoUI != null && oldStateInfo == true) {
			Singleton<InfoController>.Instance.infoUI.SetActive (true);						
		}
		//reset camera pos
		cameraThemaUI.transform.localPosition = new Vector3 (0, 0, -10);
		// Must follow the camera reset: the next OnEnable slides from x=350 to whatever position
		// the camera then has.
		Singleton<ThemaController>.Instance.CloseMenu ();
	}

	public void PlaySoundButton(){
		Singleton<SoundManager>.Instance.PlaySingle(clic);
	}

	//move function
	public void MoveMenu(float posX){
		// Camera x is 0 for the list and 350 for preview.
		cameraThemaUI.transform.DOLocalMoveX (posX,animMoveMenu).SetEase (Ease.OutCirc);
	}

	public void OpenPreview(){
		MoveMenu(350);
		StartCoroutine(activeBtnClosPreview ());	
	}

	IEnumerator activeBtnClosPreview(){
		// Waits for the camera move's own duration so the close button appears only once the
		// preview is in place; the button then slides in from x=130.
		yield return new WaitForSeconds (animMoveMenu);		

		BtnClosePreviewState (true);
		BtnClosePreview.transform.DOLocalMoveX (130,0.2f).From ();
	}

	public void ClosePreview(){
		BtnClosePreviewState (false);
		MoveMenu (0);
		//find the panel concern
		GameObject[] thPanels = GameObject.FindGameObjectsWithTag ("ThemaPanel");
		foreach(var p in thPanels){
			// Only the first panel found in preview is switched off.
			if (p.GetComponent<ThemaPanelBehavior> ().isInPreview) {
				p.GetComponent<ThemaPanelBehavior> ().ActivePreview (false);
				break;
			}
		}
	}
		

	void MoveMenuAndClose(float posX){
		ActiveButton (false);
		// Buttons stay disabled for the whole slide-out; ClosePanelAfterAnim runs when it ends.
		cameraThemaUI.transform.DOLocalMoveX (posX, animMoveMenu).SetEase (Ease.InBack).OnComplete (ClosePanelAfterAnim);
	}

	void MoveMenuFrom(float posX){
		cameraThemaUI.transform.DOLocalMoveX (posX, animMoveMenu).SetEase (Ease.OutCirc).From().OnComplete(()=>{ActiveButton (true);});
	}

	void ActiveButton(bool state){
		foreach(var btn in gameObject.GetComponentsInChildren<Button>()){
			btn.interactable = state;
		}
	}


	#endregion

	public void ConfirmPanelUnlockThema(ThemaMasterData themaSelected,ThemaPanelBehavior panelThemaSelected){
		selectThemaToUnlock = themaSelected;
		panelConcernToUnlock = panelThemaSelected;
		// Stores the theme and panel for UnlockThema; with 0 keys or fewer and no golden key, the
		// need-key panel opens instead of the confirm panel.
		if(Singleton<InfoPlayer>.Instance.GetNumberKeys() <= 0  && !Singleton<InfoPlayer>.Instance.GetGoldenKey()){
			PanelNeedKeyOpening (true);
		}else{
			PanelConfirmUnlockSkin (true);
		}
	}

	#region PanelUnlock

	public void PanelConfirmUnlockSkin(bool state){
		pnlConfirmUnlock.SetActive(state);
		if (state) {
			int numbK = Singleton<InfoPlayer>.Instance.GetNumberKeys();
			string numberKeyString = " keys";
			// 0 or 1 reads singular, as in "1 key", while 2 reads "2 keys".
			if (numbK <= 1) {
				numberKeyString = " key";
			}
			string txtToShow = "Are you sure to unlock this skin? You have <color=#008000ff>" + numbK + numberKeyString + "</color>.";
			if (Singleton<InfoPlayer>.Instance.GetGoldenKey()) {
				txtToShow = "You have <color=#e2c626ff>The golden key</color>! Unlock this beautiful skin.";
			}
			txtUnlockInfo.text = txtToShow;
		}
			
	}

	public void UnlockThema(){
		int numbK = Singleton<InfoPlayer>.Instance.GetNumberKeys();

		// Golden key owners unlock for free; otherwise one key is spent, so 3 becomes 2.
		if (!Singleton<InfoPlayer>.Instance.GetGoldenKey()) {
			Singleton<InfoPlayer>.Instance.SetNumberKeys (numbK - 1);
		}

		// Depends on ConfirmPanelUnlockThema having set both fields. The controller saves the id
		// and marks its own copy visible; the selected object is also marked before its panel is
		// refreshed, saved as selected and applied.
		Singleton<ThemaController>.Instance.UnlockOnThema (selectThemaToUnlock);
		selectThemaToUnlock.visible = true;
		panelConcernToUnlock.SetPanelProperty (selectThemaToUnlock);
		panelConcernToUnlock.SaveThisSelectedThema ();
		panelConcernToUnlock.ApplySelectedThema ();
		PanelConfirmUnlockSkin (false);
	}

	public void PanelNeedKeyOpening(bool state){
		pnlNeedKey.SetActive(state);
	}

	public void OpenShopPanel(){
		Singleton<ShopController>.Instance.OpenMenu ();
	}
	#endregion

	#region Thema_management
	private void GoldenKeyInformation(bool state){
		goldenKeyInformation.SetActive (state);
		// The buy-key button shows only when the golden key is not owned.
		BtnBuyKey.SetActive (!state);
	}

	public void SetKeyInformations(){
		int numbK = Singleton<InfoPlayer>.Instance.GetNumberKeys();
		string numberKeyString = " keys";
		if (numbK <= 1) {
			numberKeyString = " key";
		}
		string textCodeColor = "008000ff";
		if (numbK == 0) {
			// Red for 0 keys and green otherwise; with the golden key the text is emptied and the
			// golden key badge shows instead.
			textCodeColor = "ff0000ff";
		}
		string txtToShow = "You have<color=#" + textCodeColor+"> "+numbK + numberKeyString + "</color>";
		bool isGolden = Singleton<InfoPlayer>.Instance.GetGoldenKey();
		if (isGolden) {
			txtToShow = "";
		}
		keyInformation.text = txtToShow;
		GoldenKeyInformation(isGolden);
	}
	#endregion
}
