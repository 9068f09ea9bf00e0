/*
 * Loads theme master data from a JSON resource, builds one list panel per theme, applies a chosen
 * theme's background, text and cell colors to the scene, and unlocks themes. Unlocked theme ids
 * are saved in InfoPlayer; each OpenMenu reloads the JSON and sets visible from that saved list.
 * Score-based skins are checked against ThemaUnlockPanel and announced through NewSkinController.
 * The seven cell colors that ChangeThema fills are read back through the public color fields and
 * allCellColors.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using Gamelogic.Grids;

//MasterData
public class ThemaMasterData {
    public int id;
    public string name;
    public string icon;
    /// <summary>
    /// Set true from the saved unlocked ids, or when a theme is unlocked.
    /// </summary>
    public bool visible;
    public string unlockDescription;
    public string quote;
    public string cellsSheet;
    public string background;
    public string backgroundColor;
    public string fontColor;
    /// <summary>
    /// Seven color strings in the order delete, empty, one, two, three, fourth, item; ChangeThema
    /// parses them by index 0 to 6.
    /// </summary>
    public string[] cellsColor = new string[7];
}

public class ThemaController : Singleton<ThemaController> {
    public GameObject themaUI;

    /// <summary>
    /// Rebuilt from JSON by every InitMasterData call, so visible flags set on earlier objects do
    /// not carry over; CheckVisibleThema sets them again.
    /// </summary>
    private List<ThemaMasterData> _themaMasterData = new List<ThemaMasterData>();

    /// <summary>
    /// actualThema is the applied theme; actualSelectedThema is the one whose id SaveActualThema
    /// stores.
    /// </summary>
    public ThemaMasterData actualThema;
    public ThemaMasterData actualSelectedThema;

    [HideInInspector]
    public Color delete;
    [HideInInspector]
    public Color empty;
    [HideInInspector]
    public Color one;
    [HideInInspector]
    public Color two;
    [HideInInspector]
    public Color three;
    [HideInInspector]
    public Color fourth;
    [HideInInspector]
    public Color item;
    [HideInInspector]
    public Color[] allCellColors;

    private JsonReaderWriter jsonReaderWriter;

    void InitMasterData() {
        jsonReaderWriter = new JsonReaderWriter();
        _themaMasterData = jsonReaderWriter.GetJsonFromFileToList<ThemaMasterData>("JSON/Thema/ThemaMasterData").ToList();
    }

    public void OpenMenu() {
        InitMasterData();
        // Runs after the reload so the new objects get visible from the saved ids before the
        // panels use them.
        CheckVisibleThema();
        if (themaUI == null) {
            themaUI = Instantiate(Resources.Load("Prefabs/ThemaUI", typeof(GameObject))) as GameObject;
            // Panels are built only with the first instance; later openings reuse them.
            CreateUIPanels();
        } else {
            themaUI.SetActive(true);
        }
    }

    void CreateUIPanels() {

        int numberPanels = _themaMasterData.Count();
        float height = 0;
        for (int i = 0; i < numberPanels; i++) {
            GameObject newPanel = Instantiate(Resources.Load("Prefabs/PnlThema", typeof(GameObject))) as GameObject;
            newPanel.transform.SetParent(Singleton<ThemaPanel>.Instance.themaContainer.transform, false);
            if (height == 0) {
                // The height comes from the first panel and is used for all of them: for example,
                // 8 panels of 120 units make the container 960 tall.
                height = newPanel.GetComponent<RectTransform>().sizeDelta.y;
            }
            newPanel.GetComponent<ThemaPanelBehavior>().SetPanelProperty(_themaMasterData[i]);
        }

        RectTransform containerTransform = Singleton<ThemaPanel>.Instance.themaContainer.GetComponent<RectTransform>();
        containerTransform.sizeDelta = new Vector2(containerTransform.sizeDelta.x, (height * numberPanels));
        containerTransform.position = new Vector2(0, 0);
    }

    public void CloseMenu() {
        themaUI.SetActive(false);
    }

    #region Change Theme

    public void ChangeThema(ThemaMasterData thema) {
        actualThema = thema;
        // Saves actualSelectedThema, not thema; nothing is saved while it is null.
        SaveActualThema();

        GameObject backgroundObject = GameObject.FindGameObjectWithTag("ThemaBackground");
        Image background = backgroundObject.GetComponent<Image>();

        Color color = Color.black;
        // Takes HTML color strings as ColorUtility parses them, such as "#RRGGBB" or a named
        // color.
        ColorUtility.TryParseHtmlString(thema.backgroundColor, out color);

        background.color = color;
        // The sprite is loaded by name from the Backgrounds resource folder.
        background.sprite = Resources.Load<Sprite>("Backgrounds/" + thema.background);

        // Every object tagged ThemaText at this moment gets the font color; objects created later
        // keep their own color until ChangeThema runs again.
        GameObject[] themaTitles = GameObject.FindGameObjectsWithTag("ThemaText");

        Color colorText = Color.black;
        ColorUtility.TryParseHtmlString(thema.fontColor, out colorText);

        foreach (GameObject stext in themaTitles) {
            stext.GetComponent<Text>().color = colorText;
        }

        Color colorCell = Color.black;
        ColorUtility.TryParseHtmlString(thema.cellsColor[0], out colorCell);
        delete = colorCell;

        ColorUtility.TryParseHtmlString(thema.cellsColor[1], out colorCell);
        empty = colorCell;
        ColorUtility.TryParseHtmlString(thema.cellsColor[2], out colorCell);
        one = colorCell;
        ColorUtility.TryParseHtmlString(thema.cellsColor[3], out colorCell);
        two = colorCell;
        ColorUtility.TryParseHtmlString(thema.cellsColor[4], out colorCell);
        three = colorCell;
        ColorUtility.TryParseHtmlString(thema.cellsColor[5], out colorCell);
        fourth = colorCell;
        ColorUtility.TryParseHtmlString(thema.cellsColor[6], out colorCell);
        item = colorCell;

        // Same order as cellsColor, so allCellColors[i] is the color parsed from cellsColor[i].
        allCellColors = new Color[] { delete, empty, one, two, three, fourth, item };
    }

    void SaveActualThema() {
        if (actualSelectedThema != null) {
            Singleton<InfoPlayer>.Instance.SetSavingThema(actualSelectedThema.id);
        }
    }

    public void LoadSavingThema() {
        InitMasterData();
        // Loads the saved theme id, DEFAULT_THEMA when none is saved.
        actualThema = _themaMasterData.Find(x => x.id == Singleton<InfoPlayer>.Instance.GetSavingThema());
        ChangeThema(actualThema);
    }

    public void ChangeGridsColor() {
        GridManager gridM = GameObject.FindGameObjectWithTag("Manager").GetComponent<GridManager>();
        foreach (RectPoint point in gridM.mainGrid) {
            // Each cell is passed back to InitCell with its current TileColor; only the main grid
            // passes true.
            gridM.InitCell(gridM.mainGrid[point], gridM.mainGrid[point].TileColor, true);
        }
        foreach (RectPoint point in gridM.miniGrid) {
            gridM.InitCell(gridM.miniGrid[point], gridM.miniGrid[point].TileColor, false);
        }
        foreach (RectPoint point in gridM.miniGridNext) {
            gridM.InitCell(gridM.miniGridNext[point], gridM.miniGridNext[point].TileColor, false);
        }
        foreach (RectPoint point in gridM.itemGrid) {
            gridM.InitCell(gridM.itemGrid[point], gridM.itemGrid[point].TileColor, false);
        }
    }

    public void ChangeGlobalMenuCells() {
        GameObject[] globalCells = GameObject.FindGameObjectsWithTag("GlobalMenuCells");
        foreach (GameObject g in globalCells) {
            // Each tagged menu cell applies the current theme itself.
            g.GetComponent<GlobalMenuCell>().ActiveThema();
        }
    }
    #endregion

    #region UNLOCK_SKIN
    private void CheckVisibleThema() {
        //get the thema visible who are saving
        int[] themaActive = Singleton<InfoPlayer>.Instance.GetAvailableThema();
        // Each saved id marks its theme visible; themes not in the list keep visible as loaded
        // from JSON.
        for (int i = 0; i < themaActive.Length; i++) {
            int idThema = themaActive[i];
            _themaMasterData.FirstOrDefault(x => x.id == idThema).visible = true;
        }
    }

    public void UnlockOnThema(ThemaMasterData unlockThema) {
        // Looks the theme up by id, so the list's own object is changed whatever object the caller
        // passes.
        ThemaMasterData theme = _themaMasterData.FirstOrDefault(x => x.id == unlockThema.id);
        theme.visible = true;
        SaveUnlockThema(theme.id);
    }

    void SaveUnlockThema(int themaId) {
        List<int> availableThema = Singleton<InfoPlayer>.Instance.GetAvailableThema().ToList();
        // The id is appended as is; UnlockTheThemaWithConditions checks the saved list before
        // calling here.
        availableThema.Add(themaId);
        Singleton<InfoPlayer>.Instance.SetAvailableThema(availableThema.ToArray());
    }

    public void CheckScoreToUnlockSkin() {
        // Each WinningSkins value, cast to int, is a theme id; all seven are tried, and those
        // already unlocked return at once.
        List<GuridoEnumCode.WinningSkins> score = new List<GuridoEnumCode.WinningSkins>();
        score.Add(GuridoEnumCode.WinningSkins.ThousandPoints);
        score.Add(GuridoEnumCode.WinningSkins.TwoThousands);
        score.Add(GuridoEnumCode.WinningSkins.FiveThousands);
        score.Add(GuridoEnumCode.WinningSkins.TenThousands);
        score.Add(GuridoEnumCode.WinningSkins.TwentyThousands);
        score.Add(GuridoEnumCode.WinningSkins.FiftyThousands);
        score.Add(GuridoEnumCode.WinningSkins.HundredThousands);
        foreach (var item in score) {
            UnlockTheThemaWithConditions(item);
        }
    }

    public void UnlockTheThemaWithConditions(GuridoEnumCode.WinningSkins wSkin) {
        // Ids that are already saved are skipped, so a skin is announced only once.
        if (CheckIfThisThemaIsUnlocked((int)wSkin)) {
            return;
        }
        if (Singleton<ThemaUnlockPanel>.Instance.ConditionIsAvailable(wSkin)) {
            UnlockOnThema(GiveTheConditionMasterData((int)wSkin));
            ThemaMasterData unlockedThema = _themaMasterData.FirstOrDefault(x => x.id == (int)wSkin);

            Singleton<NewSkinController>.Instance.OpenMenuWithName(unlockedThema.name);
            // If the theme list is open, only the panel for this theme gets the updated data.
            if (Singleton<ThemaController>.Instance.themaUI != null) {
                foreach (ThemaPanelBehavior t in Singleton<ThemaPanel>.Instance.themaContainer.GetComponentsInChildren<ThemaPanelBehavior>()) {
                    if (t._thema.id == unlockedThema.id) {
                        t.SetPanelProperty(unlockedThema);
                        break;
                    }

                }
            }
        }

    }

    private ThemaMasterData GiveTheConditionMasterData(int idConcerned) {
        return _themaMasterData.FirstOrDefault(x => x.id == idConcerned);
    }

    private bool CheckIfThisThemaIsUnlocked(int idConcerned) {
        // Scans the saved ids in order; for example, saved {1, 3} and id 3 returns true.
        foreach (var item in Singleton<InfoPlayer>.Instance.GetAvailableThema()) {
            if (item == idConcerned) {
                return true;
            }
        }
        return false;
    }

    #endregion

}
