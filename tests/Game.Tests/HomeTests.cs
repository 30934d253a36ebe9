/*
 * The Home scene's jobs as the player does them: the wallet and pages, the stage map and what
 * comes before play, daily gift, achievements and missions, settings, ship upgrades, the shop,
 * VIP, the daily wheel, PvP, boss and endless modes, and leaving the game.
 */
using System;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Home tests' helpers: saved data set up before a start, typed commands, a new day.
/// </summary>
public abstract class HomeTest : GameTest
{
    /// <summary>
    /// Starts Home with this wallet and reached level saved, as a returning player.
    /// </summary>
    protected void StartWith(int coins = 0, int diamonds = 0, int level = 1)
    {
        // Home is started once so the values below are set on a running game. Coins and diamonds
        // are saved by SaveLocal and the level separately by SaveLocalGameData, so leaving out
        // either save would lose that value at the Restart.
        Start();
        Player.TotalCoin = coins;
        Player.TotalDiamond = diamonds;
        DataController.Instance.SaveLocal();
        Data.CurrentLevel = level;
        DataController.Instance.SaveLocalGameData();
        // Home reads the saved values back only on this restart. Checks made before it would see a
        // wallet set in memory, not one loaded the way a returning player's is.
        Restart();
    }

    /// <summary>
    /// Starts the scene and waits for the opening fade and slide, as a player would.
    /// </summary>
    protected new void Start(string scene = "Home")
    {
        base.Start(scene);
        // One second covers the opening animation. A tap sent sooner could reach a screen that is
        // still moving in.
        Wait(1);
    }

    /// <summary>
    /// Declared with new, so it hides the base method rather than overriding it. Only calls made
    /// through HomeTest or a subclass get the one-second wait after the scene restarts.
    /// </summary>
    protected new void Restart(string scene = "Home")
    {
        base.Restart(scene);
        Wait(1);
    }

    /// <summary>
    /// The game started again on a later day (the saved date is another one).
    /// </summary>
    protected void RestartNextDay()
    {
        // Any saved "DMY" value that differs from today's works here. A fixed past day never
        // matches the clock, so Home treats the start as a new day. That resets once-a-day state
        // such as the daily gift, mission counts and free wheel spins.
        PlayerPrefs.SetString("DMY", "1/1/2000");
        Restart();
    }

    /// <summary>
    /// Commands run in the order given. Their printed output goes to TextWriter.Null and is
    /// dropped, so the tests check results through Screen instead.
    /// </summary>
    protected static void Type(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Execute(command, TextWriter.Null);
        }
    }

    /// <summary>
    /// "Type#N" naming the active component of that type on the named object, as tap takes it.
    /// </summary>
    protected static string Nth<T>(string objectName) where T : Component
    {
        // N is the position, in the FindObjectsOfType array, of the first component whose object
        // has that name. FindObjectsOfType only returns active objects. For example, if two
        // GiftReceivePopup components are found and the one on ShopPopup comes second, the result
        // is "GiftReceivePopup#1". If no object has the name, FindIndex gives -1 and the result
        // ends in "#-1".
        return typeof(T).Name + "#" + Array.FindIndex(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == objectName);
    }

    protected static void Paid(Action purchases)
    {
        // The current payment delegate is kept so it can be put back. While the action runs, every
        // product charge succeeds.
        Func<Product, bool> charge = StandInStore.ChargePayment;
        StandInStore.ChargePayment = p => true;
        try
        {
            purchases();
        }
        finally
        {
            // The delegate is restored in finally, so an assertion that throws inside the action
            // still leaves later purchases charged as before.
            StandInStore.ChargePayment = charge;
        }
    }

    protected static string Scene
    {
        // The active scene name shows whether a tap loaded Game, Try, Boss, Endless or the editor,
        // or left the player on Home.
        get { return SceneManager.GetActiveScene().name; }
    }
}

public class HomeTests : HomeTest
{
    [Fact]
    public void StartShowsTheWalletAndPagesFollowSwipesAndTabs()
    {
        StartWith(coins: 1500, diamonds: 12);
        // The wallet prints with thousands grouping, so 1500 coins reads "1,500".
        Assert.Contains("Coins: 1,500", Screen());
        Assert.Contains("Diamonds: 12", Screen());
        Assert.Contains("Stars: 0", Screen());
        Assert.Contains("SelectedTab: CAMPAIGN", Screen());
        Assert.Contains("BtnStageLabel: CAMPAIGN", Screen("MainMenuUI"));

        // A leftward drag from x 600 to x 200 moves one page toward SHOP. The begin and end drag
        // handlers are tapped between the pointer commands, so each handler runs with the pointer
        // where the drag puts it.
        Type("touch 600 640");
        Tap("MainMenuUI.OnBeginDrag");
        Type("drag 200 640");
        Tap("MainMenuUI.OnEndDrag");
        Type("release");
        // The slide takes time; waiting 1.1 seconds lets the Screens container reach its final
        // position before it is checked.
        Wait(1.1f);
        Assert.Contains("SelectedTab: SHOP", Screen());
        // The last argument is decimal precision, so the position must round to -850.0.
        Assert.Equal(-850f, GameObject.Find("Screens").transform.localPosition.x, 1);

        // Shop is index 3 elsewhere in these tests. Both checked positions fit x = 1700 − 850 ×
        // index: index 0 gives 1700 and index 3 gives −850.
        Tap("HomeBottomBar.SwitchScreen", 0);
        Wait(1.1f);
        Assert.Contains("SelectedTab: MISSIONS", Screen());
        Assert.DoesNotContain("SelectedTab: SHOP", Screen());
        Assert.Equal(1700f, GameObject.Find("Screens").transform.localPosition.x, 1);
        Tap("HomeUI.HideTopBar");
        // GameObject.Find skips inactive objects, so a null result shows the sub top bar was
        // deactivated.
        Assert.Null(GameObject.Find("SubTopBar"));
        NoErrors();
    }

    [Fact]
    public void StageMapPicksALevelAndModeAndPlaysOnlyAPassedModesNext()
    {
        Start();
        // The stage map slides in; the half-second wait lets its level buttons become tappable.
        Tap("CampaignScreen.OnButtonStage");
        Wait(0.5f);
        Assert.Contains("Level20Label: 20", Screen("StageUI"));
        // Button index 1 opens the second level, shown as LEVEL 1-2. Its reward doubles from 600
        // on EASY to 1200 on NORMAL.
        Tap("UIButtonSimple#1.OnPointerClick");
        Assert.Contains("LevelTitle: LEVEL 1-2", Screen("LevelInfoPopup"));
        Assert.Contains("Mode: EASY", Screen("LevelInfoPopup"));
        Assert.Contains("Reward: REWARD: 600", Screen("LevelInfoPopup"));

        Tap("LevelInfoPopup.OnArrowButton", 1);
        Assert.Contains("Mode: NORMAL", Screen("LevelInfoPopup"));
        Assert.Contains("Reward: REWARD: 1200", Screen("LevelInfoPopup"));
        // NORMAL is refused until the harder mode is passed. The message shows and the scene stays
        // Home.
        Tap("LevelInfoPopup.OnPlay");
        Assert.Contains("MessagePopupMessage: Please pass Medium Mode first!", Screen());
        Assert.Equal("Home", Scene);

        Tap("LevelInfoPopup.OnArrowButton", -1);
        NoErrors();
        // Back on EASY, play loads Game with level 2, which is one more than the button index.
        Tap("LevelInfoPopup.OnPlay");
        Assert.Equal("Game", Scene);
        Assert.Equal(2, Global.Instance.Level);
        Assert.Equal(GameMode.Easy, Global.Instance.Mode);
        Assert.Equal(GameType.Campaign, Global.Instance.Type);
    }

    [Fact]
    public void PowerUpsAndTryShipsCostCoinsOrAnAdBeforePlay()
    {
        // With 4000 coins, the first power-up at 800 leaves 4000 − 800 = 3200.
        StartWith(coins: 4000);
        Tap("CampaignScreen.OnButtonStage");
        Wait(0.5f);
        Tap("UIButtonSimple#0.OnPointerClick");
        Tap("LevelInfoPopup.OnButtonItemStart", 0);
        Assert.Contains("BuyPopupMessage: UpPower : 800", Screen());
        Tap("CoinConfirmPopup.OnButtonYes");
        Assert.Contains("Coins: 3,200", Screen());
        // The bought power-up is used for this play rather than stocked. Its count stays 0 while
        // SpecialItemsUsed[0] becomes 1.
        Assert.Contains("UpPowerCount: 0", Screen());
        Assert.Equal(1, Player.SpecialItemsUsed[0]);

        // The second power-up costs more than the 3200 coins left, so confirming it is refused and
        // the wallet is unchanged.
        Tap("LevelInfoPopup.OnButtonItemStart", 1);
        Tap("CoinConfirmPopup.OnButtonYes");
        Assert.Contains("MessagePopupMessage: Your coin don't enough !", Screen());
        Assert.Contains("Coins: 3,200", Screen());

        Tap("LevelInfoPopup.OnButtonShip");
        // Ship index 4 is labelled "Ship 5". Buying it for 3000 leaves 3200 − 3000 = 200 coins and
        // makes it the ship to use.
        Tap("LevelInfoPopup.OnButtonShipOnclick", 4);
        Assert.Contains("BuyPopupMessage: Ship 5 : 3000", Screen());
        Tap("CoinConfirmPopup.OnButtonYes");
        Assert.Contains("Coins: 200", Screen());
        Assert.Equal(4, Global.Instance.ShipIDToUse);

        Tap("LevelInfoPopup.OnButtonShipOnclick", 3);
        // For ship index 3 the No button offers a video ad. Choosing it selects the ship without
        // spending coins.
        Assert.Contains("BtnNoLabel: Video ads", Screen());
        Tap("CoinConfirmPopup.OnButtonNo");
        // A short wait lets the ad's result arrive before the chosen ship is read.
        Wait(0.2f);
        Assert.Equal(3, Global.Instance.ShipIDToUse);
        Assert.Contains("TryShip5Count: 1", Screen());
        Assert.Equal("Ship4", GameObject.Find("ShipIcon").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.DoesNotContain("BuyPopupMessage", Screen());
        Assert.Contains("Coins: 200", Screen());

        // Deselecting the try ship gives its try back, and the first ship flies again.
        Tap("LevelInfoPopup.OnButtonShipOnclick", 3);
        Assert.Contains("TryShip4Count: 1", Screen());
        Assert.Equal(0, Global.Instance.ShipIDToUse);
        NoErrors();
    }

    [Fact]
    public void DailyGiftOnceADayAchievementsPayDiamondsMissionsAreKept()
    {
        Start();
        Tap("CampaignScreen.OnButtonDailyGift");
        // The first gift icon pays 1000 coins. A second tap on it, or a tap on the next day's
        // icon, adds nothing the same day.
        Tap("DailyGiftIcon#0.OnButtonDailyGift");
        Assert.Contains("ReceivedAmount: 1000", Screen());
        Assert.Contains("Coins: 1,000", Screen());
        Tap("DailyGiftIcon#0.OnButtonDailyGift");
        Tap("DailyGiftIcon#1.OnButtonDailyGift");
        Assert.Contains("Coins: 1,000", Screen());

        Tap("HomeUI.OnUpgradeShipShow");
        // One level upgrade counts toward the ship-upgrade mission. Its price of 1000 spends the
        // whole gift, which is why the wallet reads 0 after the restart.
        Tap("UpgradeShipUI.OnButtonLevel");
        Assert.Contains("MissionShipUpgrades: 1", Screen());

        // A restart on the same day keeps the mission count and the gift's claimed state.
        Restart();
        Assert.Contains("MissionShipUpgrades: 1", Screen());
        Tap("CampaignScreen.OnButtonDailyGift");
        Assert.Contains("Claimed: CLAIMED", Screen("DailyGiftPopup"));
        Tap("DailyGiftIcon#1.OnButtonDailyGift");
        Assert.Contains("Coins: 0", Screen());
        // Achievement item 10 is complete at 1/1. Claiming it pays one diamond and moves it to its
        // next goal of 0/5, so a second claim pays nothing.
        Tap("Achievement.AchievementShow", true);
        Assert.Contains("AchievementProgress: 1/1", Screen("AchievementTaskItem#10"));
        Tap("AchievementTaskItem#10.BtnRecvDiamond_Onclick");
        Assert.Contains("Diamonds: 1", Screen());
        Assert.Contains("AchievementProgress: 0/5", Screen("AchievementTaskItem#10"));
        Tap("AchievementTaskItem#10.BtnRecvDiamond_Onclick");
        Assert.Contains("Diamonds: 1", Screen());

        RestartNextDay();
        // On a new day the mission count starts again from 0. The next gift icon becomes today's
        // and gives one UpPower.
        Assert.Contains("MissionShipUpgrades: 0", Screen());
        Tap("CampaignScreen.OnButtonDailyGift");
        Assert.Contains("TodayLight: TODAY", Screen("DailyGiftIcon#1"));
        Tap("DailyGiftIcon#1.OnButtonDailyGift");
        Assert.Equal(1, Player.SpecialItems[(int)ItemType.UpPower]);
        NoErrors();
    }

    [Fact]
    public void SettingsAreKeptAcrossStartsAndALanguageIsChosen()
    {
        Start();
        Tap("HomeUI.OnSettingPopupShow");
        Assert.Contains("BtnSoundOnLabel: SOUND: ON", Screen("SettingPopup"));
        Assert.Contains("BtnMusicOnLabel: MUSIC: ON", Screen("SettingPopup"));
        // Sound and music are turned off and touch-centre control is turned on. The restart shows
        // that all three were saved, with music volume at 0.
        Tap("SettingPopup.OnSounOnOff");
        Tap("SettingPopup.OnMusicOnOff");
        Tap("SettingPopup.OnTouch", true);

        Restart();
        Tap("HomeUI.OnSettingPopupShow");
        Assert.Contains("BtnSoundOffLabel: SOUND: OFF", Screen("SettingPopup"));
        Assert.Contains("BtnMusicOffLabel: MUSIC: OFF", Screen("SettingPopup"));
        Assert.Equal(0, GameObject.Find("Music").GetComponent<AudioSource>().volume);
        Assert.True(Global.Instance.isTouchCentre);

        Tap("SettingPopup.OnButtonLanguagePopupShow");
        Tap("LanguagePopup.OnButtonLanguage", 3);
        // Filtering down to SelectedLanguage lines shows that exactly one language is marked after
        // the player picks index 3.
        string[] selected = Screen("LanguagePopup").Split('\n').Where(l => l.StartsWith("SelectedLanguage")).ToArray();
        Assert.Equal(new[] { "SelectedLanguage: FRANCAIS" }, selected);
        NoErrors();
    }

    [Fact]
    public void ShipsUpgradeAndBuyForGoldRefusedWhenShortOrLockedAndTryLoadsGame()
    {
        // 25000 coins and level 4 reached. Two level upgrades cost 4000 in total, leaving 21,000.
        StartWith(coins: 25000, level: 4);
        Tap("HomeUI.OnUpgradeShipShow");
        Assert.Contains("LevelUpgradePrice:    1000", Screen());
        Tap("UpgradeShipUI.OnButtonLevel");
        Tap("UpgradeShipUI.OnButtonLevel");
        Assert.Contains("Coins: 21,000", Screen());
        // The next upgrade needs level 6 reached, so a third tap charges nothing.
        Assert.Contains("LevelUpgradePrice:   Request lv 6", Screen());
        Tap("UpgradeShipUI.OnButtonLevel");
        Assert.Contains("Coins: 21,000", Screen());

        Tap("UpgradeShipUI.OnButtonShipOnTop", 3);
        // Ship index 3 sells for 20000 gold, leaving 21000 − 20000 = 1000 coins. ShipID[3] set to
        // 1 marks it as owned.
        Assert.Contains("BuyGoldPrice: Buy : 20000", Screen());
        Tap("UpgradeShipUI.BtnBuyShip", 0);
        Assert.Contains("UpgradeMessagePopupMessage: You got ship 4 !!!", Screen());
        Assert.Contains("Coins: 1,000", Screen());
        Assert.Equal(1, Player.ShipID[3]);

        Tap("UpgradeShipUI.OnButtonShipOnTop", 4);
        // Ship index 4 is sold for diamonds, and this wallet holds none, so ShipID[4] stays 0.
        Tap("UpgradeShipUI.BtnBuyShip", 0);
        Assert.Contains("UpgradeMessagePopupMessage: Your diamond don't enough !", Screen());
        Assert.Equal(0, Player.ShipID[4]);
        Tap("UpgradeShipUI.OnButtonShipOnTop", 2);
        // The remaining 1000 coins go on ship index 2's upgrades, after which its level price
        // reads 2000.
        Tap("UpgradeShipUI.OnButtonPower");
        Tap("UpgradeShipUI.OnButtonLevel");
        Assert.Contains("Coins: 0", Screen());
        Assert.Contains("LevelUpgradePrice:    2000", Screen());
        Assert.Contains("UpgradeMessagePopupMessage: Your diamond don't enough !", Screen());

        Tap("UpgradeShipUI.OnButtonShipOnTop", 4);
        NoErrors();
        // Try works on the unowned ship index 4. It loads Game as a Try run with that ship.
        Tap("UpgradeShipUI.OnButtonTry");
        Assert.Equal("Game", Scene);
        Assert.Equal(GameType.Try, Global.Instance.Type);
        Assert.Equal(4, Global.Instance.ShipIDToUse);
    }

    [Fact]
    public void ShopTabsSellPacksForDiamondsAndRefuseUnpaidStorePacks()
    {
        StartWith(diamonds: 100);
        // Tab index 3 of the bottom bar opens the shop, which begins on its diamond page.
        Tap("HomeBottomBar.SwitchScreen", 3);
        Assert.Contains("DiamondIntro: Buy 20 Diamond", Screen("ShopUI"));
        Tap("ShopUI.OnButtonTab", 3);
        Assert.DoesNotContain("DiamondIntro", Screen("ShopUI"));
        Assert.Contains("PowerPackIntro: Buy PowerPack", Screen("ShopUI"));

        // Pack 6 gives 10 UpPower for diamonds: 100 − 61 = 39 diamonds spent.
        Tap("PackItemBuy#6.BtnBuy_OnClick");
        Assert.Contains("ShopPopupMessage: Would you want to buy :       10 UpPower", Screen());
        Tap(Nth<GiftReceivePopup>("ShopPopup") + ".OnButtonYes");
        Assert.Contains("Diamonds: 61", Screen());
        Assert.Equal(10, Player.SpecialItems[(int)ItemType.UpPower]);

        // 61 diamonds are too few for pack 5. After the refusal is closed, the shop is back on its
        // diamond page.
        Tap("PackItemBuy#5.BtnBuy_OnClick");
        Assert.Contains("ShopPopupMessage: Your diamond don't enough !", Screen());
        Tap(Nth<GiftReceivePopup>("ShopPopup") + ".OnButtonYes");
        Assert.Contains("DiamondIntro: Buy 20 Diamond", Screen("ShopUI"));
        Assert.Contains("Diamonds: 61", Screen());

        Tap("ShopUI.OnButtonTab", 3);
        // Store pack 9 is bought outside Paid, so its payment is not charged and neither coins nor
        // diamonds change.
        Tap("ShopUI.BtnBuy_OnClick", 9);
        Assert.Contains("ShopPopupMessage: Would you want to buy :  | 1 UpPower , 9999 Gold , 9 Diamond", Screen());
        Tap(Nth<GiftReceivePopup>("ShopPopup") + ".OnButtonYes");
        Assert.Contains("Coins: 0", Screen());
        Assert.Contains("Diamonds: 61", Screen());

        // A gold pack's own button sells it.
        Tap("ShopUI.OnButtonTab", 1);
        // Nth picks the first active BtnBuy, the gold page's own button. The 2000 gold costs one
        // diamond, taking 61 to 60.
        Tap(Nth<UIButtonSimple>("BtnBuy") + ".OnPointerClick");
        Assert.Contains("ShopPopupMessage: Would you want to buy :       2000 Gold", Screen());
        Tap(Nth<GiftReceivePopup>("ShopPopup") + ".OnButtonYes");
        Assert.Contains("Coins: 2,000", Screen());
        Assert.Contains("Diamonds: 60", Screen());
        NoErrors();
    }

    [Fact]
    public void VipPointsBecomeLevelsWithTheirGiftOnceAndTheDailyRewardIsClaimed()
    {
        Start();
        Tap("HomeBottomBar.SwitchScreen", 3);
        // Inside Paid every store charge succeeds. Diamond pack 2 alone reaches VIP 1, and pack 0
        // adds more diamonds.
        Paid(() =>
        {
            Tap("ShopUI.DiamondPackID", 2);
            Assert.Contains("VipLevelUpPopupMessage:  Congratulations you up to  | Vip 1: 9000", Screen());
            Assert.Contains("VipLevel: VIP 1", Screen());
            Tap("ShopUI.DiamondPackID", 0);
        });
        Assert.Contains("Coins: 9,000", Screen());
        Assert.Contains("Diamonds: 260", Screen());

        Tap("VipController.ShowPopup");
        Assert.Contains("VipTitle: VIP 1", Screen("VIPPopup"));
        // VIP 1's page shows points toward the next level. VIP 2's page, not yet reached, shows
        // none.
        Assert.Contains("VipPoints: 30/200", Screen("VIPPopup"));
        Tap("VIPPopup.NextVip");
        Assert.Contains("VipTitle: VIP 2", Screen("VIPPopup"));
        Assert.DoesNotContain("VipPoints", Screen("VIPPopup"));
        Tap("VIPPopup.PreVip");
        // VIP 1's daily reward is one Shield and 1000 gold: 9000 + 1000 = 10,000 coins. Its claim
        // button then goes away and stays gone after a same-day restart.
        Tap("VIPPopup.BtnClaim");
        Assert.Contains("VipClaimPopupMessage: You got 1 Shield and 1000 Gold", Screen());
        Tap(Nth<GiftReceivePopup>("VipClaimPopup") + ".OnButtonOK");
        Assert.Contains("Coins: 10,000", Screen());
        Assert.Equal(1, Player.SpecialItems[(int)ItemType.Shield]);
        Assert.DoesNotContain("CLAIM DAILY REWARD", Screen("VIPPopup"));

        Restart();
        Assert.Contains("VipLevel: VIP 1", Screen());
        Tap("VipController.ShowPopup");
        Assert.DoesNotContain("CLAIM DAILY REWARD", Screen("VIPPopup"));
        NoErrors();
    }

    /// <summary>
    /// The prize the wheel shows was added to the wallet (coins, diamonds, items) as it was before.
    /// </summary>
    private static void AssertWheelPaid(int[] before)
    {
        // true includes inactive children, so the prize text is found even while its object is
        // hidden. Split on spaces with empty entries removed, word 4 is the amount and word 5 is
        // the kind.
        string[] prize = Commands.Find("WheelSpinController").GetComponentsInChildren<UnityEngine.UI.Text>(true)
            .First(t => t.name == "WinPrize").text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int[] expected = (int[])before.Clone();
        // The index follows the Wallet layout. Gold maps to 0, Diamond to 1, and an item to 2 plus
        // its ItemType value. For example, if word 4 is "500" and word 5 is "Gold", expected[0]
        // grows by 500. A kind that is not an ItemType name makes Enum.Parse throw.
        expected[prize[5] == "Gold" ? 0 : prize[5] == "Diamond" ? 1 : 2 + (int)Enum.Parse(typeof(ItemType), prize[5])] += int.Parse(prize[4]);
        Assert.Equal(expected, Wallet());
    }

    private static int[] Wallet()
    {
        // The layout is coins, diamonds, then SpecialItems in index order, which the tests read by
        // (int)ItemType.
        return new[] { Player.TotalCoin, Player.TotalDiamond }.Concat(Player.SpecialItems).ToArray();
    }

    [Fact]
    public void WheelCountsFreeSpinsDownRefillsThemDailyAndSpinsAfterAnAd()
    {
        Start();
        Tap("CampaignScreen.OnButtonWheel");
        Assert.Contains("FreeSpins: 5", Screen("WheelSpinController"));
        // A free spin counts down from 5 to 4 as soon as it starts. The wallet is recorded after
        // that and checked nine seconds later, once the wheel has stopped.
        Tap("WheelSpinController.Spine", 0);
        Assert.Contains("FreeSpins: 4", Screen("WheelSpinController"));
        int[] wallet = Wallet();
        Wait(9);
        AssertWheelPaid(wallet);
        Assert.Contains("SpinButton: 00:", Screen("WheelSpinController"));

        wallet = Wallet();
        // During the countdown shown on the button, a spin pays nothing and uses no free spin.
        Tap("WheelSpinController.Spine", 0);
        Wait(9);
        Assert.Contains("FreeSpins: 4", Screen("WheelSpinController"));
        Assert.Equal(wallet, Wallet());

        // After the ad a spin pays a prize without using a free spin, so the count stays 4.
        Tap("WheelSpinController.Watch");
        Wait(0.2f);
        Assert.DoesNotContain("WATCH AD", Screen("WheelSpinController"));
        Wait(9);
        Assert.Contains("FreeSpins: 4", Screen("WheelSpinController"));
        AssertWheelPaid(wallet);

        // A new day refills the free spins to 5 and clears the countdown.
        RestartNextDay();
        Tap("CampaignScreen.OnButtonWheel");
        Assert.Contains("FreeSpins: 5", Screen("WheelSpinController"));
        Assert.Contains("SpinButton: CLAIM", Screen("WheelSpinController"));
        NoErrors();
    }

    /// <summary>
    /// Runs the loop until Game loads; true when the PvP screen showed the text before that.
    /// </summary>
    private bool ShownUntilGameLoads(string text)
    {
        bool shown = false;
        // Stepping stops once Game loads or after 300 frames, so the test cannot hang. The text is
        // checked on every frame before each step and ORed in. The result is false if it never
        // showed, even when Game loaded, so callers assert the scene separately.
        for (int frame = 0; frame < 300 && Scene == "Home"; frame++)
        {
            shown |= Screen("PvpPopup").Contains(text);
            Host.Step();
        }
        return shown;
    }

    [Fact]
    public void PvpMatchesAndCreatedRoomsLoadGameWithTheirRivals()
    {
        Start();
        Tap("CampaignScreen.OnButtonPVP");
        Wait(0.5f);
        Tap("PvpPopup.On1vs2Button");
        // A 1vs2 search shows its second slot as searching before any rival is ready.
        Assert.Contains("Slot2: SEARCHING...", Screen("PvpPopup"));
        Assert.DoesNotContain("Rival1", Screen("PvpPopup"));
        NoErrors();
        Assert.True(ShownUntilGameLoads("Rival2: RIVAL 2 READY"));
        Assert.Equal("Game", Scene);
        Assert.Equal(2, Global.Instance.NumPvpPlayers);

        // Left while rivals load, the search starts afresh.
        Restart();
        Tap("CampaignScreen.OnButtonPVP");
        Wait(0.5f);
        Tap("PvpPopup.On1vs2Button");
        // Backing out once a rival is ready and starting 1vs1 loads Game with one PvP player. The
        // count is not carried over from the 1vs2 search that was left.
        WaitUntil(() => Screen("PvpPopup").Contains("READY"), 5);
        Tap("PvpPopup.OnButtonBack");
        Wait(0.5f);
        Tap("CampaignScreen.OnButtonPVP");
        Wait(0.5f);
        Tap("PvpPopup.On1vs1Button");
        WaitUntil(() => Scene == "Game", 5);
        Assert.Equal(1, Global.Instance.NumPvpPlayers);

        Restart();
        Tap("CampaignScreen.OnButtonPVP");
        Wait(0.5f);
        // A created 1vs1 room has no second slot and reports its one rival ready before Game
        // loads.
        Tap("PvpPopup.OnCreatRomm1vs1Button");
        Assert.Contains("CreateRoomTitle: ROOM CREATED, WAITING FOR RIVALS...", Screen("PvpPopup"));
        Assert.DoesNotContain("Slot2", Screen("PvpPopup"));
        Assert.True(ShownUntilGameLoads("Rival1: RIVAL 1 READY"));
        Assert.Equal("Game", Scene);
        Assert.Equal(1, Global.Instance.NumPvpPlayers);
    }

    [Fact]
    public void BossAndEndlessModesLoadGame()
    {
        Start();
        Tap("CampaignScreen.OnButtonStage");
        Wait(0.5f);
        Tap("StageUI.OnBossSelect");
        Assert.Contains("BossTitle: BOSS 1 - EASY", Screen("StageUI"));
        // Boss button index 2 is BOSS 3 and mode index 1 is NORMAL. Fight passes both to Game.
        Tap("BossModeUI.OnBossButton", 2);
        Tap("BossModeUI.OnModeButton", 1);
        Assert.Contains("BossTitle: BOSS 3 - NORMAL", Screen("StageUI"));
        NoErrors();
        Tap("BossModeUI.OnFight");
        Assert.Equal("Game", Scene);
        Assert.Equal(GameType.Boss, Global.Instance.Type);
        Assert.Equal(3, Global.Instance.BossNumber);
        Assert.Equal(GameMode.Normal, Global.Instance.Mode);

        Restart();
        Tap("CampaignScreen.OnButtonStage");
        Wait(0.5f);
        // Endless play starts from the same level popup as campaign play, but the run loads as
        // Endless.
        Tap("StageUI.OnEndlessSelect");
        Assert.Contains("BtnPlayLabel: PLAY", Screen("LevelInfoPopup"));
        Tap("LevelInfoPopup.OnPlay");
        Assert.Equal("Game", Scene);
        Assert.Equal(GameType.Endless, Global.Instance.Type);
    }

    [Fact]
    public void EscapeAsksToQuitRateButtonsLogAndTheWaveEditorOpens()
    {
        Start();
        // The Escape key opens the quit question, and Yes sets Application.QuitRequested.
        Type("key Escape");
        Assert.Contains("ExitPopupMessage: Do you want to quit game ? ", Screen());
        Tap(Nth<SimplePopup>("ExitPopup") + ".OnButtonYes");
        Assert.True(Application.QuitRequested);

        Restart();
        // The count of events already logged is taken first, so only events from the rate buttons
        // are compared.
        int logged = FirebaseAnalytics.LoggedEvents.Count;
        Tap("HomeUI.ShowRateGame");
        Assert.Contains("RateMessage: ENJOYING THE GAME? RATE US!", Screen());
        Tap("HomeUI.OnRateMeButton");
        Assert.DoesNotContain("RateMessage", Screen());
        Tap("HomeUI.OnDislikeButton");
        Tap("HomeUI.OnNoThanks");
        // Each button's code is the single character after "rate_dialog_ev_btn_clk:". Rate me logs
        // 3, dislike logs 1 and no thanks logs 2, in the order tapped.
        Assert.Equal(new[] { "3", "1", "2" }, FirebaseAnalytics.LoggedEvents.Skip(logged).Where(e => e.Name == "rate_dialog_ev")
            .Select(e => e.ParameterValue.Split("rate_dialog_ev_btn_clk:")[1].Substring(0, 1)));
        NoErrors();
        // EnterLevelEditor leaves Home for the WavePatternEditor scene.
        Tap("WaitScene.EnterLevelEditor");
        Assert.Equal("WavePatternEditor", Scene);
    }
}
