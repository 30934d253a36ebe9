/*
 * Runs one play session. Its Start coroutine fills a list of wave definitions from resources
 * according to the game type (campaign, try, boss, endless, or PvP against AI players), hands the
 * list to UnitController, and then calls StartGame to arm the player ship and show the first wave.
 * NextWave advances through that list and ends the run when it is exhausted. End records stars,
 * gold and achievements for wins and schedules the result screen for losses. currentWave is
 * 1-based and is shared by spawning, the wave display and the result screen, so it is passed on as
 * currentWave - 1 wherever a list index is needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using DG.Tweening;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private AudioClip bgMusic;
    public Camera MainCamera;
    [SerializeField]
    public GameUI gameUI;
    [SerializeField]
    private ResultUI resultUI;


    /// <summary>
    /// When true, finishing the last campaign wave opens the rating popup after a short delay
    /// instead of ending at once; every popup button still ends the run as a win.
    /// </summary>
    public bool isRating;

    /// <summary>
    /// Wave definitions in play order, so index i holds wave i + 1. Only LoadWaveData adds to it,
    /// during Start; NextWave, GetEnemyData and the wave counter in the UI read it.
    /// </summary>
    private List<XMLLevel> levelData { get; set; }
    /// <summary>
    /// 1-based wave number. During Start it doubles as the loop counter for loading and is then
    /// reset from Global.Instance.Wave.
    /// </summary>
    private int currentWave { get; set; }
    /// <summary>
    /// The endless boss that comes next; boss n is placed when the loading counter reaches 10 * n.
    /// </summary>
    private int currentBossInEndless { get; set; }

    /// <summary>
    /// Set in Awake; MultiplayController and PlayerMovementController reach this object through it.
    /// </summary>
    public static GameController Instance { get; set; }

    #region Saving properties

    /// <summary>
    /// Flags stored through PlayerPrefsX and loaded in Start.
    /// </summary>
    public bool IsFirstTimePlay { get; set; }
    public bool IsDoneRating { get; set; }
    public bool IsSoundOn { get; set; }
    public float CameraSize { get; set; }

    #endregion

    #region Playing properties

    /// <summary>
    /// IsPlaying from StartGame until End; PlayerMovementController checks it every frame.
    /// </summary>
    public GameState State { get; set; }
    /// <summary>
    /// Score, kill count, time and gold of the current run, created fresh in each Start.
    /// </summary>
    public GameSet Game { get; set; }

    #endregion
    #region Protected methods
    void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        currentBossInEndless = 1;
        // Keeps the camera's starting orthographic size.
        CameraSize = MainCamera.orthographicSize;
        // The stored flags are read with defaults for a fresh install: first play true, rating not
        // done, sound off.
        IsFirstTimePlay = PlayerPrefsX.GetBool("IsFirstTimePlay", true);
        IsDoneRating = PlayerPrefsX.GetBool("IsDoneRating", false);
        IsSoundOn = PlayerPrefsX.GetBool("IsSoundOn", false);


        // The stored flag is cleared at once, but the in-memory IsFirstTimePlay stays true for the
        // rest of this session.
        if (IsFirstTimePlay)
        {
            PlayerPrefsX.SetBool("IsFirstTimePlay", false);
        }

        Game = new GameSet();

        #region Make controller Hold all

        // Boss and Try runs always load level 4. Boss starts the loading counter at 9, so its list
        // begins with wave 9 of that level.
        if (Global.Instance.Type == GameType.Boss)
        {
            currentWave = 9;
            Global.Instance.Level = 4;
        }
        else if (Global.Instance.Type == GameType.Try)
        {
            currentWave = 1;
            Global.Instance.Level = 4;
        }
        else
            currentWave = 1;

        levelData = new List<XMLLevel>();

        // With the counter at 1, PvP builds a random 29-wave list: five picks from levels 2-3,
        // then 24 from levels 2-9, each using waves 1-10 (Random.Range excludes its upper bound).
        // A pick whose file does not exist is retried, because the counter only advances on a
        // successful load. Each attempt yields once.
        if (Global.Instance.NumPvpPlayers > 0)
        {
            int randomLevel = UnityEngine.Random.Range(1, 4);
            int wave = UnityEngine.Random.Range(1, 11);

            while (currentWave < 6)
            {
                randomLevel = UnityEngine.Random.Range(2, 4);
                wave = UnityEngine.Random.Range(1, 11);
                if (LoadWaveData(randomLevel, wave) != null)
                {
                    currentWave++;
                }
                yield return new WaitForSeconds(0.0f);
            }
            while (currentWave < 30)
            {
                randomLevel = UnityEngine.Random.Range(2, 10);
                wave = UnityEngine.Random.Range(1, 11);
                if (LoadWaveData(randomLevel, wave) != null)
                {
                    currentWave++;
                }
                yield return new WaitForSeconds(0.0f);
            }
        }
        else if (Global.Instance.Type == GameType.Endless)
        {
            // Endless runs bump achievement counter 5 and save it before loading starts.
            Achievement.Instance.AchievementProcessing[5]++;
            Achievement.Instance.SaveProcess();

            int randomLevel = UnityEngine.Random.Range(1, 4);
            int wave = UnityEngine.Random.Range(1, 11);

            // The first three endless waves come from level 2 (waves 1-4) or level 3 (waves 1-6).
            while (currentWave < 4)
            {
                randomLevel = UnityEngine.Random.Range(2, 4);
                if(randomLevel==2)
                    wave = UnityEngine.Random.Range(1, 5);
                else
                    wave = UnityEngine.Random.Range(1, 7);

                if (LoadWaveData(randomLevel, wave) != null)
                {
                    currentWave++;
                }
                yield return new WaitForSeconds(0.0f);
            }
            // The rest of the 29-wave endless list comes from levels 4-9, waves 1-7.
            while (currentWave < 30)
            {
                randomLevel = UnityEngine.Random.Range(4, 10);
                wave = UnityEngine.Random.Range(1, 8);
                // Boss slots are fixed. When the counter reaches 10, the pick is overridden with
                // level 4 wave 9 (boss 1); at 20 it becomes level 8 wave 10 (boss 2).
                // currentBossInEndless then moves on, so the next boss waits for the next multiple
                // of ten.
                if (currentWave == 10 * currentBossInEndless)
                {
                    switch (currentBossInEndless)
                    {
                        case 1:
                            wave = 9;
                            randomLevel = 4;
                            Debug.Log("Boss_1");
                            break;
                        case 2:
                            wave = 10;
                            randomLevel = 8;
                            Debug.Log("Boss_2");
                            break;
                        case 3:
                            wave = 10;
                            randomLevel = 12;
                            Debug.Log("Boss_3");
                            break;
                        case 4:
                            wave = 10;
                            randomLevel = 16;
                            Debug.Log("Boss_4");
                            break;
                        case 5:
                            wave = 10;
                            randomLevel = 20;
                            Debug.Log("Boss_5");
                            break;
                    }
                    currentBossInEndless++;
                }
                if (LoadWaveData(randomLevel, wave) != null)
                {
                    currentWave++;
                }
                yield return new WaitForSeconds(0.0f);
            }
        }
        else
        {
            // Campaign, Try and Boss load waves of a single level in order until the next file is
            // missing, so the list length equals the number of waves that exist from the starting
            // wave on.
            while (LoadWaveData(Global.Instance.Level, currentWave) != null)
            {
                currentWave++;
                yield return new WaitForSeconds(0.0f);
            }
        }
        // Loading used currentWave as a counter; the run itself starts at the wave chosen in
        // Global, which is used as a 1-based index into levelData below.
        currentWave = Global.Instance.Wave;

        //Boss
        if (Global.Instance.Type == GameType.Boss)
        {
            // The boss name is zero-padded to two digits: BossNumber 3 gives "Boss03" and 12 gives
            // "Boss12". It replaces the first unit of the starting wave.
            if (Global.Instance.BossNumber < 10)
                levelData[currentWave - 1].Units[0].SpawnName = "Boss0" + Global.Instance.BossNumber;
            else
                levelData[currentWave - 1].Units[0].SpawnName = "Boss" + Global.Instance.BossNumber;
        }

        // Move patterns and level data have to be in UnitController before StartSpawn is called
        // with the 0-based index of the starting wave.
        UnitController.Instance.LoadMovePatterns();
        UnitController.Instance.SetLevelData(levelData);
        UnitController.Instance.StartSpawn(currentWave - 1, 1.0f);
        BulletPatternsController.Instance.LoadBulletData();

        // A short pause before StartGame switches the state to IsPlaying, which
        // PlayerMovementController waits for before it accepts touches.
        yield return new WaitForSeconds(0.5f);

        #endregion

        StartGame();
    }
    #endregion

    #region Internal methods

    /// <summary>
    /// Builds the resource path from level and wave, so level 3 wave 5 gives Path + "3-5". A
    /// successful load is appended to levelData and returned. Callers treat null as "no such wave",
    /// and the list stays unchanged in that case.
    /// </summary>
    private XMLLevel LoadWaveData(int level, int wave)
    {
        XMLLevel levelData = XMLLevel.LoadFromResources(Constants.LevelData.Path + level + "-" + wave);
        if (levelData != null)
        {
            this.levelData.Add(levelData);
        }

        return levelData;
    }



    /// <summary>
    /// Arms the player ship and opens the first wave; called at the end of Start, after levelData
    /// is complete. The sample unit gets 1 HP and no item drops before the aircraft data is
    /// applied.
    /// </summary>
    public void StartGame()
    {
        State = GameState.IsPlaying;
        UnitController.Instance.SamplePlayer.SetUp(new BaseUnitData() { HP = 1, UpgradeItemDropRate = 0 });

        // Fixed starter aircraft with one 0.5 damage entry per upgrade step, so the damage array
        // length matches MaxUpgrade 15.
        PlayerAircraftData firstPlayerData = new PlayerAircraftData()
        {
            BulletID = "B3",
            BulletSpeed = 10,
            BaseFireRate = 0.2f,
            BaseBulletDamage = new float[15] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f },
            UpgradeBulletDamage = 0.1f,
            MaxUpgrade = 15,
        };
        UnitController.Instance.SamplePlayer.Activate(firstPlayerData);

        //Pvp
        if (Global.Instance.NumPvpPlayers > 0)
        {
            gameUI.UpdateLevelText(Global.Instance.Level);
            // PvP overrides the health set above with three lives and shows them.
            UnitController.Instance.SamplePlayer.Data.CurrentHP = 3;
            gameUI.UpdateLives(3);
        }

        // Always called; with NumPvpPlayers at 0 its loop activates no AI players.
        MultiplayController.Instance.StartMultiplay(firstPlayerData);
        PowerUpController.Instance.SetUI(gameUI);

        // Power-ups queued before the scene loaded are applied now with value 0. PowerUpController
        // survives scene loads, and SetUI just above gives it the UI it updates.
        if (PowerUpController.Instance.ListItemsToUse.Count > 0)
        {
            for (int i = 0; i < PowerUpController.Instance.ListItemsToUse.Count; i++)
            {
                PowerUpController.Instance.ActivateItem(PowerUpController.Instance.ListItemsToUse[i], 0, UnitController.Instance.SamplePlayer);
            }
        }

        // Shows the current wave against the total, using the loaded list length as the total.
        gameUI.ShowWave(currentWave, levelData.Count);        
    }

    /// <summary>
    /// Reached only from the last campaign wave when isRating is set; Yes, OK and No all lead to
    /// the same win ending.
    /// </summary>
    public void RateGame()
    {
        gameUI.rateGamePopup.ShowUp("", true, true);
        gameUI.rateGamePopup.AddOnButtonYes(() =>
        {
            End(GameState.Win);
        });
        gameUI.rateGamePopup.AddOnButtonOK(() =>
        {
            End(GameState.Win);
        });
        gameUI.rateGamePopup.AddOnButtonNo(() =>
        {
            End(GameState.Win);
        });
    }
    /// <summary>
    /// Level 20 is the last one handled here: instead of advancing, a popup sends the player home.
    /// Otherwise non-boss runs move to wave 1 of the next level, and reloading the Game scene
    /// reruns Start with the new Global values.
    /// </summary>
    public void NextLevel()
    {
        if (Global.Instance.Level == 20)
        {
            gameUI.popup.ShowUp("Level is completed !\nGo home to continue ! ", false, true);
            gameUI.popup.AddOnButtonOK(() =>
            {
                gameUI.OnHomeButton();
            });
        }
        else
        {
            if (Global.Instance.Type != GameType.Boss)
            {
                Global.Instance.Wave = 1;
                Global.Instance.Level++;

                // After the increment, Level - 1 indexes the new level. Normal drops to Easy when
                // that level has no Easy star yet, and Hard drops to Normal when it has no Medium
                // star.
                if (Global.Instance.Mode == GameMode.Normal)
                {
                    if (DataController.Instance.Data.EasyStar[Global.Instance.Level - 1] < 1)
                    {
                        Global.Instance.Mode = GameMode.Easy;
                    }
                }
                else if (Global.Instance.Mode == GameMode.Hard)
                {
                    if (DataController.Instance.Data.MediumStar[Global.Instance.Level - 1] < 1)
                    {
                        Global.Instance.Mode = GameMode.Normal;
                    }
                }
            }

            gameUI.loadScene.ChangeScene("Game");
        }
    }

    /// <summary>
    /// Called when a wave is cleared. Each game type decides whether to spawn the next wave or end
    /// the run.
    /// </summary>
    public void NextWave()
    {
        switch (Global.Instance.Type)
        {
            case GameType.Campaign:
                {

                    // More waves remain while the list is longer than the 1-based wave just
                    // finished. With 5 waves, finishing wave 4 spawns wave 5, and finishing wave 5
                    // ends the run.
                    if (levelData.Count > currentWave)
                    {
                        currentWave++;
                        gameUI.ShowWave(currentWave, levelData.Count);
                        gameUI.UpdateLevelText(Global.Instance.Level);

                        if (Global.Instance.NumPvpPlayers > 0)
                        {
                            // PvP compares the player's wave with the AI players;
                            // ReflectPlayerWave can itself call End from here.
                            MultiplayController.Instance.ReflectPlayerWave(currentWave);
                        }
                        UnitController.Instance.StartSpawn(currentWave - 1, 1.0f);
                        if (!Global.Instance.isEditorMode)
                        {
                            //Achievement
                            Achievement.Instance.AchievementProcessing[7]++;
                            Achievement.Instance.SaveProcess();
                        }
                    }
                    else
                    {
                        // The last wave is cleared: the run ends as a win at once, or after 0.7 s
                        // through the rating popup when isRating is set.
                        if (!isRating)
                        {
                            End(GameState.Win);
                        }
                        else
                        {
                            this.Invoke(nameof(RateGame), 0.7f);
                        }
                    }

                    break;
                }


            case GameType.Try:
                {
                    if (levelData.Count > currentWave)
                    {
                        currentWave++;
                        gameUI.ShowWave(currentWave, levelData.Count);
                        gameUI.UpdateLevelText(Global.Instance.Level);

                        UnitController.Instance.StartSpawn(currentWave - 1, 1.0f);
                    }
                    else
                    {
                        End(GameState.Win);
                    }

                    break;
                }


            case GameType.Boss:
                {
                    // A boss run is won as soon as any wave is cleared.
                    End(GameState.Win);
                    break;
                }

            case GameType.Endless:
                {
                    // Endless never ends here. The wave number grows without bound, each cleared
                    // wave pays 15 gold, and GetEnemyData maps wave numbers past the end of the
                    // list back into it.
                    currentWave++;
                    Game.Gold += 15;
                    // Persistent coins, daily mission progress and the wave achievement are
                    // skipped in editor mode; the session gold in Game is still counted.
                    if (!Global.Instance.isEditorMode)
                    {
                        DailyMission.Instance.AddMission(2, 15);
                        DataController.Instance.Player.TotalCoin += 15;
                        DataController.Instance.SaveLocal();
                        Achievement.Instance.LevelCompare(currentWave, 6);
                    }

                    gameUI.ShowWave(currentWave, levelData.Count);
                    gameUI.UpdateLevelText(Global.Instance.Level);
                    UnitController.Instance.StartSpawn(currentWave - 1, 1.0f);

                    break;
                }

        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Adds to the running score. Only positive values count as a destroyed unit, so zero or
    /// negative adjustments change the score without counting a kill. In PvP the same value is
    /// mirrored to every AI player.
    /// </summary>
    public void UpdateScore(int value)
    {
        Game.Score += value;
        if (value > 0)
        {
            Game.UnitsDestroyed++;
        }

        
        gameUI.UpdateScore(Game.Score, value, 0f);
        if (Global.Instance.NumPvpPlayers > 0)
        {
            MultiplayController.Instance.ReflectPlayerScore(value);
        }
    }

    public void UpdateLives(int value)
    {
        gameUI.UpdateLives(value);
    }

    /// <summary>
    /// Finishes the run with the given state and records progress for boss and campaign wins. For
    /// wins, the result screen is opened by PlayerMovementController after its exit animation.
    /// </summary>
    public void End(GameState state)
    {
        UnitController.Instance.SamplePlayer.Weapon.StopFire();

        // In PvP a loss becomes a win when MultiplayController judges the player ahead, which
        // requires every AI player to be eliminated already.
        if (Global.Instance.NumPvpPlayers > 0 && state == GameState.Lose)
        {
            state = MultiplayController.Instance.PlayerWins(Game.Score, Game.UnitsDestroyed) ? GameState.Win : GameState.Lose;
        }

        State = state;

        // Progress is written only when a DataController exists.
        if (DataController.Instance != null)
        {
            if (Global.Instance.Type == GameType.Boss)
            {
                // A boss win marks the star of the current mode once per boss. BossRating grows by
                // one for each mode cleared for the first time, so it ranges from 0 to 3. Boss
                // numbers are 1-based and used as BossNumber - 1.
                if (state == GameState.Win)
                {
                    //Achievement
                    Achievement.Instance.AchievementProcessing[9]++;
                    Achievement.Instance.SaveProcess();

                    switch (Global.Instance.Mode)
                    {
                        case GameMode.Easy:
                            Achievement.Instance.LevelCompare(Global.Instance.BossNumber, 1);

                            if (DataController.Instance.Data.BossEasyStar[Global.Instance.BossNumber - 1] == 0)
                            {
                                DataController.Instance.Data.BossEasyStar[Global.Instance.BossNumber - 1] = 1;

                                DataController.Instance.Data.BossRating[Global.Instance.BossNumber - 1]++;
                            }


                            break;

                        case GameMode.Normal:
                            if (DataController.Instance.Data.BossMediumStar[Global.Instance.BossNumber - 1] == 0)
                            {
                                DataController.Instance.Data.BossMediumStar[Global.Instance.BossNumber - 1] = 1;

                                DataController.Instance.Data.BossRating[Global.Instance.BossNumber - 1]++;
                            }

                            Achievement.Instance.LevelCompare(Global.Instance.BossNumber, 2);

                            DailyMission.Instance.AddMission(1, 1);

                            break;

                        case GameMode.Hard:

                            if (DataController.Instance.Data.BossHardStar[Global.Instance.BossNumber - 1] == 0)
                            {
                                DataController.Instance.Data.BossHardStar[Global.Instance.BossNumber - 1] = 1;

                                DataController.Instance.Data.BossRating[Global.Instance.BossNumber - 1]++;
                            }

                            Achievement.Instance.LevelCompare(Global.Instance.BossNumber, 3);

                            break;
                    }

                    DataController.Instance.SaveLocalGameData();
                }
            }


            // The campaign check reads this.State, which already holds the result after any PvP
            // adjustment.
            if (Global.Instance.Type == GameType.Campaign)
            {
                if (this.State == GameState.Win)
                {

                    Debug.Log("Level Current : " + DataController.Instance.Data.CurrentLevel);

                    Achievement.Instance.AchievementProcessing[4]++;


                    // First clear: CurrentLevel is the next level to unlock, so it stays below
                    // Level + 1 until this level has been beaten. Winning level 5 with
                    // CurrentLevel 5 pays the complete reward and sets CurrentLevel to 6; a later
                    // win on level 5 takes the replay branch.
                    if (DataController.Instance.Data.CurrentLevel < Global.Instance.Level + 1)
                    {
                        // In editor mode nothing in this first-clear branch is paid or unlocked.
                        if (!Global.Instance.isEditorMode)
                        {
                            switch (Global.Instance.Mode)
                            {
                                // Each mode pays its complete-level gold. The first star in that
                                // mode also raises LevelRating, TotalStar and achievement counter
                                // 14.
                                case GameMode.Easy:
                                    //Calculate Gold
                                    Game.Gold = DataController.Instance.goldReward.GoldCompleteEasy[Global.Instance.Level - 1];

                                    if (DataController.Instance.Data.EasyStar[Global.Instance.Level - 1] == 0)
                                    {
                                        //Achievement
                                        Achievement.Instance.AchievementProcessing[14] += 1;

                                        DataController.Instance.Data.LevelRating[Global.Instance.Level - 1] += 1;

                                        //Star
                                        DataController.Instance.Player.TotalStar += 1;
                                    }

                                    DataController.Instance.Player.TotalCoin += Game.Gold;

                                    DataController.Instance.Data.EasyStar[Global.Instance.Level - 1] = 1;

                                    break;

                                case GameMode.Normal:
                                    //Calculate Gold
                                    Game.Gold = DataController.Instance.goldReward.GoldCompleteNormal[Global.Instance.Level - 1];

                                    if (DataController.Instance.Data.MediumStar[Global.Instance.Level - 1] == 0)
                                    {
                                        //Achievement
                                        Achievement.Instance.AchievementProcessing[14] += 1;

                                        DataController.Instance.Data.LevelRating[Global.Instance.Level - 1] += 1;
                                        DataController.Instance.Player.TotalCoin += 1;

                                        //Star
                                        DataController.Instance.Player.TotalStar += 1;
                                    }

                                    DataController.Instance.Player.TotalCoin += Game.Gold;

                                    DataController.Instance.Data.MediumStar[Global.Instance.Level - 1] = 1;

                                    break;

                                case GameMode.Hard:
                                    //Calculate Gold
                                    Game.Gold = DataController.Instance.goldReward.GoldCompleteHard[Global.Instance.Level - 1];

                                    if (DataController.Instance.Data.HardStar[Global.Instance.Level - 1] == 0)
                                    {
                                        //Achievement
                                        Achievement.Instance.AchievementProcessing[14] += 1;

                                        DataController.Instance.Data.LevelRating[Global.Instance.Level - 1] += 1;
                                        DataController.Instance.Player.TotalCoin += 1;

                                        //Star
                                        DataController.Instance.Player.TotalStar += 1;
                                    }

                                    DataController.Instance.Data.HardStar[Global.Instance.Level - 1] = 1;

                                    DataController.Instance.Player.TotalCoin += Game.Gold;

                                    break;
                            }

                            // Unlocks the next level, which sends later wins on this level into
                            // the replay branch.
                            DataController.Instance.Data.CurrentLevel = Global.Instance.Level + 1;

                            //Achievement
                            Achievement.Instance.AchievementProcessing[0]++;

                            DataController.Instance.SaveLocalGameData();

                            //Archivement
                            Achievement.Instance.SaveProcess();
                        }

                    }
                    else
                    {
                        // Replay of an already unlocked level: the complete reward is paid only
                        // while this mode's star is still missing, otherwise the GoldReplay value
                        // is paid. The star is set either way.
                        switch (Global.Instance.Mode)
                        {
                            case GameMode.Easy:

                                if (DataController.Instance.Data.EasyStar[Global.Instance.Level - 1] == 0)
                                {
                                    Game.Gold = DataController.Instance.goldReward.GoldCompleteEasy[Global.Instance.Level - 1];

                                    //Achievement
                                    Achievement.Instance.AchievementProcessing[14]++;

                                    DataController.Instance.Data.LevelRating[Global.Instance.Level - 1]++;
                                }
                                else
                                {
                                    Game.Gold = DataController.Instance.goldReward.GoldReplayEasy[Global.Instance.Level - 1];
                                }

                                DataController.Instance.Player.TotalCoin += Game.Gold;
                                DataController.Instance.Data.EasyStar[Global.Instance.Level - 1] = 1;

                                break;

                            case GameMode.Normal:

                                if (DataController.Instance.Data.MediumStar[Global.Instance.Level - 1] == 0)
                                {
                                    //Achievement
                                    Achievement.Instance.AchievementProcessing[14]++;

                                    DataController.Instance.Data.LevelRating[Global.Instance.Level - 1]++;

                                    //Calculate Gold
                                    Game.Gold = DataController.Instance.goldReward.GoldCompleteNormal[Global.Instance.Level - 1];

                                    //Star
                                    DataController.Instance.Player.TotalStar++;

                                    Achievement.Instance.AchievementProcessing[15]++;
                                }
                                else
                                {
                                    Game.Gold = DataController.Instance.goldReward.GoldReplayNormal[Global.Instance.Level - 1];
                                }

                                DataController.Instance.Player.TotalCoin += Game.Gold;
                                DataController.Instance.Data.MediumStar[Global.Instance.Level - 1] = 1;
                                break;

                            case GameMode.Hard:

                                if (DataController.Instance.Data.HardStar[Global.Instance.Level - 1] == 0)
                                {
                                    //Calculate Gold
                                    Game.Gold = DataController.Instance.goldReward.GoldCompleteHard[Global.Instance.Level - 1];

                                    //Achievement
                                    Achievement.Instance.AchievementProcessing[14] += 1;

                                    DataController.Instance.Data.LevelRating[Global.Instance.Level - 1] += 1;

                                    //Star
                                    DataController.Instance.Player.TotalStar += 1;
                                }
                                else
                                {
                                    Game.Gold = DataController.Instance.goldReward.GoldReplayHard[Global.Instance.Level - 1];
                                }

                                DataController.Instance.Player.TotalCoin += Game.Gold;
                                DataController.Instance.Data.HardStar[Global.Instance.Level - 1] = 1;

                                break;
                        }
                    }

                    //Archivement
                    if (!Global.Instance.isEditorMode)
                    {
                        Achievement.Instance.SaveProcess();
                    }

                    // Game data and player data are saved after every campaign win, including
                    // editor-mode runs.
                    DataController.Instance.SaveLocalGameData();
                    DataController.Instance.SaveLocal();
                }
            }
        }



        // Losses show the result screen after one second; wins wait for PlayerMovementController's
        // exit animation to call ShowResult.
        if (State == GameState.Lose)
        {
            this.Invoke(nameof(ShowResult), 1.0f);
        }
    }

    /// <summary>
    /// Reads the final state and counters from Game. currentWave is the wave reached, so in endless
    /// runs it can exceed the list length.
    /// </summary>
    public void ShowResult()
    {
        resultUI.SetUp(State, Game.Score, Game.Time, Game.Gold, Global.Instance.Level, this.currentWave);

        resultUI.ShowUp("", true, false); 
    }

    /// <summary>
    /// Returns the units of a 1-based wave, wrapping numbers past the end of the list: with 29
    /// waves, wave 31 becomes (30 % 29) + 1 = 2. A meteor wave stores no unit list, so it is
    /// expanded into Count units, each with HPBase HP and worth 1 point.
    /// </summary>
    public XMLUnit[] GetEnemyData(int wave)
    {
        wave = (wave - 1) % levelData.Count + 1;
        if (levelData[wave - 1].Meteor == 1)
        {
            List<XMLUnit> units = new List<XMLUnit>();
            for (int i = 0; i < levelData[wave - 1].Count; i++)
            {
                XMLUnit unit = new XMLUnit()
                {
                    HP = levelData[wave - 1].HPBase,
                    Point = 1
                };
                units.Add(unit);
            }
            return units.ToArray();
        }
        else
        {
            return this.levelData[wave - 1].Units;
        }
    }

    #endregion
}
