/*
 * Pre-level popup. SetUp shows the level, picks the lowest difficulty without stars and shows its
 * gold reward from GoldReward. The arrow buttons step through difficulties and update Global.Mode.
 * Item and ship buttons take start items and trial ships from the player's stock, or open
 * buyPopup, which reports back through OnButtonBuyYes or OnButtonBuyNo using buyId, buyIdShip and
 * isShipTry. OnPlay writes the run settings into Global and loads the Game scene. A true
 * isWatchToAds is handled on the next Update by OnWatchAds, which grants an ad-rewarded ship try.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class LevelInfoPopup : SimplePopup {
    public static LevelInfoPopup Instance;
    [SerializeField] private Text txtMode;
    [SerializeField] private Text txtModeTitle;
    [SerializeField] private Text txtReward;
    [SerializeField] private Text txtLevel;
    [SerializeField] private Text txtFreeShip;
    [SerializeField] private GameObject arrowL;
    [SerializeField] private GameObject arrowR;
    [SerializeField] public List<Text> lsItemTxt;
    [SerializeField] public List<Image> lsItemImg;
    [SerializeField] public List<Image> lsShipImg;
    public TextAsset meta;
    public GoldReward data;
    [SerializeField] private Text[] lsShipTxt;
    /// <summary>
    /// Per item slot, 1 when that item is selected for the next run and 0 otherwise; six slots, all
    /// cleared on Start.
    /// </summary>
    int[] itemUse;
    [SerializeField] private CoinConfirmPopup buyPopup;
    [SerializeField] private CoinConfirmPopup coinPopup;
    [SerializeField] private SimplePopup ShiptryPopup;
    [SerializeField] private GiftReceivePopup MessPopup;
    [SerializeField] private LoadingScene loadScene;
    /// <summary>
    /// Coin price per item id, so only ids 0 to 4 can be bought.
    /// </summary>
    int[] listPriceItem;
    /// <summary>
    /// Item id the open buy popup refers to; buyIdShip is the ship id, and isShipTry tells
    /// OnButtonBuyYes which of the two applies.
    /// </summary>
    int buyId;
    /// <summary>
    /// Currently selected trial ship; 0 means the default selection, and deselecting returns to it.
    /// </summary>
    int shipIdUse;
    bool isShipTry;
    int buyIdShip;
    public bool isWatchToAds;
	/// <summary>
	/// level is 1-based and indexes every star and reward array as level-1. modeIndex mirrors the
	/// difficulty: 0 Easy, 1 Normal, 2 Hard.
	/// </summary>
	int level { get; set; }
    int zone { get; set; }
    int modeIndex { get; set; }
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
        Instance = this;
        // Starts each popup lifetime with one zero counter per ItemType member.
        DataController.Instance.Player.SpecialItemsUsed = new int[System.Enum.GetValues(typeof(ItemType)).Length];
        data = DataController.Instance.goldReward;
        itemUse = new int[] { 0, 0, 0, 0, 0, 0};
        listPriceItem = new int[] { 800, 4000, 2000, 3000, 4000};
        Global.Instance.ShipIDToUse = 0;
    }
    /// <summary>
    /// Picks the first difficulty with zero stars for this level. For example, EasyStar 2 and
    /// MediumStar 0 select Normal and show GoldCompleteNormal. Easy and Normal are only picked when
    /// unstarred, so they always show the completion reward. Endless mode clears the texts, hides
    /// both arrows and keeps the previous level and zone. Item counts are refreshed in both cases.
    /// </summary>
    public void SetUp(int zone, int level, bool isEndlessMode = false) {
		if (!isEndlessMode) {
            txtLevel.text = "LEVEL " + zone + "-" + level;
            this.level = level;
            this.zone = zone;

            if (DataController.Instance.Data.EasyStar[level-1] == 0) {
                arrowL.SetActive(false);
                arrowR.SetActive(true);
                txtMode.text = GameMode.Easy.ToString().ToUpper();
                txtModeTitle.text = txtMode.text;
                Global.Instance.Mode = GameMode.Easy;
                modeIndex = 0;
                txtReward.text = "REWARD: " + data.GoldCompleteEasy[level-1];

            }
            else if (DataController.Instance.Data.MediumStar[level-1] == 0) {
                arrowL.SetActive(true);
                arrowR.SetActive(true);
                txtMode.text = GameMode.Normal.ToString().ToUpper();
                txtModeTitle.text = txtMode.text;
                Global.Instance.Mode = GameMode.Normal;
                modeIndex = 1;
                txtReward.text = "REWARD: " + data.GoldCompleteNormal[level-1];
            }
            else {
                // Hard is the fallback once Easy and Normal both have stars. Its reward depends on
                // whether Hard itself has been cleared.
                if (DataController.Instance.Data.HardStar[level-1] == 0) {
                    txtReward.text = "REWARD: " + data.GoldCompleteHard[level-1];
                }
                else {
                    txtReward.text = "REWARD: " + data.GoldReplayHard[level-1];
                }
                txtMode.text = GameMode.Hard.ToString().ToUpper();
                txtModeTitle.text = txtMode.text;
                Global.Instance.Mode = GameMode.Hard;
                arrowL.SetActive(true);
                arrowR.SetActive(false);
                modeIndex = 2;
            }
        }
        else {
            txtLevel.text = string.Empty;
            txtMode.text = txtModeTitle.text = txtReward.text = string.Empty;
            arrowL.SetActive(false);
            arrowR.SetActive(false);
        }
        for (int i=0; i<lsItemTxt.Count; i++) {
            lsItemTxt[i].text = DataController.Instance.Player.SpecialItems[i].ToString();
        }


    }

    /// <summary>
    /// Adds the offset to modeIndex, then shows the completion or replay reward depending on
    /// whether that mode has stars yet. For example, at 1 an offset of -1 gives 0 (Easy) and hides
    /// the left arrow. The arrows hide at the ends, so button input keeps the index between 0 and
    /// 2.
    /// </summary>
    public void OnArrowButton(int indexOffset) {
        modeIndex += indexOffset;
        modeIndex = Mathf.Clamp(modeIndex, 0, System.Enum.GetValues(typeof(GameMode)).Length);
        Debug.Log("Mode In dex" + modeIndex);
        arrowL.SetActive(modeIndex > 0);
        arrowR.SetActive(modeIndex < System.Enum.GetValues(typeof(GameMode)).Length - 1);


        switch (modeIndex)
        {
            case 0:
                Global.Instance.Mode = GameMode.Easy;
                if (DataController.Instance.Data.EasyStar[level-1] == 0) {
                        txtReward.text = "REWARD: " + data.GoldCompleteEasy[level-1];

                }
                else {
                        txtReward.text = "REWARD: " + data.GoldReplayEasy[level-1];
                }
                break;
            case 1:
                Global.Instance.Mode = GameMode.Normal;
                if (DataController.Instance.Data.MediumStar[level-1] == 0) {
                        txtReward.text = "REWARD: " + data.GoldCompleteNormal[level-1];
                }
                else {
                        txtReward.text = "REWARD: " + data.GoldReplayNormal[level-1];
                }
                break;
            case 2:
                Global.Instance.Mode = GameMode.Hard;
                if (DataController.Instance.Data.HardStar[level-1] == 0) {
                        txtReward.text = "REWARD: " + data.GoldCompleteHard[level-1];
                }
                else {
                        txtReward.text = "REWARD: " + data.GoldReplayHard[level-1];
                }
                break;
        }
        txtMode.text = ((GameMode)modeIndex).ToString().ToUpper();
        txtModeTitle.text = txtMode.text;
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }

    public void OnPlay() {

		// Campaign runs store only level (not zone), start at wave 1, and save before the scene
		// change so item and ship counts already taken by selection persist. Normal needs Easy
		// stars and Hard needs Normal stars; otherwise a message shows and no scene loads.
		if (Global.Instance.Type != GameType.Endless) {
            Global.Instance.Level = level;
            Global.Instance.Wave = 1;
            Global.Instance.Type = GameType.Campaign;

            DataController.Instance.SaveLocal();

            switch (Global.Instance.Mode)
            {
                case GameMode.Easy:
                    loadScene.ChangeScene("Game");
                    break;
                case GameMode.Normal:
                    if (DataController.Instance.Data.EasyStar[level - 1] == 0) {
                        MessPopup.ShowUp("Please pass Medium Mode first!", false, true);
                    }
                    else {
                        loadScene.ChangeScene("Game");
                    }

				break;
                case GameMode.Hard:
                    if (DataController.Instance.Data.MediumStar[level - 1] == 0) {
                        MessPopup.ShowUp("Please pass Medium Mode first!", false, true);
                    }
                    else {
                        loadScene.ChangeScene("Game");
                    }
				break;
            }
        }
        else {
            loadScene.ChangeScene("Game");
        }
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
        // Runs even when the scene load is refused.
        Global.Instance.isBoss = false;
    }
    /// <summary>
    /// Toggles a start item. With stock and not yet selected, one moves from SpecialItems to
    /// SpecialItemsUsed and the icon turns red. If already selected, it moves back and the icon
    /// turns white. With zero stock, the buy popup opens at listPriceItem[id]. For example, stock 2
    /// goes to 1 on the first press and back to 2 on the second.
    /// </summary>
    public void OnButtonItemStart(int id) {
        if (DataController.Instance.Player.SpecialItems[id] > 0 && itemUse[id] == 0) {
            itemUse[id] = 1;
            DataController.Instance.Player.SpecialItems[id]--;
            DataController.Instance.Player.SpecialItemsUsed[id]++;
            lsItemTxt[id].text = DataController.Instance.Player.SpecialItems[id].ToString();
            lsItemImg[id].color = Color.red;
        }
        else if (itemUse[id] == 1) {
            lsItemImg[id].color = Color.white;
            itemUse[id] = 0;
            DataController.Instance.Player.SpecialItems[id]++;
            DataController.Instance.Player.SpecialItemsUsed[id]--;
            lsItemTxt[id].text = DataController.Instance.Player.SpecialItems[id].ToString();
        }
        else if (DataController.Instance.Player.SpecialItems[id] == 0) {
            buyId = id;
            isShipTry = false;
            buyPopup.SetOnButtonYes(OnButtonBuyYes);
            buyPopup.SetInfo(true, id, listPriceItem[buyId]);
            buyPopup.ShowUp(isYesNo: true);
        }
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    /// <summary>
    /// For items, pays listPriceItem[buyId] and adds one, then calls OnButtonItemStart, which
    /// selects it at once. For example, 1000 coins buying id 0 leaves 200 coins, stock 0 and the
    /// slot selected. Ship tries cost a flat 3000 and are selected through OnButtonShipOnclick. Too
    /// few coins shows a message whose OK opens the main menu, bottom bar screen 3 and shop tab 1.
    /// </summary>
    public void OnButtonBuyYes() {
        if (!isShipTry) {
            if (DataController.Instance.Player.TotalCoin >= listPriceItem[buyId]) {
                DataController.Instance.Player.SpecialItems[buyId]++;
                DataController.Instance.Player.TotalCoin -= listPriceItem[buyId];
                Debug.Log(buyId);
                OnButtonItemStart(buyId);
                lsItemTxt[buyId].text = DataController.Instance.Player.SpecialItems[buyId].ToString();
                HomeUI.Instance.SetPlayerInfoUI();
                DataController.Instance.SaveLocal();
                // Level value is encoded the same way as the rate events: CurrentLevel + (Mode +
                // 1) * 10.
                int level = DataController.Instance.Data.CurrentLevel + ((int)Global.Instance.Mode+1)*10;
                string paramString = "{buy_powerup_event_level:" + level +",buy_powerup_ev_name:" + ((ItemType)buyId).ToString() +",buy_powerup_cur_gold:" + DataController.Instance.Player.TotalCoin +",buy_powerup_ev_cur_diamond:" + DataController.Instance.Player.TotalDiamond +"}";
                AdManager.firebase.logEvent("buy_powerup_event",paramString);

            }
            else {
                MessPopup.ShowUp("Your coin don't enough ! Do you want to get some more ?",false,true);
                MessPopup.AddOnButtonOK(()=>{HomeUI.Instance.SwitchScreen(HomeScreenID.MainMenu);HomeBottomBar.Instance.SwitchScreen(3);buyPopup.shopUi.OnButtonTab(1); });
            }
        }
        else {
            if(DataController.Instance.Player.TotalCoin >= 3000) {
                DataController.Instance.Player.NumberOfTryShip[buyIdShip]++;
                DataController.Instance.Player.TotalCoin -= 3000;
                HomeUI.Instance.SetPlayerInfoUI();
                Debug.Log(buyIdShip);
                OnButtonShipOnclick(buyIdShip);
                Debug.Log(DataController.Instance.Player.NumberOfTryShip[buyIdShip]);
                lsShipTxt[buyIdShip].text = DataController.Instance.Player.NumberOfTryShip[buyIdShip].ToString();
                DataController.Instance.SaveLocal();
            }
            else {
                MessPopup.ShowUp("Your coin don't enough ! Do you want to get some more ?",false,true);
                MessPopup.AddOnButtonOK(()=>{HomeUI.Instance.SwitchScreen(HomeScreenID.MainMenu);HomeBottomBar.Instance.SwitchScreen(3);coinPopup.shopUi.OnButtonTab(1); });
            }
        }
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    public override void Hide()
    {
        base.Hide();
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    /// <summary>
    /// Opens the ship trial list with an "x" count of remaining tries per ship.
    /// </summary>
    public void OnButtonShip() {
        ShiptryPopup.ShowUp();
        for (int i=0; i<lsShipTxt.Length; i++) {
            lsShipTxt[i].text = "x" + DataController.Instance.Player.NumberOfTryShip[i].ToString();
        }
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    /// <summary>
    /// Ship ids below VipReward.numberFreeShipOnStart are free and never use tries. Picking a new
    /// ship takes one try from it and returns one to the previous ship. For example, switching from
    /// ship 3 to ship 5 lowers ship 5's count by one and raises ship 3's by one. Clicking the
    /// selected ship refunds it and reverts to 0. A ship with no tries opens the buy popup, whose
    /// No button becomes the video-ad option.
    /// </summary>
    public void OnButtonShipOnclick(int id) {
        if ((DataController.Instance.Player.NumberOfTryShip[id] > 0 || id < VipReward.numberFreeShipOnStart) && shipIdUse != id) {
            // The loop bound comes from lsShipTxt but indexes lsShipImg, so both lists need the
            // same length.
            for (int i=0; i<lsShipTxt.Length; i++) {
                lsShipImg[i].color = Color.white;
            }
            if (id >= VipReward.numberFreeShipOnStart) {
                DataController.Instance.Player.NumberOfTryShip[id]--;
                lsShipTxt[id].text = DataController.Instance.Player.NumberOfTryShip[id].ToString();
            }
            if (shipIdUse >= VipReward.numberFreeShipOnStart) {
                DataController.Instance.Player.NumberOfTryShip[shipIdUse]++;
                lsShipTxt[shipIdUse].text = DataController.Instance.Player.NumberOfTryShip[shipIdUse].ToString();
            }
            shipIdUse = id;
            Global.Instance.ShipIDToUse = id;
            lsShipImg[id].color = Color.red;
        }
        else if (shipIdUse == id) {
            lsShipImg[id].color = Color.white;
            if (id >= VipReward.numberFreeShipOnStart) {
                DataController.Instance.Player.NumberOfTryShip[id]++;
                lsShipTxt[id].text = DataController.Instance.Player.NumberOfTryShip[id].ToString();
            }
            shipIdUse = 0;
            Global.Instance.ShipIDToUse = 0;
        }
        else if (DataController.Instance.Player.NumberOfTryShip[id] == 0) {
            buyIdShip = id;
            isShipTry = true;
            buyPopup.SetOnButtonYes(OnButtonBuyYes);
            buyPopup.txtBtnNo.text = "Video ads";
            buyPopup.SetOnButtonNo(OnButtonBuyNo);
            buyPopup.SetInfo(false, id, 3000);
            buyPopup.ShowUp(isYesNo: true);
        }
        // Mirrors the selected ship's sprite onto the last item slot. GetComponentsInChildren
        // lists the object's own Image first if it has one, so index 1 is normally the first child
        // Image, and both objects need at least two Images.
        lsItemImg[lsItemImg.Count - 1].GetComponentsInChildren<Image>()[1].sprite = lsShipImg[shipIdUse].GetComponentsInChildren<Image>()[1].sprite;
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }
    /// <summary>
    /// Queues the ad on the main-thread dispatcher with WatchVideoAdsIndex 2. clickAds is
    /// post-incremented, so the logged count is from before this click. The all-time value is
    /// logged as stored + 1 without being written back.
    /// </summary>
    void OnButtonBuyNo() {
        Global.Instance.WatchVideoAdsIndex = 2;
        UnityMainThreadDispatcher.Instance().Enqueue(UnitySingletonPersistent<AdManager>.Instance.Show);
        string paramString = "{watch_vid_ev_cur_diamond:" + DataController.Instance.Player.TotalDiamond + ",watch_vid_ev_count_click:" + Global.Instance.clickAds++ + ",watch_vid_ev_count_click_all_time:" + (PlayerPrefs.GetInt("AllAdsClick")+1) + ",watch_vid_ev_button_click_state:" + 1 + ",watch_vid_ev_button:" + 2 + "}";
        AdManager.firebase.logEvent("watch_video_event",paramString);
    }

    /// <summary>
    /// Grants one try, then selects the ship, which uses that try right away; nothing is saved
    /// here.
    /// </summary>
    public void OnWatchAds() {
        buyPopup.Hide();
        DataController.Instance.Player.NumberOfTryShip[buyIdShip]++;
        OnButtonShipOnclick(buyIdShip);
        Debug.Log(DataController.Instance.Player.NumberOfTryShip[buyIdShip]);
        lsShipTxt[buyIdShip].text = DataController.Instance.Player.NumberOfTryShip[buyIdShip].ToString();
    }
    /// <summary>
    /// Polling the flag runs the ad reward inside a normal frame on the main thread.
    /// </summary>
    private void Update() {
        if (isWatchToAds) {
            OnWatchAds();
            isWatchToAds = false;
        }
    }
}
