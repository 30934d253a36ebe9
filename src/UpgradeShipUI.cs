/*
 * Runs a five-ship upgrade screen. Choosing a ship, by the top buttons or the next and back
 * arrows, sets ShipId, highlights that ship and calls ShowInfo. ShowInfo draws either a buy panel
 * or the level and power upgrade state from the per-ship ShipUpgradeDataList. Upgrade handlers
 * spend TotalCoin and advance that ship's step counter, then refresh the view, store the list in
 * PlayerPrefs as JSON and log an analytics event. Ships 3 and 4 (zero-based) that the player
 * doesn't own can be bought with coins or through IAPManager. Start loads the data that every
 * handler indexes by ShipId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UpgradeShipUI : SimplePopup {
    [SerializeField]
    Sprite ShipSpriteOn, ShipSpriteOff;

    [SerializeField]
    Image[] listButtonShip;

    [SerializeField]
    Sprite[] listSpriteShip;

    [SerializeField]
    SpriteRenderer ShipSkin;

    [SerializeField]
    GameObject nextBtn, preBtn, tryNow;

    [SerializeField]
    Text levelTxt, powerTxt, buyGoldTxt, buyIAPTxt;

    [SerializeField]
    GameObject levelImg, powerImg;

    [SerializeField]
    GameObject btnLevel, btnPower;

    [SerializeField]
    GameObject[] lsUpgradeLevel, lsUpgradePower, lsLightShip;

    [SerializeField]
    RectTransform contentPopup;

    [SerializeField]
    LoadingScene loadScene;

    [SerializeField]
    GiftReceivePopup popup;

    [SerializeField]
    ShopUI shopUI;

    [SerializeField]
    GameObject shipObj;

    [SerializeField]
    GameObject BtnBuyList, upgradePanel, coverImg;

    /// <summary>
    /// Selected ship index, kept within 0..4 by the navigation handlers. It indexes Player.ShipID,
    /// data.shipUpgrades and the Global ship arrays.
    /// </summary>
    private int ShipId;
    private int[] levelArr;
    private int[] powerArr;
    string path = string.Empty;
    private string filePath;
    public TextAsset meta;
    /// <summary>
    /// Per-ship progress list, loaded in Start through LocalJSON under the key name "UpgradeShip",
    /// which SaveJson also writes to.
    /// </summary>
    public ShipUpgradeDataList data;
    private string savePath;
    /// <summary>
    /// Holds the last id passed to OnButtonShipOnTop.
    /// </summary>
    private int idTemp;

    private void Awake() {

    }
    protected override void Start() {
        base.Start();
        Global.Instance.Type = GameType.Campaign;
        // Stretches the content to HomeBottomBar's widthSize and keeps its current height.
        contentPopup.sizeDelta = new Vector2(HomeBottomBar.Instance.widthSize, contentPopup.sizeDelta.y);
        data = DataController.Instance.LocalJSON<ShipUpgradeDataList>(data, "UpgradeShip");
        // ShipId is reset to 0 here, so of the two arrow checks only the back-arrow hide applies
        // on open.
        ShipId = 0;
        if (ShipId == 0) {
            preBtn.SetActive(false);
        }
        if (ShipId == 4) {
            nextBtn.SetActive(false);
        }
        // Try Now is offered only for ships whose ShipID entry isn't 1.
        if (DataController.Instance.Player.ShipID[ShipId] == 1) {
            tryNow.SetActive(false);
        }
        else {
            tryNow.SetActive(true);
        }
        // Selecting ship 0 highlights it and fills the panel through ShowInfo.
        OnButtonShip(0);

    }
    /// <summary>
    /// Try Now visibility is taken from ShipId, not id, so the callers set ShipId to the same value
    /// before calling this, as every handler here does.
    /// </summary>
    public void OnButtonShip(int id) {
        if (DataController.Instance.Player.ShipID[ShipId] == 1) {
            tryNow.SetActive(false);
        }
        else {
            tryNow.SetActive(true);
        }
        // The chosen index gets the "on" sprite, its skin sprite and its light, and every other
        // button gets the "off" sprite with its light hidden.
        for (int i = 0; i < listButtonShip.Length; i++) {
            if (id == i) {
                listButtonShip[i].sprite = ShipSpriteOn;
                ShipSkin.sprite = listSpriteShip[i];
                lsLightShip[i].SetActive(true);
            }
            else {
                lsLightShip[i].SetActive(false);
                listButtonShip[i].sprite = ShipSpriteOff;
            }
            // Scale depends only on id: ships 0 and 2 are drawn at 120, the rest at 80, and the
            // value is set again on each pass of the loop.
            if (id == 0 || id == 2) {
                ShipSkin.transform.localScale = new Vector3(120, 120, 0);
            }
            else {
                ShipSkin.transform.localScale = new Vector3(80, 80, 0);
            }
        }
        // ShowInfo reads ShipId, not id.
        ShowInfo();
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    /// <summary>
    /// Both branches store id in idTemp and ShipId alike. After that, the arrows are updated so
    /// next hides at ship 4 and back hides at ship 0.
    /// </summary>
    public void OnButtonShipOnTop(int id) {
        if (idTemp < id) {
            idTemp = id;
            ShipId = id;
        }
        else {
            idTemp = id;
            ShipId = id;
        }

        if (ShipId == 4) {
            nextBtn.SetActive(false);
        }
        else {
            nextBtn.SetActive(true);
        }
        if (ShipId == 0) {
            preBtn.SetActive(false);
        }
        else {
            preBtn.SetActive(true);
        }
        OnButtonShip(id);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }
    /// <summary>
    /// Steps forward, capped at 4. For example, from ship 3 it moves to 4 and hides the next arrow.
    /// The back arrow is shown because a previous ship now exists.
    /// </summary>
    public void OnButtonNext() {
        if (ShipId < 4) {
            ShipId += 1;
        }
        if (ShipId == 4) {
            nextBtn.SetActive(false);
        }
        preBtn.SetActive(true);
        OnButtonShip(ShipId);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }
    /// <summary>
    /// Steps back, floored at 0. From ship 1 it moves to 0 and hides the back arrow, and the next
    /// arrow is shown again.
    /// </summary>
    public void OnButtonback() {
        if (ShipId > 0) {
            ShipId -= 1;
        }
        if (ShipId == 0) {
            preBtn.SetActive(false);
        }
        nextBtn.SetActive(true);
        OnButtonShip(ShipId);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }
    /// <summary>
    /// Draws the selected ship's buy or upgrade state and publishes its level and power counts to
    /// Global.Instance. The costs and unlock levels are read at the index given by the ship's
    /// current levelCompleted or powerCompleted step.
    /// </summary>
    void ShowInfo() {
        // Only ships 3 and 4 that aren't owned swap the upgrade panel for the buy buttons.
        if (ShipId > 2 && DataController.Instance.Player.ShipID[ShipId] == 0) {
            BtnBuyList.SetActive(true);
            upgradePanel.SetActive(false);
            // listPrice lookups by ship. Ship 3 shows 20000 coins (index 0), an IAP label of 0.99
            // (index 2) and a required level of 4 (index 4). Ship 4 uses indexes 1, 3 and 5,
            // giving 45000, 1.99 and 12.
            buyGoldTxt.text = "Buy : " + listPrice[ShipId - 3];
            buyIAPTxt.text = "Buy : " + listPrice[ShipId - 1];
            // The cover stays up, showing the required level, until CurrentLevel reaches it.
            if (DataController.Instance.Data.CurrentLevel >= listPrice[ShipId + 1]) {
                coverImg.SetActive(false);
            }
            else {
                coverImg.SetActive(true);
                coverImg.GetComponentInChildren<Text>().text = "Reqest level " + listPrice[ShipId + 1];
            }
        }
        else {
            BtnBuyList.SetActive(false);
            upgradePanel.SetActive(true);
        }
        // A levelUnlock value of 0 at the current step hides the level upgrade button.
        if (data.shipUpgrades[ShipId].levelUnlock[data.shipUpgrades[ShipId].levelCompleted] == 0 || data.shipUpgrades[ShipId].levelCompleted > data.shipUpgrades[ShipId].levelUnlock.Length) {
            btnLevel.SetActive(false);
        }
        else {
            btnLevel.SetActive(true);
        }

        // If the unlock level is met, the button shows the gold cost at font size 50 with its
        // icon. Otherwise it shows the required level at size 40 without the icon.
        if (DataController.Instance.Data.CurrentLevel >= data.shipUpgrades[ShipId].levelUnlock[data.shipUpgrades[ShipId].levelCompleted]) {
            levelTxt.text = "   " + data.shipUpgrades[ShipId].goldLevel[data.shipUpgrades[ShipId].levelCompleted];
            levelTxt.fontSize = 50;
            levelImg.SetActive(true);
        }
        else {
            levelTxt.text = "  Request lv " + data.shipUpgrades[ShipId].levelUnlock[data.shipUpgrades[ShipId].levelCompleted];
            levelTxt.fontSize = 40;
            levelImg.SetActive(false);
        }

        // The power button is hidden only when the step's levelPower is 0 and powerCompleted is
        // above 3.
        if (data.shipUpgrades[ShipId].levelPower[data.shipUpgrades[ShipId].powerCompleted] == 0 && data.shipUpgrades[ShipId].powerCompleted > 3) {
            btnPower.SetActive(false);
        }
        else {
            btnPower.SetActive(true);
        }
        if (DataController.Instance.Data.CurrentLevel >= data.shipUpgrades[ShipId].levelPower[data.shipUpgrades[ShipId].powerCompleted]) {
            powerTxt.text = "   " + data.shipUpgrades[ShipId].goldPower[data.shipUpgrades[ShipId].powerCompleted];
            powerTxt.fontSize = 50;
            powerImg.SetActive(true);
        }
        else {
            powerTxt.text = "  Request lv " + data.shipUpgrades[ShipId].levelPower[data.shipUpgrades[ShipId].powerCompleted];
            powerTxt.fontSize = 40;
            powerImg.SetActive(false);
        }


        // The counts are the completed steps plus 10. For example, levelCompleted 2 gives
        // LevelShip 12, so indicators 0 through 11 in lsUpgradeLevel are switched on.
        Global.Instance.PowerShip[ShipId] = data.shipUpgrades[ShipId].powerCompleted + 10;
        Global.Instance.LevelShip[ShipId] = data.shipUpgrades[ShipId].levelCompleted + 10;

        for (int i = 0; i < lsUpgradeLevel.Length; i++) {
            if (i < Global.Instance.LevelShip[ShipId]) {
                lsUpgradeLevel[i].SetActive(true);
            }
            else {
                lsUpgradeLevel[i].SetActive(false);
            }
        }
        for (int i = 0; i < lsUpgradePower.Length; i++) {
            if (i < Global.Instance.PowerShip[ShipId]) {
                lsUpgradePower[i].SetActive(true);
            }
            else {
                lsUpgradePower[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// An upgrade goes through only when both the unlock level and the coin cost at the current
    /// step are met. The cost is read before the step is advanced.
    /// </summary>
    public void OnButtonLevel() {
        if (DataController.Instance.Data.CurrentLevel >= data.shipUpgrades[ShipId].levelUnlock[data.shipUpgrades[ShipId].levelCompleted] &&
            DataController.Instance.Player.TotalCoin >= data.shipUpgrades[ShipId].goldLevel[data.shipUpgrades[ShipId].levelCompleted]) {
            SoundController.Instance.PlaySingle(UISfxController.Instance.SfxUpgradeSound);
            // Coins are deducted and the balance saved and redrawn before the step counter moves.
            DataController.Instance.Player.TotalCoin -= data.shipUpgrades[ShipId].goldLevel[data.shipUpgrades[ShipId].levelCompleted];
            DataController.Instance.SaveLocal();
            HomeUI.Instance.SetPlayerInfoUI();
            // levelCompleted advances only from 0, 1 or 2, so it stops at 3.
            if (data.shipUpgrades[ShipId].levelCompleted <= 2) {
                data.shipUpgrades[ShipId].levelCompleted += 1;
            }
            // Level and power upgrades both count toward daily mission 0 and achievement slot 11.
            DailyMission.Instance.AddMission(0, 1);
            DailyMission.Instance.SetInfo();
            Achievement.Instance.AchievementProcessing[11]++;
            Achievement.Instance.SaveProcess();
            // Redraws with the new step, then writes the whole list to PlayerPrefs.
            ShowInfo();
            SaveJson();
            // Analytics level combines the mode and the level. For example, CurrentLevel 7 with
            // Mode cast to 1 gives 7 + 2 * 10 = 27.
            int currentLevel = DataController.Instance.Data.CurrentLevel + ((int)Global.Instance.Mode + 1) * 10;
            // Builds comma-separated key:value pairs inside braces with unquoted keys. cur_count
            // is the stored CountUpgradeShip plus one, and that same value is saved back below.
            string eventParam = '{'
                 + "update_character_ev_level:"
                 + currentLevel
                 + ",update_character_ev_cur_count:"
                 + (PlayerPrefs.GetInt("CountUpgradeShip") + 1)
                 + ",update_character_ev_ally_name:"
                 + "LevelUpgrade"
                 + ",update_character_ev_charater_name:"
                 + Global.Instance.ShipIDToUse
                 + ",}";
            AdManager.firebase.logEvent("update_character_ev", eventParam);
            PlayerPrefs.SetInt("CountUpgradeShip", PlayerPrefs.GetInt("CountUpgradeShip") + 1);
        }
        else if (DataController.Instance.Player.TotalCoin < data.shipUpgrades[ShipId].goldLevel[data.shipUpgrades[ShipId].levelCompleted] && DataController.Instance.Data.CurrentLevel >= data.shipUpgrades[ShipId].levelUnlock[data.shipUpgrades[ShipId].levelCompleted]) {
            SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
            // The ship is hidden while the popup is open. "No" brings it back after 0.3 s, and
            // "Yes" goes to the shop through OnBuyDiamond.
            shipObj.SetActive(false);
            popup.ShowUp("Your diamond don't enough ! Do you want to buy Gold ?  ", true);
            popup.AddOnButtonYes(OnBuyDiamond);
            popup.AddOnButtonNo(() => { Invoke("OnSetActive", 0.3f); });
        }
    }
    /// <summary>
    /// Opens bottom-bar screen 3 on shop tab 0, then re-enables the ship after 0.3 s through
    /// Invoke, which looks up OnSetActive by name.
    /// </summary>
    void OnBuyDiamond() {
        HomeBottomBar.Instance.SwitchScreen(3);
        shopUI.OnButtonTab(0);
        Invoke("OnSetActive", 0.3f);
    }
    void OnSetActive() {
        shipObj.SetActive(true);
    }
    /// <summary>
    /// Works like OnButtonLevel but uses goldPower, levelPower and powerCompleted.
    /// </summary>
    public void OnButtonPower() {
        if (DataController.Instance.Data.CurrentLevel >= data.shipUpgrades[ShipId].levelPower[data.shipUpgrades[ShipId].powerCompleted] &&
            DataController.Instance.Player.TotalCoin >= data.shipUpgrades[ShipId].goldPower[data.shipUpgrades[ShipId].powerCompleted]) {
            SoundController.Instance.PlaySingle(UISfxController.Instance.SfxUpgradeSound);
            DataController.Instance.Player.TotalCoin -= data.shipUpgrades[ShipId].goldPower[data.shipUpgrades[ShipId].powerCompleted];
            DataController.Instance.SaveLocal();
            HomeUI.Instance.SetPlayerInfoUI();
            Debug.Log(data.shipUpgrades[ShipId].powerCompleted);
            // powerCompleted advances only while it is 6 or less, so it stops at 7.
            if (data.shipUpgrades[ShipId].powerCompleted <= 6) {
                data.shipUpgrades[ShipId].powerCompleted += 1;
            }
            DailyMission.Instance.AddMission(0, 1);
            DailyMission.Instance.SetInfo();
            Achievement.Instance.AchievementProcessing[11]++;
            Achievement.Instance.SaveProcess();
            ShowInfo();
            SaveJson();

            int currentLevel = DataController.Instance.Data.CurrentLevel + ((int)Global.Instance.Mode + 1) * 10;
            string eventParam = '{'
                + "update_character_ev_level:"
                + currentLevel
                + ",update_character_ev_cur_count:"
                + (PlayerPrefs.GetInt("CountUpgradeShip") + 1)
                + ",update_character_ev_ally_name:"
                + "PowerUpgrade"
                + ",update_character_ev_charater_name:"
                + Global.Instance.ShipIDToUse
                + "}";
            AdManager.firebase.logEvent("update_character_ev", eventParam);
            PlayerPrefs.SetInt("CountUpgradeShip", PlayerPrefs.GetInt("CountUpgradeShip") + 1);
        }
        else if (DataController.Instance.Player.TotalCoin < data.shipUpgrades[ShipId].goldPower[data.shipUpgrades[ShipId].powerCompleted] && DataController.Instance.Data.CurrentLevel >= data.shipUpgrades[ShipId].levelPower[data.shipUpgrades[ShipId].powerCompleted]) {
            SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
            shipObj.SetActive(false);
            popup.ShowUp("Your diamond don't enough ! Do you want to buy Gold ?  ", true);
            popup.AddOnButtonYes(OnBuyDiamond);
            popup.AddOnButtonNo(() => { Invoke("OnSetActive", 0.3f); });
        }
    }

    /// <summary>
    /// JsonUtility serializes the public fields of ShipUpgradeDataList and its ShipUpgrade entries.
    /// </summary>
    void SaveJson() {
        PlayerPrefs.SetString("UpgradeShip", JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Sets the game type and ship before the scene change so the Game scene can read them from
    /// Global. The logged event uses is 1 here, where the coin purchases use 0.
    /// </summary>
    public void OnButtonTry() {
        Global.Instance.Type = GameType.Try;
        Global.Instance.ShipIDToUse = ShipId;
        loadScene.ChangeScene("Game");
        int currentLevel = DataController.Instance.Data.CurrentLevel + ((int)Global.Instance.Mode + 1) * 10;
        string eventParam = '{'
             + "buy_or_try_buy_characrer_ev_level:"
             + currentLevel
             + ",buy_or_try_characrer_ev_value:"
             + 4
             + ",buy_or_try_characrer_ev_current_char:"
             + Global.Instance.ShipIDToUse
             + ",buy_or_try_characrer_ev_cur_diamond:"
             + DataController.Instance.Player.TotalDiamond
             + ",buy_or_try_buy_characrer_ev_is:"
             + 1
             + "}";
        AdManager.firebase.logEvent("buy_or_try_buy_characrer_ev", eventParam);
    }

    /// <summary>
    /// Index 0 buys with coins: 20000 for ship 3 and 45000 for any other ShipId, matching the first
    /// two listPrice labels. Index 1 starts an in-app purchase.
    /// </summary>
    public void BtnBuyShip(int index) {
        int currentLevel = DataController.Instance.Data.CurrentLevel + ((int)Global.Instance.Mode + 1) * 10;
        switch (index) {
            case 0:
                if (ShipId == 3) {
                    if (DataController.Instance.Player.TotalCoin >= 20000) {
                        DataController.Instance.Player.TotalCoin -= 20000;
                        // Marks the ship as owned. Pressing OK re-runs ShowInfo, which then shows
                        // the upgrade panel instead of the buy buttons.
                        DataController.Instance.Player.ShipID[3] = 1;
                        popup.ShowUp("You got ship 4 !!!  ", false, true);
                        shipObj.SetActive(false);
                        popup.AddOnButtonOK(() => { ShowInfo(); Invoke("OnSetActive", 0.3f); });
                        string eventParam = '{'
                             + "buy_or_try_buy_characrer_ev_level:"
                             + currentLevel
                             + ",buy_or_try_characrer_ev_value:"
                             + 4
                             + ",buy_or_try_characrer_ev_current_char:"
                             + Global.Instance.ShipIDToUse
                             + ",buy_or_try_characrer_ev_cur_diamond:"
                             + DataController.Instance.Player.TotalDiamond
                             + ",buy_or_try_buy_characrer_ev_is:"
                             + 0
                             + "}";
                        AdManager.firebase.logEvent("buy_or_try_buy_characrer_ev", eventParam);
                    }
                    else {
                        popup.ShowUp("Your diamond don't enough ! Do you want to buy Gold ?  ", true);
                        popup.AddOnButtonYes(OnBuyDiamond);
                        shipObj.SetActive(false);
                        popup.AddOnButtonNo(() => { Invoke("OnSetActive", 0.3f); });
                    }
                }
                else {
                    if (DataController.Instance.Player.TotalCoin >= 45000) {
                        // For ship 5 the event is logged before the coins are deducted, while the
                        // ship 4 branch deducts first.
                        string eventParam = '{'
                             + "buy_or_try_buy_characrer_ev_level:"
                             + currentLevel
                             + ",buy_or_try_characrer_ev_value:"
                             + 4
                             + ",buy_or_try_characrer_ev_current_char:"
                             + Global.Instance.ShipIDToUse
                             + ",buy_or_try_characrer_ev_cur_diamond:"
                             + DataController.Instance.Player.TotalDiamond
                             + ",buy_or_try_buy_characrer_ev_is:"
                             + 0
                             + "}";
                        AdManager.firebase.logEvent("buy_or_try_buy_characrer_ev", eventParam);
                        DataController.Instance.Player.TotalCoin -= 45000;
                        DataController.Instance.Player.ShipID[4] = 1;
                        popup.ShowUp("You got ship 5 !!!  ", false, true);
                        shipObj.SetActive(false);
                        popup.AddOnButtonOK(() => { ShowInfo(); Invoke("OnSetActive", 0.3f); });
                    }
                    else {
                        popup.ShowUp("Your diamond don't enough ! Do you want to buy Gold ?  ", true);
                        popup.AddOnButtonYes(OnBuyDiamond);
                        shipObj.SetActive(false);
                        popup.AddOnButtonNo(() => { Invoke("OnSetActive", 0.3f); });
                    }
                }
                // Runs after either coin outcome, so the balance is redrawn and saved even when
                // the purchase was refused.
                HomeUI.Instance.SetPlayerInfoUI();
                DataController.Instance.SaveLocal();

                break;
            case 1:

                // Only starts the store purchase through IAPManager; this method sets no
                // ownership.
                if (ShipId == 3) {
                    IAPManager.Instance.BuyPack(ProductID.PRODUCT_Ship4);
                }
                else {
                    IAPManager.Instance.BuyPack(ProductID.PRODUCT_Ship5);
                }
                break;
        }
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    /// <summary>
    /// The first two entries are coin prices, the next two IAP labels and the last two required
    /// levels, as indexed by ShowInfo.
    /// </summary>
    float[] listPrice = { 20000f, 45000f, 0.99f, 1.99f, 4.00f, 12.00f };
}
/// <summary>
/// Parallel step tables for one ship. goldLevel and levelUnlock are indexed by levelCompleted (up
/// to 3), and goldPower and levelPower by powerCompleted (up to 7), so each array needs enough
/// entries for those indexes.
/// </summary>
[Serializable]
public class ShipUpgrade {
    public int[] goldLevel;
    public int[] goldPower;
    public int[] levelUnlock;
    public int[] levelPower;
    public int levelCompleted;
    public int powerCompleted;
}
/// <summary>
/// One entry per ship, indexed by ShipId 0..4. The wrapper class lets JsonUtility serialize the
/// list, which it can't do as a top-level value.
/// </summary>
[Serializable]
public class ShipUpgradeDataList {
    public List<ShipUpgrade> shipUpgrades;
}
