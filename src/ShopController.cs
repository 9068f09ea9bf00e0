/*
 * Runs the in-app shop: opens and closes the shop UI, sends purchases and restores to Store, and
 * turns paid results into keys or the golden key held by InfoPlayer. Buttons pass an item index
 * that picks a product id from productIds and a key count from productKeys at the same index, so
 * the two arrays must stay aligned. Messages go to ShopPanel, whose sub-panels OpenMenu resets on
 * each opening.
 */
using UnityEngine;
using System.Linq;
using Billing;

public class ShopController : Singleton<ShopController> {
    GameObject shopUI;

    public void OpenMenu() {
        if (shopUI == null) {
            // The prefab is created only on the first opening; later openings reactivate the same
            // instance.
            shopUI = Instantiate(Resources.Load("Prefabs/ShopUI", typeof(GameObject))) as GameObject;
        } else {
            shopUI.SetActive(true);
        }
        // OnShopOpen turns the waiting panel on, and the steps below switch it off again along
        // with the restore and information panels.
        OnShopOpen();
        Singleton<ShopPanel>.Instance.OpenMenu();
        Singleton<ShopPanel>.Instance.waitingRequest.SetActive(false);
        Singleton<ShopPanel>.Instance.restorePanel.SetActive(false);
        Singleton<ShopPanel>.Instance.PurchaseInformationPanel.SetActive(false);
    }

    public void CloseMenu() {
        OnShopClose();
        shopUI.SetActive(false);
    }

    bool m_productRequestFinished = false;

    // The products that the shop's buttons name by number: three key packs, then the golden key.
    string[] productIds = { "keys_1", "keys_5", "keys_15", "golden_key" };
    /// <summary>
    /// Key counts by index of productIds; the golden key's 0 is never added, since OnPurchaseResult
    /// handles that index separately.
    /// </summary>
    int[] productKeys = { 1, 5, 15, 0 };
    const int GOLDEN_KEY_ITEM = 3;

    #region Button_Manager
    public void BuySelectedItem(int whichItem) {
        // whichItem indexes productIds, so 0 to 3; for example 1 buys "keys_5". The outcome
        // arrives later through OnPurchaseResult.
        Store.Purchase(productIds[whichItem], OnPurchaseResult);
    }

    public void RestorePurchases() {
        Store.Restore(OnRestoreResult);
    }
    #endregion

    void OnPurchaseResult(string productId, bool paid) {
        if (!paid) {
            ShowInformationPanel("The purchase did not go through. Nothing was bought.");
            return;
        }
        // Maps the paid id back to its index; for example "keys_15" gives 2, which adds
        // productKeys[2] = 15 keys.
        int whichItem = System.Array.IndexOf(productIds, productId);
        if (whichItem == GOLDEN_KEY_ITEM) {
            Singleton<InfoPlayer>.Instance.SetGoldenKey(true);
            ShowInformationPanel("You own the golden key: every skin can be unlocked.");
        } else {
            AddKeys(productKeys[whichItem]);
            ShowInformationPanel("Thank you! " + productKeys[whichItem] + " keys added.");
        }
    }

    void OnRestoreResult(string[] restoredIds) {
        // Key packs are spent once bought, so only the golden key comes back.
        if (!restoredIds.Contains(productIds[GOLDEN_KEY_ITEM])) {
            ShowInformationPanel("No purchase to restore.");
            return;
        }
        Singleton<InfoPlayer>.Instance.SetGoldenKey(true);
        ShowInformationPanel("Your golden key is restored.");
    }

    #region Informations panel
    private void ShowWaitingPanel(string reason) {
        Singleton<ShopPanel>.Instance.SetWaitingInformationReason(reason);
        Singleton<ShopPanel>.Instance.waitingRequest.SetActive(true);
    }

    private void HideWaitingPanel() {
        Singleton<ShopPanel>.Instance.waitingRequest.SetActive(false);
    }
    private void ShowInformationPanel(string reason) {
        Singleton<ShopPanel>.Instance.SetPurchaseInformationReason(reason);
        Singleton<ShopPanel>.Instance.OpenPanelInformation();
    }
    #endregion

    #region Shop_Controller
    public void RequestBillingProducts() {
        ShowWaitingPanel("Search informations from server ...");
    }

    void OnShopOpen() {
        RequestBillingProducts();
    }

    void OnShopClose() {

    }


    void AddKeys(int numberK) {
        // Reads, adds and writes back the stored count: 3 keys plus a 5-key pack stores 8.
        Singleton<InfoPlayer>.Instance.SetNumberKeys(Singleton<InfoPlayer>.Instance.GetNumberKeys() + numberK);
    }
    #endregion
}
