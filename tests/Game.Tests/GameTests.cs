/*
 * The Game scene's jobs, played from Home as the player plays them: the stage map's
 * level node, boss mode, endless, try and PvP lead into the round; the ship fires on its own and
 * moves by touch; the tests read the screen and the saved data.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts at Home, walks the menus by tapping handlers and plays rounds by dragging the ship and
/// stepping time, waiting on conditions with deadlines instead of fixed frame counts. Helpers find
/// a level's node, seed saved data by saving and restarting, catch pickups and crash into enemies;
/// Shows reads the screen line by line. The checks combine screen lines, ship and controller state,
/// and saved PlayerData, GameData and PlayerPrefs.
/// </summary>
public class GameTests : GameTest
{
    private bool Shows(string line)
    {
        // Matches a whole line, so the text must equal the full line rather than just appear
        // somewhere on the screen.
        return Screen().Split('\n').Contains(line);
    }

    /// <summary>
    /// Saved data as a player who got that far has it, then the game started afresh.
    /// </summary>
    private void StartWith(Action<PlayerData, GameData> saved)
    {
        Start();
        saved(Player, Data);
        // Both saves are needed before the restart, so that the new start loads the player data
        // and game data as changed.
        DataController.Instance.SaveLocal();
        DataController.Instance.SaveLocalGameData();
        Restart();
    }

    private void OpenStage()
    {
        Tap("CampaignScreen.OnButtonStage");
        Wait(1);
    }

    /// <summary>
    /// Presses the level's node on the stage map (its UIButtonSimple, as `tap UIButtonSimple#N.OnPointerClick`).
    /// </summary>
    private void SelectLevel(int level)
    {
        // The tap command's "#N" is taken to be the node's index in
        // FindObjectsOfType<UIButtonSimple>(), so the same lookup is used here to turn a level
        // into N.
        UIButtonSimple node = UnityEngine.Object.FindObjectsOfType<LevelNode>().First(n => n.Level == level).SelectHandler;
        Tap("UIButtonSimple#" + Array.IndexOf(UnityEngine.Object.FindObjectsOfType<UIButtonSimple>(), node) + ".OnPointerClick");
    }

    private void Play()
    {
        Tap("LevelInfoPopup.OnPlay");
        Wait(1);
        // A second after Play, the Game scene must be the active one.
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    private void PlayCampaign(int level)
    {
        OpenStage();
        SelectLevel(level);
        Play();
    }

    private static bool ResultShown(string button)
    {
        // Needs both a ResultUI and the named button, since the win shows BtnNext and a loss shows
        // BtnReplay.
        return UnityEngine.Object.FindObjectsOfType<ResultUI>().Length > 0 && GameObject.Find(button) != null;
    }

    [Fact]
    public void CampaignLevelIsPlayedWaveByWaveToTheWinAndNextLoadsTheFollowingLevel()
    {
        Start();
        PlayCampaign(1);
        Assert.True(Shows("Level: LEVEL 1") && Shows("Wave: WAVE 1/2"));

        DragShipTo(new Vector2(1, -4));
        // The ship follows the touch to within 0.01 of the dragged point.
        Assert.True(Vector2.Distance(new Vector2(1, -4), Ship.transform.position) < 0.01f);
        DragShipTo(new Vector2(0, -4));
        BaseUnit diver = null;
        WaitUntil(() => (diver = UnityEngine.Object.FindObjectsOfType<BaseUnit>().FirstOrDefault(u => u.isEnemy)) != null, 2);
        float diverY = diver.transform.position.y;
        Wait(0.5f);
        // The first enemy is already moving down half a second later.
        Assert.True(diver.transform.position.y < diverY);

        WaitUntil(() => UnityEngine.Object.FindObjectsOfType<BasicBullet>().Any(b => b.name == "B1"), 10);
        WaitUntil(() => !Shows("Score: 0"), 10);
        WaitUntil(() => Shows("Wave: WAVE 2/2"), 20);
        WaitUntil(() => ResultShown("BtnNext"), 20);
        // Level 1 pays 30 points and 500 gold. The time must read from 0:10 to 0:29.
        Assert.True(Shows("ResultScore: 30") && Shows("ResultGold: 500") && Shows("ResultLevel: Level 1"));
        Assert.Matches("^0:[12][0-9]$", GameObject.Find("ResultTime").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(2, Data.CurrentLevel);
        Assert.Equal(1, Data.EasyStar[0]);
        Assert.Equal(1, Data.LevelRating[0]);
        Assert.Equal(500, Player.TotalCoin);
        Assert.Equal(1, Player.TotalStar);
        int[] achievements = PlayerPrefsX.GetIntArray("AchievementProcessing");
        // Achievements 0, 4, 7 and 14 each reach 1 after this first win.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { achievements[0], achievements[4], achievements[7], achievements[14] });

        Tap("GameController.NextLevel");
        Wait(2);
        Assert.True(Shows("Level: LEVEL 2") && Shows("Wave: WAVE 1/1") && Shows("Score: 0"));
        NoErrors();
    }

    /// <summary>
    /// Waits for the next falling pickup, which must be of that kind, and moves the ship under it.
    /// </summary>
    private static void Catch(string item)
    {
        ItemUpgrade drop = null;
        // Takes the first active pickup within 30 s and checks its kind, so a pickup that drops
        // out of the expected order fails here.
        WaitUntil(() => (drop = UnityEngine.Object.FindObjectsOfType<ItemUpgrade>().FirstOrDefault(i => i.IsActive)) != null, 30);
        Assert.Equal(item, drop.name);
        DragShipTo(new Vector2(drop.transform.position.x, -4));
        WaitUntil(() => !drop.IsActive, 10);
    }

    /// <summary>
    /// A pickup of that name and value dropped just above the ship, as an enemy or a boss drops it, and caught.
    /// </summary>
    private static void CatchDropped<T>(string name, float value = 0) where T : BaseItem
    {
        // Spawned from the pool under the spawn field and placed one unit above the ship so that
        // it falls onto it; its object must be gone within 2 s.
        T drop = ObjectPool.Spawn<T>(name, UnitController.Instance.SpawnField);
        drop.Value = value;
        drop.transform.position = Ship.transform.position + Vector3.up;
        drop.Activate();
        WaitUntil(() => !drop.gameObject.activeSelf, 2);
    }

    [Fact]
    public void ItemsChosenBeforePlayDropFirstAndApplyWhenCaught()
    {
        // Each of the first four items is owned once, so each can be chosen for the round.
        StartWith((player, data) => player.SpecialItems = new[] { 1, 1, 1, 1, 0, 0 });
        OpenStage();
        SelectLevel(1);
        for (int item = 0; item < 4; item++)
        {
            Tap("LevelInfoPopup.OnButtonItemStart", item);
        }
        Play();

        Catch("BulletUpgrade");
        Assert.Equal(2, Ship.UpgradeCount);
        Catch("Life");
        Assert.True(Shows("Lives: x2"));
        Catch("PowerMax");
        Assert.True(Shows("PowerMaxIconLabel: POWER MAX"));
        // POWER MAX lifts the ship to upgrade 17, the level the ship change just below relies on.
        Assert.Equal(17, Ship.UpgradeCount);
        // Ship 4 at level 17 takes its last missile rate and its own bullet speed.
        CatchDropped<ItemShip>("ItemShip", 4);
        Assert.Equal(4, Ship.ShipID);
        Assert.Equal(0.25f, Ship.Weapon.FireRate);
        Assert.Equal(14f, Ship.Weapon.BulletSpeed);
        Catch("Shield");
        Assert.True(Shows("ShieldIconLabel: SHIELD"));
        Assert.True(Ship.IsInvincible);
        // A second shield gives its full 20 s, the icon with it.
        Wait(2);
        // The second shield comes 2 s after the first. Nineteen seconds later, 21 s after the
        // first, the ship is still shielded, so the second one started a full 20 s; the shield
        // must then end by 22 s.
        CatchDropped<ItemUpgrade>("Shield");
        Wait(19);
        Assert.True(Ship.IsInvincible && Shows("ShieldIconLabel: SHIELD"));
        WaitUntil(() => !Ship.IsInvincible && !Shows("ShieldIconLabel: SHIELD"), 2);
        // Items chosen before play still leave SpecialItemsUsed at 0 after all four are caught.
        Assert.Equal(new[] { 0, 0, 0, 0 }, Player.SpecialItemsUsed.Take(4));
        NoErrors();
    }

    [Fact]
    public void MeteoritesCrossBreakWhenShotAndCountTowardTheWave()
    {
        Start();
        PlayCampaign(1);
        // Level 1's meteorites come in its second wave.
        WaitUntil(() => Shows("Wave: WAVE 2/2"), 25);
        WaitUntil(() => UnityEngine.Object.FindObjectsOfType<Meteorite>().Any(m => m.IsActive), 3);
        Meteorite first = UnityEngine.Object.FindObjectsOfType<Meteorite>().First(m => m.IsActive);
        DragShipTo(new Vector2(first.transform.position.x, -4));
        WaitUntil(() => first.HP <= 0, 3);
        // Shot down while still in the upper half of the screen.
        Assert.True(first.transform.position.y > 0);

        bool crossed = false;
        // The |= keeps a crossing that was seen in any earlier frame, so the wait ends only once a
        // meteorite has passed below the screen and the round is won.
        WaitUntil(() => (crossed |= UnityEngine.Object.FindObjectsOfType<Meteorite>().Any(m => m.transform.position.y < -Constants.CameraSize)) && ResultShown("BtnNext"), 15);
        Assert.Equal(0, UnitController.Instance.MeteoriteCount);
        Assert.True(Shows("Lives: x1"));
        NoErrors();
    }

    [Fact]
    public void MeteoritesFromTheLeftEnterOnTheLeft()
    {
        string file = System.IO.Path.Combine(Application.dataPath, "Resources", "Levels", "7-1.xml");
        string shipped = System.IO.File.ReadAllText(file);
        try
        {
            // A single wave of 10 meteorites with Origin 1 replaces level 7 for this test; the
            // shipped text is written back in the finally block.
            System.IO.File.WriteAllText(file, "<XMLLevel><Meteor>1</Meteor><Count>10</Count><HPBase>100</HPBase><Duration>2</Duration>"
                + "<Origin>1</Origin><MeteorSpeed>3</MeteorSpeed></XMLLevel>");
            Start();
            PlayCampaign(7);
            System.Collections.Generic.HashSet<Meteorite> seen = new System.Collections.Generic.HashSet<Meteorite>();
            WaitUntil(() =>
            {
                // seen.Add inside Where checks each meteorite once, the first time it is active,
                // and the wait ends when 10 different ones have been checked.
                foreach (Meteorite meteor in UnityEngine.Object.FindObjectsOfType<Meteorite>().Where(m => m.IsActive && seen.Add(m)))
                {
                    Assert.True(meteor.transform.position.x < 0.1f, "a meteorite entered at x " + meteor.transform.position.x);
                }
                return seen.Count == 10;
            }, 5);
        }
        finally
        {
            System.IO.File.WriteAllText(file, shipped);
        }
    }

    /// <summary>
    /// Flies the ship into an enemy of the wave.
    /// </summary>
    private static void Crash()
    {
        BaseUnit enemy = null;
        // Only an active enemy inside the stage will do, so the drag lands on something the ship
        // can hit.
        WaitUntil(() => (enemy = UnityEngine.Object.FindObjectsOfType<BaseUnit>().FirstOrDefault(u => u.isEnemy && u.IsActive && u.IsInStage())) != null, 10);
        DragShipTo(enemy.transform.position);
    }

    [Fact]
    public void DeathOffersARevivalByAdOnceAndLosingShowsTheResultWithReplay()
    {
        Start();
        PlayCampaign(1);
        Wait(2);
        Crash();
        WaitUntil(() => Shows("PopupMessage: Do you want to resurrect your Spaceship?"), 3);
        Assert.True(Shows("BtnNoLabel: Video ads") && Shows("Lives: x0"));
        // The revival offer freezes the game with timeScale 0 until answered.
        Assert.Equal(0, Time.timeScale);
        // Here No is the "Video ads" button. After the resume popup, the ship returns with 1 HP
        // and one life.
        Tap("SimplePopup.OnButtonNo");
        WaitUntil(() => Shows("PopupMessage: Resume game ! "), 1);
        Tap("SimplePopup.OnButtonOK");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Ship.Data.CurrentHP);
        Assert.True(Shows("Lives: x1"));
        // Moves off the enemy's path so the revived ship is not hit again at once.
        DragShipTo(new Vector2(0, -4));
        Wait(2.5f);

        Crash();
        WaitUntil(() => ResultShown("BtnReplay"), 5);
        // The second death in the round gives no revival offer and goes straight to the loss
        // result, with no gold ad and no level gained.
        Assert.False(Shows("PopupMessage: Do you want to resurrect your Spaceship?"));
        Assert.Equal("Lose", GameObject.Find("ResultImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.False(Shows("BtnWatchAdsLabel: WATCH AD: DOUBLE GOLD"));
        Assert.Equal(1, Data.CurrentLevel);

        Tap("GameUI.OnReplayButton");
        Wait(1);
        // Replay restarts level 1 from wave 1 with the score and lives reset.
        Assert.True(Shows("Wave: WAVE 1/2") && Shows("Score: 0") && Shows("Lives: x1"));
        Crash();
        WaitUntil(() => Shows("PopupMessage: Do you want to resurrect your Spaceship?"), 3);
        // In this popup Yes declines the revival and leads to the loss result.
        Tap("SimplePopup.OnButtonYes");
        WaitUntil(() => ResultShown("BtnReplay"), 5);
        NoErrors();
    }

    [Fact]
    public void BossModeHpBarFallsItsDeathWinsAndSavesStarsAndRewardRate()
    {
        Start();
        OpenStage();
        Tap("StageUI.OnBossSelect");
        Tap("BossModeUI.OnBossButton", 0);
        Tap("BossModeUI.OnModeButton", 0);
        Tap("BossModeUI.OnFight");
        Wait(1);
        // Boss 0 in mode 0 is played as level 4 with a single wave.
        Assert.True(Shows("Level: LEVEL 4") && Shows("Wave: WAVE 1/1"));
        Boss7 boss = null;
        WaitUntil(() => (boss = UnityEngine.Object.FindObjectOfType<Boss7>()) != null, 3);
        // The Boss7 component is on the object named Boss01.
        Assert.Equal("Boss01", boss.name);
        UnityEngine.UI.Image bar = boss.transform.Find("HealthBar/HealthFill").GetComponent<UnityEngine.UI.Image>();
        WaitUntil(() => bar.fillAmount < 0.5f, 10);
        ItemShip drop = null;
        WaitUntil(() => (drop = UnityEngine.Object.FindObjectOfType<ItemShip>()) != null, 10);
        int ship = (int)drop.Value;
        DragShipTo(new Vector2(drop.transform.position.x, -4));
        WaitUntil(() => !drop.IsActive, 5);
        Assert.Equal(ship, Global.Instance.ShipIDToUse);
        // Ship n flies avatar Ship(n+1) and fires B(n+3); for example, ship 2 gives Ship3 and B5,
        // as the try test also shows.
        Assert.Equal("Ship" + (ship + 1), Ship.Avatar.name);
        Assert.Equal("B" + (ship + 3), Ship.Weapon.BulletID);
        // Boss mode flies at level 10: ship 2's ten muzzles stand 0.15 apart, mirrored about the centre.
        CatchDropped<ItemShip>("ItemShip", 2);
        // For i from 0 to 9, (i-4.5)*0.15 gives -0.675 up to 0.675.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => Math.Round((i - 4.5) * 0.15, 3)), Ship.Weapon.MuzzlePositions.Select(m => Math.Round(m.x, 3)).OrderBy(x => x));
        WaitUntil(() => ResultShown("BtnNext"), 20);
        Assert.True(Shows("ResultScore: 500"));
        Assert.Equal(1, Data.BossEasyStar[0]);
        Assert.Equal(1, Data.BossRating[0]);
        // The boss reward index for easy mode moves to 1 after the first kill.
        Assert.Equal(1, JsonUtility.FromJson<BossRewardDataList>(PlayerPrefs.GetString("BossReward")).BossRewardList[0].easy.currentIndex);
        // The boss's gold (rate 100 at first) flew to the ship: the gold magnet adds a diamond.
        Assert.Equal(1, Player.TotalDiamond);
        NoErrors();
    }

    [Fact]
    public void FirstBossKillAtTheCurrentCampaignLevelAsksForARating()
    {
        StartWith((player, data) =>
        {
            data.CurrentLevel = 4;
            // Three stars on levels 1 to 3 with level 4 current, so level 4 is the current level
            // when its boss dies.
            data.EasyStar[0] = data.EasyStar[1] = data.EasyStar[2] = 1;
        });
        PlayCampaign(4);
        Assert.True(Shows("Wave: WAVE 1/9"));
        WaitUntil(() => Shows("Wave: WAVE 9/9"), 120);
        WaitUntil(() => UnityEngine.Object.FindObjectOfType<Boss7>() != null, 2);
        Assert.Equal("Boss01", UnityEngine.Object.FindObjectOfType<Boss7>().name);
        WaitUntil(() => Shows("RateMessage: ENJOYING THE GAME? RATE US!"), 120);
        Assert.True(GameController.Instance.isRating);
        // The rating popup is the second SimplePopup, #1.
        Tap("SimplePopup#1.OnButtonYes");
        WaitUntil(() => ResultShown("BtnNext"), 10);
        // The win still advances the campaign to level 5 and gives level 4 its star.
        Assert.Equal(5, Data.CurrentLevel);
        Assert.Equal(1, Data.EasyStar[3]);
        NoErrors();
    }

    [Fact]
    public void PvpRivalsScoreAndLoseLivesUntilMultiplayEndsTheMatch()
    {
        Start();
        Tap("CampaignScreen.OnButtonPVP");
        Wait(1);
        Tap("PvpPopup.On1vs2Button");
        WaitUntil(() => Shows("Wave: WAVE 1/29"), 20);
        Assert.True(Shows("Lives: x3") && Shows("Rival1Score: 0") && Shows("Rival2Score: 0") && Shows("Rival1Wave: 1"));
        // A rival past the 29 loaded waves takes them again from the first.
        Assert.Equal(GameController.Instance.GetEnemyData(1).Select(u => u.HP), GameController.Instance.GetEnemyData(30).Select(u => u.HP));
        WaitUntil(() => !Shows("Score: 0"), 20);
        WaitUntil(() => MultiplayController.Instance.Players.Any(p => p.Score > 0), 20);

        // Crashing costs the ship its lives, and the rivals' chance to be hit grows with each one;
        // the player's death ends the round, won only once every rival is out.
        const string revive = "PopupMessage: Do you want to resurrect your Spaceship?";
        // At most 12 crashes, stopping as soon as the round ends or the revival offer appears.
        for (int i = 0; i < 12 && GameController.Instance.State == GameState.IsPlaying && !Shows(revive); i++)
        {
            Crash();
            Wait(2);
        }
        // Still playing here means the revival offer is up, and Yes declines it.
        if (GameController.Instance.State == GameState.IsPlaying)
        {
            Tap("SimplePopup.OnButtonYes");
        }
        // A rival at alpha 0.5 is out. The round is won only if every rival is out, otherwise
        // lost.
        bool[] rivalsOut = MultiplayController.Instance.Players.Select(p => p.GetComponent<CanvasGroup>().alpha == 0.5f).ToArray();
        Assert.Equal(rivalsOut.All(o => o) ? GameState.Win : GameState.Lose, GameController.Instance.State);
        foreach (PlayerAI rival in MultiplayController.Instance.Players)
        {
            // A rival's remaining lives are its child Images, 0 to 3, and it is dimmed exactly
            // when none are left.
            int lives = rival.GetComponentsInChildren<UnityEngine.UI.Image>().Length;
            Assert.InRange(lives, 0, 3);
            Assert.Equal(lives == 0, rival.GetComponent<CanvasGroup>().alpha == 0.5f);
        }
        WaitUntil(() => GameObject.Find("ResultTitle") != null, 10);
        NoErrors();
    }

    [Fact]
    public void ResultAdDoublesTheGold()
    {
        Start();
        PlayCampaign(1);
        WaitUntil(() => ResultShown("BtnNext"), 40);
        Assert.True(Shows("ResultGold: 500"));
        Tap("ResultUI.btn_WatchAds");
        Wait(1);
        // The ad doubles the 500 gold to 1000, both on the screen and in the saved coins, and
        // hides its button.
        Assert.True(Shows("ResultGold: 1000"));
        Assert.False(Shows("BtnWatchAdsLabel: WATCH AD: DOUBLE GOLD"));
        Assert.Equal(1000, Player.TotalCoin);
        NoErrors();
    }

    [Fact]
    public void EndlessWavesKeepComingPastTheLoadedOnesWithGoldForEachWave()
    {
        Start();
        OpenStage();
        Tap("StageUI.OnEndlessSelect");
        // From the last of the 29 loaded waves on, with a ship that can't die.
        Global.Instance.Wave = 29;
        Play();
        WaitUntil(() => Shows("Wave: WAVE 29/29"), 15);
        // Gives the ship enough HP to outlast the next three waves.
        Ship.Data.CurrentHP = 1000;
        WaitUntil(() => Shows("Wave: WAVE 30/29"), 60);
        // Each wave past the 29 loaded ones pays 15 gold: 15 after wave 30, 30 after 31, 45 after
        // 32.
        Assert.Equal(15, Player.TotalCoin);
        // Waits for the new wave's objects to appear before waiting for the next wave count.
        WaitUntil(() => UnitController.Instance.ObjectCount > 0, 5);
        WaitUntil(() => Shows("Wave: WAVE 31/29"), 60);
        Assert.Equal(30, Player.TotalCoin);
        WaitUntil(() => UnitController.Instance.ObjectCount > 0, 5);
        WaitUntil(() => Shows("Wave: WAVE 32/29"), 60);
        Assert.Equal(45, Player.TotalCoin);
        NoErrors();
    }

    [Fact]
    public void TryFliesTheChosenShipOnLevelFour()
    {
        Start();
        Tap("HomeUI.OnUpgradeShipShow");
        // Two presses of Next pick ship 2, which flies as Ship3 and fires B5.
        Tap("UpgradeShipUI.OnButtonNext");
        Tap("UpgradeShipUI.OnButtonNext");
        Tap("UpgradeShipUI.OnButtonTry");
        Wait(2);
        Assert.True(Shows("Level: LEVEL 4") && Shows("Wave: WAVE 1/9"));
        Assert.Equal("Ship3", Ship.Avatar.name);
        WaitUntil(() => UnityEngine.Object.FindObjectsOfType<BasicBullet>().Any(b => b.name == "B5"), 1);
        WaitUntil(() => Shows("Wave: WAVE 2/9"), 20);
        NoErrors();
    }

    [Fact]
    public void PauseStopsTheRoundUntilResumedAndTheBackgroundScrolls()
    {
        Start();
        PlayCampaign(1);
        Wait(2);
        UnityEngine.UI.RawImage background = GameObject.Find("Background").GetComponent<UnityEngine.UI.RawImage>();
        // The background scrolls by moving the y of its uvRect.
        float scrolled = background.uvRect.y;
        Tap("GameUI.OnPauseButton");
        Assert.True(Shows("PauseTitle: PAUSED") && Shows("PauseLevel: LEVEL 1-1"));
        string screen = Screen();
        Vector3 squad = UnitController.Instance.SquadField.position;
        Wait(3);
        // While paused, the screen text, the squad's position and the background scroll stay
        // exactly as they were for 3 s.
        Assert.Equal(screen, Screen());
        Assert.Equal(squad, UnitController.Instance.SquadField.position);
        Assert.Equal(scrolled, background.uvRect.y);

        Tap("PauseUI.OnButtonOK");
        Assert.False(Shows("PauseTitle: PAUSED"));
        Wait(1);
        // After resuming, the squad and the background move again.
        Assert.NotEqual(squad, UnitController.Instance.SquadField.position);
        Assert.True(background.uvRect.y > scrolled);
        WaitUntil(() => Shows("Wave: WAVE 2/2"), 20);
        NoErrors();
    }
}
