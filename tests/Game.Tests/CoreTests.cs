/*
 * The shared services under the Home jobs: saved data across starts, the reward kinds, the ad
 * reward handed to the screen that asked, and purchases granted only when paid.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the Home scene through the HomeTest helpers and checks two things: the text the screen
/// shows, and the PlayerData and GameData read back after Restart, which starts afresh but keeps
/// the saved data. Rewards are reached both by tapping handlers and by direct calls such as
/// HomeUI.CheckRewardType and the ad manager's Show.
/// </summary>
public class CoreTests : HomeTest
{
    [Fact]
    public void SavedDataSurvivesARestart()
    {
        Start();
        Tap("CampaignScreen.OnButtonDailyGift");
        Tap("DailyGiftIcon#0.OnButtonDailyGift");
        Tap("HomeUI.OnSettingPopupShow");
        Tap("SettingPopup.OnSounOnOff");

        Restart();
        // The later reward test shows a fresh start at 0 coins, so these 1,000 come from the daily
        // gift tapped before the restart.
        Assert.Contains("Coins: 1,000", Screen());
        Tap("HomeUI.OnSettingPopupShow");
        Assert.Contains("BtnSoundOffLabel: SOUND: OFF", Screen("SettingPopup"));
        Assert.Equal(new[] { 1, 1, 1, 0, 0 }, Player.ShipID);
        Assert.Equal(1, Data.CurrentLevel);
        NoErrors();
    }

    [Fact]
    public void CheckRewardTypeGrantsEachKindAndSavesIt()
    {
        Start();
        HomeUI.Instance.CheckRewardType(new MissonItemReward("Gold", 1500));
        HomeUI.Instance.CheckRewardType(new MissonItemReward("Diamond", 7));
        HomeUI.Instance.CheckRewardType(new MissonItemReward("Ship", 4));
        // The lowercase kind lands in SpecialItems slot 4 with its count of 2, as the check after
        // the restart shows. "None" leaves every total unchanged.
        HomeUI.Instance.CheckRewardType(new MissonItemReward("rocket", 2));
        HomeUI.Instance.CheckRewardType(new MissonItemReward("None", 9));
        Assert.Contains("Coins: 1,500", Screen());
        Assert.Contains("Diamonds: 7", Screen());

        // Checks the saved values after the restart, not only the screen, so each kind must have
        // been saved when it was granted.
        Restart();
        Assert.Equal(1500, Player.TotalCoin);
        Assert.Equal(7, Player.TotalDiamond);
        Assert.Equal(1, Player.ShipID[4]);
        Assert.Equal(new[] { 0, 0, 0, 0, 2, 0 }, Player.SpecialItems);
    }

    /// <summary>
    /// WatchVideoAdsIndex chooses which screen gets the reward. Show is queued on the main-thread
    /// dispatcher instead of being called, so the two frames stepped here are what run it.
    /// </summary>
    private static void WatchAd(int screen)
    {
        Global.Instance.WatchVideoAdsIndex = screen;
        UnityMainThreadDispatcher.Instance().Enqueue(UnitySingletonPersistent<AdManager>.Instance.Show);
        Host.Step();
        Host.Step();
    }

    [Fact]
    public void TheAdRewardReachesTheScreenThatAsked()
    {
        Start();
        Tap("CampaignScreen.OnButtonStage");
        Wait(0.5f);
        Tap("UIButtonSimple#0.OnPointerClick");
        Tap("LevelInfoPopup.OnButtonShip");
        Tap("LevelInfoPopup.OnButtonShipOnclick", 3);
        Assert.Contains("BtnNoLabel: Video ads", Screen());

        // Each index rewards only its own screen. Index 2 gives the ship chosen in LevelInfoPopup
        // (3) and leaves the wheel flag unset, 1 sets the wheel's flag, 3 sets ResultUI's, and 4
        // sets the ship's revival flag. Each flag is checked false just before its own ad.
        WatchAd(2);
        Assert.DoesNotContain("BuyPopupMessage", Screen());
        Assert.Equal(3, Global.Instance.ShipIDToUse);
        Assert.False(WheelSpinController.Instance.isSpineWatch);
        WatchAd(1);
        Assert.True(WheelSpinController.Instance.isSpineWatch);
        Assert.False(ResultUI.isWatchAds);
        WatchAd(3);
        Assert.True(ResultUI.isWatchAds);
        Assert.False(PlayerAircraft.isRelife);
        WatchAd(4);
        Assert.True(PlayerAircraft.isRelife);
        NoErrors();
    }

    [Fact]
    public void PurchasesChangeNothingUnpaidAndGrantThePackWhenPaid()
    {
        StartWith(level: 4);
        Tap("HomeBottomBar.SwitchScreen", 3);
        Tap("ShopUI.DiamondPackID", 0);
        Tap("HomeUI.OnUpgradeShipShow");
        Tap("UpgradeShipUI.OnButtonShipOnTop", 3);
        Tap("UpgradeShipUI.BtnBuyShip", 1);
        // Before the paid purchase, the diamond pack and the ship purchase leave diamonds, ship
        // 3's ownership and VIP points all at 0.
        Assert.Equal(0, Player.TotalDiamond);
        Assert.Equal(0, Player.ShipID[3]);
        Assert.Equal(0, Player.vipPoint);

        Tap("UpgradeShipUI.Hide");
        Tap("ShopUI.OnButtonTab", 3);
        Tap("ShopUI.BtnBuy_OnClick", 9);
        // Only this purchase goes through Paid. It grants coins, diamonds, one UpPower item and
        // 150 VIP points, which the screen shows as VIP 1.
        Paid(() => Tap(Nth<GiftReceivePopup>("ShopPopup") + ".OnButtonYes"));
        Assert.Contains("Coins: 18,999", Screen());
        Assert.Contains("Diamonds: 9", Screen());
        Assert.Equal(1, Player.SpecialItems[(int)ItemType.UpPower]);
        Assert.Equal(150, Player.vipPoint);
        Assert.Contains("VipLevel: VIP 1", Screen());

        // After the restart the coins and VIP level are read from saved data, so the paid grant
        // must have been saved.
        Restart();
        Assert.Equal(18999, Player.TotalCoin);
        Assert.Equal(1, Player.VIP);
        NoErrors();
    }
}
