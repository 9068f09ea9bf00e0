/*
 * Drives the shop's panels: it slides the shop and its restore and information sub-panels in and
 * out with DOTween, and forwards the buy and restore buttons to ShopController. Closing the shop
 * finishes in ClosePanel, which hides the shop UI and refreshes the key displays of whichever
 * theme and info screens exist.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShopPanel : Singleton<ShopPanel> {
    public AudioClip clic;

    private float animTime = 0.6f;
    public GameObject _thisPanel;
    public GameObject restorePanel;
    public GameObject waitingRequest;
    public Text WaitingInformationReason;
    public GameObject PurchaseInformationPanel;
    public Text PurchaseInformationReason;

    public Text[] keyPriceText;

    public void OpenMenu() {
        _thisPanel.transform.localPosition = new Vector3(0, 0, 0);
        // From() makes x=-350 the start and the reset position the end, so the panel slides in
        // from the left to 0.
        _thisPanel.transform.DOLocalMoveX(-350, animTime).SetEase(Ease.OutCirc).From();
    }

    #region Moves
    public void PlaySoundButton() {
        Singleton<SoundManager>.Instance.PlaySingle(clic);
    }
    #endregion

    #region Close Panel
    public void CloseUIPanelMenu() {
        // ClosePanel runs only after the slide-out tween ends.
        _thisPanel.transform.DOLocalMoveX(350, animTime).SetEase(Ease.InBack).OnComplete(ClosePanel);
    }

    void ClosePanel() {
        Singleton<ShopController>.Instance.CloseMenu();
        // Refreshes the key and golden key displays so that a purchase made in the shop shows once
        // it closes.
        RenewThemaUIInfo();
    }
    public void OpenPanelInformation() {
        PurchaseInformationPanel.SetActive(true);
        PurchaseInformationPanel.transform.localPosition = new Vector3(0, 0, 0);
        PurchaseInformationPanel.transform.DOLocalMoveX(-350, animTime).SetEase(Ease.OutCirc).From();
    }

    public void ClosePanelInformation() {
        PurchaseInformationPanel.transform.DOLocalMoveX(350, animTime).SetEase(Ease.InBack).OnComplete(CloseInformationPanel);
        // Both tweens start together, so dismissing a purchase message also closes the whole shop.
        CloseUIPanelMenu();
    }

    void CloseInformationPanel() {
        PurchaseInformationPanel.SetActive(false);
    }

    public void OpenPanelRestore() {
        restorePanel.SetActive(true);
        restorePanel.transform.localPosition = new Vector3(0, 0, 0);
        restorePanel.transform.DOLocalMoveX(-350, animTime).SetEase(Ease.OutCirc).From();
    }
    public void ClosePanelRestore() {
        restorePanel.transform.DOLocalMoveX(350, animTime).SetEase(Ease.InBack).OnComplete(CloseRestorePanel);
    }

    void CloseRestorePanel() {
        restorePanel.SetActive(false);
    }
    #endregion

    public void RestorePurchase() {
        ClosePanelRestore();
        // The restore panel slides away first; the outcome comes back as a message through
        // ShopController.
        Singleton<ShopController>.Instance.RestorePurchases();
    }

    public void BuyThisItem(int itemNumber) {
        Singleton<ShopController>.Instance.BuySelectedItem(itemNumber);
    }

    public void RenewThemaUIInfo() {
        // Only screens already instantiated are refreshed; a null UI means that screen was never
        // opened.
        if (Singleton<ThemaController>.Instance.themaUI != null) {
            Singleton<ThemaPanel>.Instance.SetKeyInformations();
        }
        if (Singleton<InfoController>.Instance.infoUI != null) {
            Singleton<InfoPanel>.Instance.SetGoldenKeyInformation();
        }
    }
    public void SetWaitingInformationReason(string reason) {
        WaitingInformationReason.text = reason;
    }

    public void SetPurchaseInformationReason(string reason) {
        PurchaseInformationReason.text = reason;
    }

}
