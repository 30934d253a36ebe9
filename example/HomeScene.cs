/*
 * The Home scene: the top bar, the main menu's five pages (missions and achievements, VIP,
 * campaign, shop, more) with the bottom bar, the stage map with boss mode, the PvP screen, and
 * every popup the menus open, each component wired as the Unity inspector holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterHome()
    {
        SceneManager.RegisterScene("Home", HomeScene.Create);
    }
}

public static class HomeScene
{
    private const float PageWidth = 850f;

    /// <summary>
    /// Builds the whole Home hierarchy under HomeCanvas. The order of steps is forced by C#
    /// definite assignment: a lambda can only capture a local that is already assigned. That is why
    /// the shop is built before the campaign page, whose sale button refers to it. It is also why
    /// LevelInfo is created early for BuildStage, but only filled in once its message and confirm
    /// popups exist.
    /// </summary>
    public static void Create()
    {
        Scenes.Persistent();
        Transform canvas = Build.Obj("HomeCanvas").transform;
        // HomeUI sits on the canvas root. Its top-bar fields are filled here. Its other fields
        // (cover, menus, popups) are filled at the very end, once every object they point to
        // exists.
        HomeUI home = Build.Add<HomeUI>(canvas.gameObject);
        Transform topBar = Build.Obj("TopBar", canvas).transform;
        // Each pair gives a HomeUI field by its name as a string, then the object for it. A
        // misspelt name here is not checked by the compiler.
        Build.Set(home, ("playerCoin", Build.Text("Coins", topBar)), ("playerDiamond", Build.Text("Diamonds", topBar)),
            ("playerStar", Build.Text("Stars", topBar)), ("subTopBar", Build.Obj("SubTopBar", topBar)));
        // A single loading screen, hidden at start, is handed to the stage map, boss mode, level
        // info and ship upgrade popup, so they all show the same object.
        LoadingScene loading = Build.Add<LoadingScene>("Loading", canvas);
        Build.Text("LoadingLabel", loading.transform, "LOADING...");
        loading.gameObject.SetActive(false);

        MainMenuUI mainMenu = Build.Add<MainMenuUI>("MainMenu", canvas);
        ScrollRect scroll = Build.Add<ScrollRect>("ScreenScroll", mainMenu.transform);
        RectTransform screens = (RectTransform)Build.Obj("Screens", scroll.transform).transform;
        HomeBottomBar bottomBar = Build.Add<HomeBottomBar>("BottomBar", mainMenu.transform);
        // The position in this array is the page index used everywhere else. SwitchScreen(2) is
        // the campaign page and SwitchScreen(3) is the shop, as the shop's back button and the
        // campaign's sale button rely on.
        string[] pageNames = { "MISSIONS", "VIP", "CAMPAIGN", "SHOP", "MORE" };
        GameObject[] tabMarks = new GameObject[pageNames.Length];
        Transform[] pages = new Transform[pageNames.Length];
        for (int i = 0; i < pageNames.Length; i++)
        {
            // The for-loop variable is one variable shared by every pass. Without this copy, every
            // tab's lambda would read i after the loop ends and call SwitchScreen(5).
            int page = i;
            GameObject tab = Build.Button("Tab" + pageNames[i], bottomBar.transform, () => bottomBar.SwitchScreen(page), pageNames[i]);
            // Each tab gets a hidden SelectedTab label. The array of these labels goes to the
            // bottom bar as tabMarks, in page order.
            tabMarks[i] = Build.Text("SelectedTab", tab.transform, pageNames[i]).gameObject;
            tabMarks[i].SetActive(false);
            pages[i] = Build.Obj(pageNames[i] + "Page", screens).transform;
            // Pages are laid out side by side with the campaign page at the centre. For example, i
            // = 0 gives x = 850 × (0 − 2) = −1700, i = 2 gives 0, and i = 4 gives 1700.
            pages[i].localPosition = new Vector3(PageWidth * (i - 2), 0, 0);
        }
        Build.Set(mainMenu, ("screenScroll", scroll), ("screens", screens), ("homeBottomBar", bottomBar));
        Build.Set(bottomBar, ("tabMarks", tabMarks));

        // Page 0: daily missions and achievements.
        Text[] missions = { Build.Text("MissionShipUpgrades", pages[0]), Build.Text("MissionNormalBosses", pages[0]), Build.Text("MissionEndlessGold", pages[0]) };
        // DailyMission receives its three progress texts in this fixed order: ship upgrades,
        // normal bosses, endless gold.
        Build.Add<DailyMission>(pages[0].gameObject, ("txtProgress", missions));
        GameObject achievementNoti = Build.Obj("AchievementNoti", pages[0]);
        // AchievementNoti is created first, so that both it and its count text can be passed to
        // Achievement in the same call.
        Achievement achievement = Build.Add<Achievement>("Achievements", pages[0], ("meta", Build.Data("Achievement")),
            ("achievementItemPref", AchievementItem()), ("noti", achievementNoti), ("notiTxt", Build.Text("AchievementsToClaim", achievementNoti.transform)));
        // The list container is a child of the Achievement object itself, so it can only be made
        // and assigned after the Add call above.
        Build.Set(achievement, ("content", Build.Obj("AchievementList", achievement.transform).transform));
        // Showing and hiding both go through AchievementShow, which differ only by the flag they
        // pass.
        Build.Button("BtnShowAchievements", pages[0], () => achievement.AchievementShow(true), "ACHIEVEMENTS");
        Build.Button("BtnHideAchievements", pages[0], () => achievement.AchievementShow(false), "CLOSE");

        // Page 1: VIP level.
        VipController vip = Build.Add<VipController>(pages[1].gameObject, ("meta", Build.Data("Vip")), ("vipTxt", Build.Text("VipLevel", pages[1])));
        Build.Button("BtnVip", pages[1], vip.ShowPopup, "VIP BENEFITS");

        // Page 3: the shop (built before the campaign page, whose sale button opens it).
        ShopUI shop = Build.Add<ShopUI>(pages[3].gameObject, ("spActive", Build.Sprite("TabActive")), ("spNonActive", Build.Sprite("TabInactive")),
            ("btnBack", SimpleButton("BtnShopBack", pages[3], () => bottomBar.SwitchScreen(2), "BACK")));
        // The tab order here matches the index OnButtonTab receives and the tabs array
        // BuildShopItems fills: 0 diamonds, 1 gold, 2 support, 3 packs.
        string[] tabNames = { "Diamond", "Gold", "Support", "Pack" };
        GameObject[] tabs = new GameObject[4];
        Image[] tabImages = new Image[4];
        RectTransform[] tabPanels = new RectTransform[4];
        GridLayoutGroup[] tabContents = new GridLayoutGroup[4];
        for (int i = 0; i < 4; i++)
        {
            // A per-pass copy of the index, so each tab's lambda keeps its own number rather than
            // the loop's final value.
            int tab = i;
            tabImages[i] = Build.Add<Image>(Build.Button("Tab" + tabNames[i], pages[3], () => shop.OnButtonTab(tab), tabNames[i].ToUpper()));
            // Only the Diamond tab (i == 0) starts active; the other three panels start hidden.
            tabs[i] = Build.Obj(tabNames[i] + "Tab", pages[3], i == 0);
            tabPanels[i] = (RectTransform)tabs[i].transform;
            // Each tab's items are laid out by its GridLayoutGroup. BuildShopItems later puts shop
            // entries into these grids by index.
            tabContents[i] = Build.Add<GridLayoutGroup>("Content", tabs[i].transform);
        }
        // The watch-ads and unlock offers are plain texts inside the support tab's grid (index 2),
        // and they are passed to the shop as its buttons.
        Build.Set(shop, ("Tabs", tabs), ("tabDiamond", tabImages[0]), ("tabGold", tabImages[1]), ("tabSupport", tabImages[2]),
            ("tabPack", tabImages[3]), ("lsPanel", tabPanels), ("lsContent", tabContents),
            ("btnWatchAds", Build.Text("WatchAdsOffer", tabContents[2].transform, "WATCH ADS FOR REWARDS").gameObject),
            ("btnUnlock", Build.Text("UnlockOffer", tabContents[2].transform, "UNLOCK ALL SHIPS").gameObject));
        // TabButtonState reads shop.spActive and shop.spNonActive, which the Add call just above
        // set. It gets the same four tab images as the shop, in the same order.
        Build.Add<TabButtonState>(pages[3].gameObject, ("spActive", shop.spActive), ("spNonActive", shop.spNonActive),
            ("tabDiamond", tabImages[0]), ("tabGold", tabImages[1]), ("tabSupport", tabImages[2]), ("tabPack", tabImages[3]));

        // Page 2: campaign, PvP, daily gift, lucky wheel and the player's ship.
        CampaignScreen campaign = Build.Add<CampaignScreen>(pages[2].gameObject);
        // Both buttons are kept as locals because their RectTransforms are passed to the campaign
        // as lsButton. The wheel button also becomes the parent of the wheel's notice object.
        GameObject btnDailyGift = Build.Button("BtnDailyGift", pages[2], campaign.OnButtonDailyGift, "DAILY GIFT");
        GameObject btnWheel = Build.Button("BtnLuckyWheel", pages[2], campaign.OnButtonWheel, "LUCKY WHEEL");
        // This notice object is passed later to BuildWheel, together with its FreeSpinReady text.
        GameObject wheelNoti = Build.Obj("WheelNoti", btnWheel.transform);
        Transform playerField = Build.Obj("PlayerField", pages[2]).transform;
        GameObject playerUpgrade = Build.Obj("PlayerUpgrade", playerField);
        Build.Add<SpriteRenderer>("PlayerShip", playerUpgrade.transform, ("sprite", Build.Sprite("PlayerShip")));
        // The upgrade button calls HomeUI directly, not the campaign. HomeUI also receives this
        // playerUpgrade object at the end.
        Build.Button("BtnUpgradeShip", playerUpgrade.transform, home.OnUpgradeShipShow, "UPGRADE SHIP");
        // The sale button first switches to the shop page (3) and then selects the pack tab (3).
        // Both steps use the index orders set above.
        Build.Set(campaign, ("lsButton", new[] { (RectTransform)btnDailyGift.transform, (RectTransform)btnWheel.transform }),
            ("btnStage", SimpleButton("BtnStage", pages[2], campaign.OnButtonStage, "CAMPAIGN")),
            ("btnPVP", SimpleButton("BtnPvp", pages[2], campaign.OnButtonPVP, "PVP")),
            ("btnSale", (RectTransform)Build.Button("BtnSale", pages[2], () => { bottomBar.SwitchScreen(3); shop.OnButtonTab(3); }, "SALE").transform),
            ("playerField", (RectTransform)playerField));

        // Page 4: the settings menu and the wave editor.
        CanvasGroup menu = Build.Add<CanvasGroup>("Menu", pages[4]);
        SettingsMenu settingsMenu = Build.Add<SettingsMenu>(pages[4].gameObject, ("canvas", menu));
        Build.Button("BtnMenu", pages[4], settingsMenu.OnToggleMenu, "MENU");
        Build.Button("BtnSettings", menu.transform, home.OnSettingPopupShow, "SETTINGS");
        Build.Button("BtnRateUs", menu.transform, home.ShowRateGame, "RATE US");
        menu.gameObject.SetActive(false);
        WaitScene waitScene = Build.Add<WaitScene>("WaitScene", pages[4]);
        // The wave editor button sits inside WaitScene and calls that component's own
        // EnterLevelEditor.
        Build.Button("BtnWaveEditor", waitScene.transform, waitScene.EnterLevelEditor, "WAVE EDITOR");

        // All popups share this one container, which is a child of the canvas.
        Transform popups = Build.Obj("Popups", canvas).transform;
        // LevelInfo is created here, with only its panel, because BuildStage needs the reference.
        // Its contents are built by BuildLevelInfo once the message and confirm popups below
        // exist.
        LevelInfoPopup levelInfo = Build.Popup<LevelInfoPopup>("LevelInfo", popups, out Transform levelInfoPanel);
        StageUI stage = BuildStage(canvas, loading, levelInfo);
        PvpPopup pvp = BuildPvp(canvas);

        // Popups over every screen.
        GiftReceivePopup message = Build.Message<GiftReceivePopup>("MessagePopup", popups);
        // Two separate confirm popups are built the same way, both pointing at the shop. The level
        // info popup receives both, and the lucky wheel receives coinPopup.
        CoinConfirmPopup buyPopup = Confirm("BuyPopup", popups, shop);
        CoinConfirmPopup coinPopup = Confirm("CoinPopup", popups, shop);
        BuildLevelInfo(levelInfo, levelInfoPanel, popups, message, buyPopup, coinPopup, loading);
        // One reward sprite per RewardType name. Enum.GetNames lists names in the order of the
        // enum's values, and ConvertAll keeps that order, so sprite k belongs to the k-th value.
        CoinReceivePopup coinReceive = Build.Popup<CoinReceivePopup>("CoinReceivePopup", popups, out Transform received,
            ("rewardIcons", Array.ConvertAll(Enum.GetNames(typeof(ObraNor.RewardType)), Build.Sprite)));
        Build.Set(coinReceive, ("txtAmount", Build.Text("ReceivedAmount", received)), ("icon", Build.Image("ReceivedIcon", received)));
        Build.Button("BtnOK", received, coinReceive.Hide, "OK");
        // Achievement gets its reward popup only now, because coinReceive is created after the
        // achievements page.
        Build.Set(achievement, ("coinRevPopup", coinReceive));
        // The daily gift and wheel are built last among the campaign's parts, since they need
        // coinReceive, coinPopup and the wheel notice made earlier.
        Build.Set(campaign, ("dailyGift", BuildDailyGift(popups, coinReceive)),
            ("wheelSpine", BuildWheel(popups, coinPopup, wheelNoti, Build.Text("FreeSpinReady", wheelNoti.transform))));

        // The shop's own message popup is shared by every shop item that BuildShopItems creates.
        GiftReceivePopup shopPopup = Build.Message<GiftReceivePopup>("ShopPopup", popups);
        Build.Set(shop, ("popup", shopPopup));
        PackItemBuy[] shopItems = BuildShopItems(shop, tabContents, shopPopup);
        // IAPManager receives the same item array BuildShopItems returns, indexed as that method
        // fills it.
        Build.Add<IAPManager>("IAPManager", canvas, ("shopUI", shop), ("shopItems", shopItems));

        Build.Set(vip, ("vipPopup", BuildVipPopup(popups)), ("vipRewardPopup", Build.Message<GiftReceivePopup>("VipLevelUpPopup", popups)));
        SettingPopup settings = BuildSettings(popups, home);
        UpgradeShipUI upgrade = BuildUpgradeShip(popups, shop, loading);

        // Exit uses the plain message form. The rate popup is built with a panel so that it can
        // hold its three extra buttons.
        SimplePopup exit = Build.Message<SimplePopup>("ExitPopup", popups);
        SimplePopup rate = Build.Popup<SimplePopup>("RatePopup", popups, out Transform ratePanel);
        Build.Text("RateMessage", ratePanel, "ENJOYING THE GAME? RATE US!");
        Build.Button("BtnRateMe", ratePanel, home.OnRateMeButton, "RATE 5 STARS");
        Build.Button("BtnDislike", ratePanel, home.OnDislikeButton, "I DON'T LIKE IT");
        Build.Button("BtnNoThanks", ratePanel, home.OnNoThanks, "NO THANKS");

        // The cover is the last child of the canvas, so Unity UI draws it above everything else.
        // It starts fully transparent (alpha 0).
        Image cover = Build.Image("Cover", canvas);
        cover.color = new Color(0, 0, 0, 0);
        Build.Set(home, ("cover", cover), ("mainMenuUI", mainMenu), ("stageUI", stage), ("pvpPopup", pvp), ("settingPopup", settings),
            ("exitGame", exit), ("upgradeShipUI", upgrade), ("playerUpgrade", playerUpgrade), ("rateGamePopup", rate));
    }

    private static CoinConfirmPopup Confirm(string name, Transform parent, ShopUI shop)
    {
        // Its message is the item and price SetInfo writes.
        CoinConfirmPopup popup = Build.Message<CoinConfirmPopup>(name, parent, "txtInfo");
        Build.Set(popup, ("shopUi", shop));
        return popup;
    }

    /// <summary>
    /// Unlike Build.Button, whose result is used as a GameObject, this returns the UIButtonSimple
    /// component itself, for fields that expect that type. The press is wired through onPress.
    /// </summary>
    private static UIButtonSimple SimpleButton(string name, Transform parent, UnityAction onPress, string label)
    {
        UIButtonSimple button = Build.Add<UIButtonSimple>(name, parent);
        button.onPress.AddListener(onPress);
        Build.Text(name + "Label", button.transform, label);
        return button;
    }

    /// <summary>
    /// Names start at 1, so a count of 3 gives Star1, Star2, Star3. Each entry is the GameObject of
    /// an Image.
    /// </summary>
    private static GameObject[] Objects(string name, Transform parent, int count)
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = Build.Image(name + (i + 1), parent).gameObject;
        }
        return objects;
    }

    /// <summary>
    /// Sprite names start at 1: Sprites("Vip", 10) loads Vip1 through Vip10, and index k holds name
    /// k + 1.
    /// </summary>
    private static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Build.Sprite(name + (i + 1));
        }
        return sprites;
    }

    /// <summary>
    /// The achievement list's item prefab; Achievement puts one copy per achievement in its list.
    /// </summary>
    private static GameObject AchievementItem()
    {
        return Host.Prefab(() =>
        {
            GameObject o = Build.Obj("AchievementItem");
            // The item itself is what the player taps to claim (BtnRecvDiamond_Onclick): a listener
            // added here would keep pointing at the prefab in its copies.
            Build.Add<AchievementTaskItem>(o, ("infoTxt", Build.Text("AchievementInfo", o.transform)),
                ("processLoadTxt", Build.Text("AchievementProgress", o.transform)), ("processLoadImg", Build.Image("AchievementBar", o.transform)),
                ("diamondTxt", Build.Text("AchievementDiamonds", o.transform)));
            return o;
        });
    }

    /// <summary>
    /// A map node is a UIButtonSimple, used as its SelectHandler, plus a label and a UIRate holding
    /// three star images. Normal levels get an empty label; only the boss node passes one.
    /// </summary>
    private static LevelNode Node(string name, Transform parent, Vector3 position, string label = "")
    {
        GameObject o = Build.Obj(name, parent);
        o.transform.localPosition = position;
        GameObject stars = Build.Obj("Stars", o.transform);
        return Build.Add<LevelNode>(o, ("SelectHandler", o.AddComponent<UIButtonSimple>()), ("txtLevel", Build.Text(name + "Label", o.transform, label)),
            ("rating", Build.Add<UIRate>(stars, ("stars", Objects("Star", stars.transform, 3)))));
    }

    private static StageUI BuildStage(Transform canvas, LoadingScene loading, LevelInfoPopup levelInfo)
    {
        // The stage map starts inactive.
        StageUI stage = Build.Add<StageUI>(Build.Obj("StageMap", canvas, false));
        ScrollRect scroll = Build.Add<ScrollRect>("StageScroll", stage.transform);
        GameObject levelPanel = Build.Obj("LevelPanel", scroll.transform);
        Transform content = Build.Obj("LevelContent", levelPanel.transform).transform;
        LevelNode[] nodes = new LevelNode[20];
        for (int i = 0; i < nodes.Length; i++)
        {
            // Levels zigzag upward 200 units apart: even indices sit at x = −150 and odd ones at x
            // = 150. For example, Level1 sits at (−150, −1900) and Level20 (i = 19) at (150,
            // 1900).
            nodes[i] = Node("Level" + (i + 1), content, new Vector3(i % 2 == 0 ? -150 : 150, 200 * i - 1900, 0));
        }
        // The boss node sits above the last level, at y = 2200. It is parented to LevelPanel, not
        // LevelContent, so it is not among the twenty levelNodes.
        LevelNode bossNode = Node("BossNode", levelPanel.transform, new Vector3(0, 2200, 0), "BOSS");
        // Tapping the boss node and pressing BtnBossMode both call OnBossSelect.
        bossNode.SelectHandler.onPress.AddListener(stage.OnBossSelect);
        Build.Button("BtnBossMode", levelPanel.transform, stage.OnBossSelect, "BOSS MODE");
        Build.Button("BtnEndless", levelPanel.transform, stage.OnEndlessSelect, "ENDLESS");
        Build.Button("BtnBack", stage.transform, stage.OnButtonBack, "BACK");

        BossModeUI bossMode = Build.Popup<BossModeUI>("BossMode", stage.transform, out Transform panel, ("meta", Build.Data("BossReward")),
            ("loadScene", loading));
        // Five boss objects are created, all hidden. Boss button i passes its own copied index to
        // OnBossButton.
        Build.Set(bossMode, ("boss", Objects("Boss", panel, 5)), ("txtBoss", Build.Text("BossTitle", panel)));
        for (int i = 0; i < 5; i++)
        {
            int boss = i;
            bossMode.boss[i].SetActive(false);
            Build.Button("BtnBoss" + (i + 1), panel, () => bossMode.OnBossButton(boss), "BOSS " + (i + 1));
        }
        // One button per GameMode name. OnModeButton receives the name's position, which equals
        // the enum value only while the values run 0, 1, 2 and so on.
        string[] modes = Enum.GetNames(typeof(GameMode));
        for (int i = 0; i < modes.Length; i++)
        {
            int mode = i;
            Build.Button("Btn" + modes[i], panel, () => bossMode.OnModeButton(mode), modes[i].ToUpper());
        }
        Build.Button("BtnFight", panel, bossMode.OnFight, "FIGHT");

        // The dash line is a child of LevelContent, alongside the level nodes, and is drawn with a
        // start width of 0.5.
        LineRenderer dashLine = Build.Add<LineRenderer>("DashLine", content, ("material", new Material()), ("startWidth", 0.5f));
        // StageUI expects an array for bossNode, so the single node is wrapped in a one-element
        // array.
        Build.Set(stage, ("stageScroll", scroll), ("dashLine", dashLine), ("levelNodes", nodes), ("bossNode", new[] { bossNode }),
            ("bossModeUI", bossMode), ("levelPanel", levelPanel), ("levelInfo", levelInfo),
            ("bg", (RectTransform)Build.Image("StageBackground", stage.transform).transform), ("contentTrans", content));
        return stage;
    }

    /// <summary>
    /// Fills the level info popup that Create already made. It adds one item slot per ItemType, a
    /// five-ship try popup, the mode arrows, and the Play and Close buttons.
    /// </summary>
    private static void BuildLevelInfo(LevelInfoPopup levelInfo, Transform panel, Transform popups, GiftReceivePopup message,
        CoinConfirmPopup buyPopup, CoinConfirmPopup coinPopup, LoadingScene loading)
    {
        List<Text> itemTexts = new List<Text>();
        List<Image> itemImages = new List<Image>();
        string[] items = Enum.GetNames(typeof(ItemType));
        // Slots follow ItemType name order. itemTexts and itemImages therefore stay parallel, with
        // index k matching the k-th name.
        for (int i = 0; i < items.Length; i++)
        {
            int item = i;
            // The last slot is the try ship, which opens the ship list.
            GameObject slot = Build.Button("Item" + items[i], panel, i < items.Length - 1 ? () => levelInfo.OnButtonItemStart(item) : levelInfo.OnButtonShip);
            // The slot button gets its own Image, kept in lsItemImg. The icon is a separate child
            // image.
            itemImages.Add(Build.Add<Image>(slot));
            Build.Image(items[i] + "Icon", slot.transform);
            itemTexts.Add(Build.Text(items[i] + "Count", slot.transform));
        }

        // A separate popup holds five try-ship slots. Each slot passes its copied index to
        // OnButtonShipOnclick, and a texts array parallel to the images records each ship's count.
        SimplePopup shipTry = Build.Popup<SimplePopup>("ShipTryPopup", popups, out Transform shipPanel);
        List<Image> shipImages = new List<Image>();
        Text[] shipTexts = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            int ship = i;
            GameObject slot = Build.Button("TryShip" + (i + 1), shipPanel, () => levelInfo.OnButtonShipOnclick(ship));
            shipImages.Add(Build.Add<Image>(slot));
            Build.Image("Ship" + (i + 1), slot.transform);
            shipTexts[i] = Build.Text("TryShip" + (i + 1) + "Count", slot.transform);
        }
        Build.Button("BtnClose", shipPanel, shipTry.Hide, "CLOSE");

        Build.Set(levelInfo, ("meta", Build.Data("GoldReward")), ("txtLevel", Build.Text("LevelTitle", panel)),
            ("txtModeTitle", Build.Text("ModeTitle", panel)), ("txtMode", Build.Text("Mode", panel)), ("txtReward", Build.Text("Reward", panel)),
            ("arrowL", Build.Button("BtnEasierMode", panel, () => levelInfo.OnArrowButton(-1), "<")),
            ("arrowR", Build.Button("BtnHarderMode", panel, () => levelInfo.OnArrowButton(1), ">")),
            ("lsItemTxt", itemTexts), ("lsItemImg", itemImages), ("lsShipImg", shipImages), ("lsShipTxt", shipTexts),
            ("buyPopup", buyPopup), ("coinPopup", coinPopup), ("ShiptryPopup", shipTry), ("MessPopup", message), ("loadScene", loading));
        Build.Button("BtnPlay", panel, levelInfo.OnPlay, "PLAY");
        Build.Button("BtnClose", panel, levelInfo.Hide, "CLOSE");
    }

    private static PvpPopup BuildPvp(Transform canvas)
    {
        // The PvP screen starts inactive. Its six buttons call PvpPopup directly.
        PvpPopup pvp = Build.Add<PvpPopup>(Build.Obj("Pvp", canvas, false));
        Build.Button("Btn1vs1", pvp.transform, pvp.On1vs1Button, "1 VS 1");
        Build.Button("Btn1vs2", pvp.transform, pvp.On1vs2Button, "1 VS 2");
        Build.Button("BtnCreateRoom1vs1", pvp.transform, pvp.OnCreatRomm1vs1Button, "CREATE ROOM 1 VS 1");
        Build.Button("BtnCreateRoom1vs2", pvp.transform, pvp.OnCreatRomm1vs2Button, "CREATE ROOM 1 VS 2");
        Build.Button("BtnChooseRoom", pvp.transform, pvp.OnChooseRoomButton, "ROOMS");
        Build.Button("BtnBack", pvp.transform, pvp.OnButtonBack, "BACK");
        // The room list starts hidden. A single ROOM 1 button is its itemRoom, and pressing it
        // calls OnRawItemClick.
        RoomWaitingUI rooms = Build.Add<RoomWaitingUI>(Build.Obj("RoomList", pvp.transform, false));
        GameObject room = Build.Button("Room1", rooms.transform, rooms.OnRawItemClick, "ROOM 1");
        Build.Set(rooms, ("topBar", Build.Text("RoomListTitle", rooms.transform, "ROOMS").gameObject), ("itemRoom", room));
        Build.Button("BtnCloseRooms", rooms.transform, pvp.OnHideRoomWaiting, "BACK");
        // Both waiting screens come from Room<T>, so they share the same slot, rival and progress
        // layout and differ only in type and title.
        Build.Set(pvp, ("roomWaitingUI", rooms), ("roomWaitingToPlayUI", Room<RoomWaitingToPlayUI>("WaitingToPlay", pvp.transform, "FINDING RIVALS...")),
            ("createRoomUI", Room<CreateRoomUI>("CreateRoom", pvp.transform, "ROOM CREATED, WAITING FOR RIVALS...")));
        return pvp;
    }

    /// <summary>
    /// The constraint lets CreateRoomUI use this builder too. The code shows it works for
    /// RoomWaitingToPlayUI or any type derived from it.
    /// </summary>
    private static T Room<T>(string name, Transform parent, string title) where T : RoomWaitingToPlayUI
    {
        T popup = Build.Popup<T>(name, parent, out Transform panel);
        Build.Text(name + "Title", panel, title);
        GameObject[] slots = new GameObject[2];
        GameObject[] players = new GameObject[2];
        // Two slots, each holding a rival label. Both slots and both labels start hidden.
        for (int i = 0; i < 2; i++)
        {
            slots[i] = Build.Text("Slot" + (i + 1), panel, "SEARCHING...").gameObject;
            players[i] = Build.Text("Rival" + (i + 1), slots[i].transform, "RIVAL " + (i + 1) + " READY").gameObject;
            slots[i].SetActive(false);
            players[i].SetActive(false);
        }
        GameObject bar = Build.Obj("LoadProgress", panel);
        // The progress bar is a UIEnergyBar whose fill is the Fill image inside it.
        Build.Set(popup, ("playerSlots", slots), ("players", players), ("progress", Build.Add<UIEnergyBar>(bar, ("fill", Build.Image("Fill", bar.transform)))));
        return popup;
    }

    private static DailyGiftPopup BuildDailyGift(Transform popups, CoinReceivePopup coinReceive)
    {
        DailyGiftPopup dailyGift = Build.Popup<DailyGiftPopup>("DailyGift", popups, out Transform panel, ("meta", Build.Data("DailyGift")));
        // The number of days is not fixed: it is read from the DailyGift data, one button per
        // entry in MissionPrizes.
        MissonPrizeDataList data = JsonUtility.FromJson<MissonPrizeDataList>(dailyGift.meta.text);
        Transform days = Build.Obj("Days", panel).transform;
        for (int i = 0; i < data.MissionPrizes.Count; i++)
        {
            // The icon is declared as null before the button exists, so the press lambda can
            // capture it. The lambda reads the variable only when pressed, after the assignment
            // below has set it.
            DailyGiftIcon icon = null;
            GameObject day = Build.Button("Day" + (i + 1), days, () => icon.OnButtonDailyGift());
            MissonPrize prize = data.MissionPrizes[i];
            // Rewards named "None" are left out, and the rest are joined with " + ". For example,
            // {5, A} and {2, B} give "5 A + 2 B"; if both are "None", the text is empty.
            Build.Text("DayReward", day.transform, string.Join(" + ", new[] { prize.reward1, prize.reward2 }.Where(r => r.name != "None").Select(r => r.number + " " + r.name)));
            // The claimed cover, with its CLAIMED text, becomes the icon's iconImgCover.
            Image claimed = Build.Image("ClaimedCover", day.transform);
            Build.Text("Claimed", claimed.transform, "CLAIMED");
            icon = Build.Add<DailyGiftIcon>(day, ("iconGiftImg", Build.Add<Image>(day)), ("iconImg", Build.Image("RewardIcon", day.transform)),
                ("txtDay", Build.Text("DayLabel", day.transform)), ("iconImgCover", claimed), ("coinRevPopup", coinReceive),
                ("dailyPopup", dailyGift), ("light", Build.Text("TodayLight", day.transform, "TODAY").gameObject));
        }
        Build.Button("BtnClose", panel, dailyGift.Hide, "CLOSE");
        return dailyGift;
    }

    private static WheelSpinController BuildWheel(Transform popups, CoinConfirmPopup coinPopup, GameObject noti, Text notiTxt)
    {
        // lsDotSprite holds DotOff at index 0 and DotOn at index 1.
        WheelSpinController wheel = Build.Popup<WheelSpinController>("LuckyWheel", popups, out Transform panel, ("meta", Build.Data("DailyWheel")),
            ("coinPopup", coinPopup), ("noti", noti), ("notiTxt", notiTxt), ("lsDotSprite", new[] { Build.Sprite("DotOff"), Build.Sprite("DotOn") }));
        GameObject loop = Build.Obj("Wheel", panel);
        List<WheelSliceItem> slices = new List<WheelSliceItem>();
        List<Image> dots = new List<Image>();
        // The wheel has 14 slices under the Wheel object, each with an icon and a coin text. A dot
        // is made in the panel for every slice, so lsReward and dot have the same length.
        for (int i = 0; i < 14; i++)
        {
            GameObject slice = Build.Obj("Slice" + (i + 1), loop.transform);
            slices.Add(Build.Add<WheelSliceItem>(slice, ("imgItem", Build.Image("SliceIcon", slice.transform)), ("coinTxt", Build.Text("SliceCoins", slice.transform))));
            dots.Add(Build.Image("Dot" + (i + 1), panel));
        }
        // The win panel starts hidden. It holds the prize text and icon that the wheel is given.
        GameObject winPanel = Build.Obj("WinPanel", panel, false);
        Build.Set(wheel, ("loop", loop), ("lsReward", slices), ("dot", dots), ("winPanel", winPanel),
            ("winPrizeTxt", Build.Text("WinPrize", winPanel.transform)), ("winImg", Build.Image("WinIcon", winPanel.transform)),
            ("txtNumberLoop", Build.Text("FreeSpins", panel)),
            ("ClaimTxt", Build.Text("SpinButton", Build.Button("BtnSpin", panel, () => wheel.Spine(0)).transform)),
            ("BtnWatch", Build.Button("BtnWatchAd", panel, wheel.Watch, "WATCH AD TO SPIN")));
        Build.Button("BtnClose", panel, wheel.Hide, "CLOSE");
        return wheel;
    }

    private static PackItemBuy Item(Transform parent, Pack pack, int number, float price, int vipPoint, GiftReceivePopup popup, ShopUI shop)
    {
        // The object's name comes from the Pack value's name. The ItemBuy records the pack,
        // amount, price and VIP points that PackItemBuy uses.
        GameObject o = Build.Obj(pack + "Item", parent);
        return Build.Add<PackItemBuy>(o, ("txtIntro", Build.Text(pack + "Intro", o.transform)), ("txtPrice", Build.Text(pack + "Price", o.transform)),
            ("itemBuy", new ItemBuy() { name = pack, number = number, price = price, VipPoint = vipPoint }), ("popup", popup), ("shopUI", shop));
    }

    /// <summary>
    /// A pack's button for diamonds, as its prefab holds it: PackItemBuy wires the press.
    /// </summary>
    private static void PackButton(string name, Transform parent, string label)
    {
        Build.Text(name + "Label", Build.Add<UIButtonSimple>(name, parent).transform, label);
    }

    /// <summary>
    /// The shop's items, indexed by ProductID as IAPManager reads them: diamonds for money (tab 0),
    /// gold for diamonds (tab 1), packs for money or diamonds (tab 3).
    /// </summary>
    private static PackItemBuy[] BuildShopItems(ShopUI shop, GridLayoutGroup[] tabs, GiftReceivePopup popup)
    {
        // The array has two fewer slots than ProductID has values. Diamond packs take indices 0 to
        // 6 and packs take (int)pack + 7; gold items are never stored here.
        PackItemBuy[] items = new PackItemBuy[Enum.GetValues(typeof(ProductID)).Length - 2];
        int[] diamonds = { 20, 110, 240, 500, 1300, 2800, 6000 };
        float[] prices = { 0.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f, 199.99f };
        for (int i = 0; i < diamonds.Length; i++)
        {
            // A per-pass copy, so each buy button passes its own diamond pack index to
            // DiamondPackID.
            int id = i;
            // VIP points use integer maths, 10 × diamonds / 20. For example, 110 gives 1100 / 20 =
            // 55 and 6000 gives 3000.
            items[i] = Item(tabs[0].transform, Pack.Diamond, diamonds[i], prices[i], 10 * diamonds[i] / 20, popup, shop);
            Build.Button("BtnBuy", items[i].transform, () => shop.DiamondPackID(id), "$" + prices[i]);
        }
        int[] gold = { 2000, 50000, 120000 };
        int[] goldPrices = { 1, 20, 45 };
        for (int i = 0; i < gold.Length; i++)
        {
            // Gold offers cost diamonds. They are built in tab 1 but not kept in items, and
            // PackButton adds no listener to their button.
            PackItemBuy item = Item(tabs[1].transform, Pack.Gold, gold[i], goldPrices[i], 0, popup, shop);
            PackButton("BtnBuy", item.transform, goldPrices[i] + " DIAMONDS");
        }
        int[] packPrices = { 49, 29, 59, 149, 199, 499, 39, 39, 299, 299, 99, 299 };
        int[] packVip = { 150, 50, 100, 300, 400, 1000, 80, 80, 600, 600, 200, 600 };
        // Each pack's price and VIP points are read at id − 9, which is (int)pack − 2. Entry k
        // therefore belongs to the pack whose value is k + 2.
        for (Pack pack = Pack.RecommentPack; pack <= Pack.EndlessPack; pack++)
        {
            // Declared inside the loop body, so each store button's lambda keeps its own id.
            int id = (int)pack + 7;
            PackItemBuy item = items[id] = Item(tabs[3].transform, pack, 0, packPrices[id - 9], packVip[id - 9], popup, shop);
            PackButton("BtnBuyWithDiamonds", item.transform, packPrices[id - 9] + " DIAMONDS");
            // Only ids up to PRODUCT_RocketBigPack get a store button as well. Later packs have
            // only the diamond button.
            if (id <= (int)ProductID.PRODUCT_RocketBigPack)
            {
                Build.Button("BtnBuyInStore", item.transform, () => shop.BtnBuy_OnClick(id), "BUY");
            }
        }
        return items;
    }

    private static VIPPopup BuildVipPopup(Transform popups)
    {
        VIPPopup vipPopup = Build.Popup<VIPPopup>("VipPopup", popups, out Transform panel);
        GameObject progress = Build.Obj("VipProgress", panel);
        // The VIP sprite and icon lists each hold ten sprites, Vip1 to Vip10 and VipIcon1 to
        // VipIcon10. The points texts and bar sit inside the VipProgress object.
        Build.Set(vipPopup, ("listVipSprite", Sprites("Vip", 10)), ("lsSpriteVipIcon", Sprites("VipIcon", 10)), ("VipProcessObj", progress),
            ("vipTitle", Build.Text("VipTitle", panel)), ("vipPoint", Build.Text("VipPointsNeeded", progress.transform)),
            ("vipProcess", Build.Text("VipPoints", progress.transform)), ("vipImgProcess", Build.Image("VipBar", progress.transform)),
            ("vipContent", Build.Text("VipBenefits", panel)), ("vipRewardGold", Build.Text("VipDailyGold", panel)),
            ("vipRewardItem", Build.Text("VipDailyItem", panel)), ("vipIcon", Build.Image("VipIcon", panel)),
            ("preBtn", Build.Button("BtnPrevVip", panel, vipPopup.PreVip, "<")), ("nextBtn", Build.Button("BtnNextVip", panel, vipPopup.NextVip, ">")),
            ("btnClaim", Build.Button("BtnClaimVip", panel, vipPopup.BtnClaim, "CLAIM DAILY REWARD")),
            ("giftRecv", Build.Message<GiftReceivePopup>("VipClaimPopup", popups)));
        Build.Button("BtnClose", panel, vipPopup.Hide, "CLOSE");
        return vipPopup;
    }

    private static SettingPopup BuildSettings(Transform popups, HomeUI home)
    {
        // The position in this array is the index OnButtonLanguage receives. The button names drop
        // spaces, so "TIENG VIET" becomes BtnTIENGVIET.
        string[] languages = { "ENGLISH", "TIENG VIET", "ESPANOL", "FRANCAIS", "DEUTSCH" };
        LanguagePopup language = Build.Popup<LanguagePopup>("LanguagePopup", popups, out Transform languagePanel);
        GameObject[] borders = new GameObject[languages.Length];
        for (int i = 0; i < languages.Length; i++)
        {
            int index = i;
            GameObject button = Build.Button("Btn" + languages[i].Replace(" ", ""), languagePanel, () => language.OnButtonLanguage(index), languages[i]);
            borders[i] = Build.Text("SelectedLanguage", button.transform, languages[i]).gameObject;
            // Only the first language's SelectedLanguage label starts visible.
            borders[i].SetActive(i == 0);
        }
        Build.Set(language, ("lsBorder", borders));
        Build.Button("BtnClose", languagePanel, language.Hide, "CLOSE");

        // The music source is added under the HomeUI object, not the popups, and loops the
        // HomeMusic clip.
        SettingPopup settings = Build.Popup<SettingPopup>("SettingPopup", popups, out Transform panel, ("languagePopup", language),
            ("bmg", Build.Add<AudioSource>("Music", home.transform, ("clip", Build.Clip("HomeMusic")), ("loop", true))));
        // Created ahead of the Set call so it can start hidden, while its VIBRATE: ON partner
        // starts visible.
        GameObject vibrateOff = Build.Button("BtnVibrateOff", panel, settings.OnVibateOnOff, "VIBRATE: OFF");
        vibrateOff.SetActive(false);
        Build.Set(settings, ("txtLevel", Build.Text("SettingLevel", panel)),
            ("btnSoundOn", Build.Button("BtnSoundOn", panel, settings.OnSounOnOff, "SOUND: ON")),
            ("btnSoundOff", Build.Button("BtnSoundOff", panel, settings.OnSounOnOff, "SOUND: OFF")),
            ("btnMusicOn", Build.Button("BtnMusicOn", panel, settings.OnMusicOnOff, "MUSIC: ON")),
            ("btnMusicOff", Build.Button("BtnMusicOff", panel, settings.OnMusicOnOff, "MUSIC: OFF")),
            ("btnVibrateOn", Build.Button("BtnVibrateOn", panel, settings.OnVibateOnOff, "VIBRATE: ON")),
            ("btnVibrateOff", vibrateOff),
            ("touchCentre", Build.Add<Image>(Build.Button("BtnTouchCentre", panel, () => settings.OnTouch(true), "TOUCH: CENTRE"))),
            ("touchOther", Build.Add<Image>(Build.Button("BtnTouchFinger", panel, () => settings.OnTouch(false), "TOUCH: FINGER"))));
        Build.Button("BtnLanguage", panel, settings.OnButtonLanguagePopupShow, "LANGUAGE");
        Build.Button("BtnClose", panel, settings.Hide, "CLOSE");
        return settings;
    }

    private static UpgradeShipUI BuildUpgradeShip(Transform popups, ShopUI shop, LoadingScene loading)
    {
        // The ShipUpgrade data is loaded twice: once kept as meta, and once parsed with
        // JsonUtility into a ShipUpgradeDataList for data.
        UpgradeShipUI upgrade = Build.Popup<UpgradeShipUI>("UpgradeShip", popups, out Transform panel, ("shopUI", shop), ("loadScene", loading),
            ("meta", Build.Data("ShipUpgrade")), ("data", JsonUtility.FromJson<ShipUpgradeDataList>(Build.Data("ShipUpgrade").text)),
            ("ShipSpriteOn", Build.Sprite("ShipButtonOn")), ("ShipSpriteOff", Build.Sprite("ShipButtonOff")), ("listSpriteShip", Sprites("Ship", 5)),
            ("popup", Build.Message<GiftReceivePopup>("UpgradeMessagePopup", popups)));
        GameObject shipView = Build.Obj("ShipView", panel);
        Image[] shipButtons = new Image[5];
        GameObject[] lights = new GameObject[5];
        // Five ship buttons, each passing its copied index to OnButtonShipOnTop. Each has a
        // SelectedShip label kept in lsLightShip.
        for (int i = 0; i < 5; i++)
        {
            int ship = i;
            GameObject button = Build.Button("Ship" + (i + 1), panel, () => upgrade.OnButtonShipOnTop(ship), "SHIP " + (i + 1));
            shipButtons[i] = Build.Add<Image>(button);
            lights[i] = Build.Text("SelectedShip", button.transform, "SHIP " + (i + 1)).gameObject;
        }
        GameObject upgradePanel = Build.Obj("UpgradePanel", panel);
        GameObject btnLevel = Build.Button("BtnUpgradeLevel", upgradePanel.transform, upgrade.OnButtonLevel, "UPGRADE LEVEL");
        GameObject btnPower = Build.Button("BtnUpgradePower", upgradePanel.transform, upgrade.OnButtonPower, "UPGRADE POWER");
        GameObject buyList = Build.Obj("BuyShip", panel);
        // Both buy buttons call BtnBuyShip, with 0 for the gold button and 1 for the store button.
        GameObject buyGold = Build.Button("BtnBuyWithGold", buyList.transform, () => upgrade.BtnBuyShip(0));
        GameObject buyStore = Build.Button("BtnBuyInStore", buyList.transform, () => upgrade.BtnBuyShip(1));
        // The lock cover and its message are children of BuyShip, alongside the two buy buttons.
        GameObject cover = Build.Image("ShipLock", buyList.transform).gameObject;
        Build.Text("ShipLockMessage", cover.transform);
        Build.Set(upgrade, ("ShipSkin", Build.Add<SpriteRenderer>("ShipSkin", shipView.transform)), ("shipObj", shipView),
            ("listButtonShip", shipButtons), ("lsLightShip", lights), ("contentPopup", (RectTransform)panel),
            ("preBtn", Build.Button("BtnPrevShip", panel, upgrade.OnButtonback, "<")), ("nextBtn", Build.Button("BtnNextShip", panel, upgrade.OnButtonNext, ">")),
            ("tryNow", Build.Button("BtnTryNow", panel, upgrade.OnButtonTry, "TRY NOW")),
            ("btnLevel", btnLevel), ("levelTxt", Build.Text("LevelUpgradePrice", btnLevel.transform)), ("levelImg", Build.Image("LevelGold", btnLevel.transform).gameObject),
            ("btnPower", btnPower), ("powerTxt", Build.Text("PowerUpgradePrice", btnPower.transform)), ("powerImg", Build.Image("PowerGold", btnPower.transform).gameObject),
            ("lsUpgradeLevel", Objects("LevelBar", upgradePanel.transform, 13)), ("lsUpgradePower", Objects("PowerBar", upgradePanel.transform, 17)),
            ("BtnBuyList", buyList), ("upgradePanel", upgradePanel), ("coverImg", cover),
            ("buyGoldTxt", Build.Text("BuyGoldPrice", buyGold.transform)), ("buyIAPTxt", Build.Text("BuyStorePrice", buyStore.transform)));
        Build.Button("BtnClose", panel, upgrade.Hide, "CLOSE");
        return upgrade;
    }
}
