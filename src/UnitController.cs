/*
 * Spawns each enemy wave from levelData and runs it until it is cleared. StartSpawn wraps the wave
 * number onto levelData, then either streams meteorites or takes every unit of the wave from
 * ObjectPool, sorts it into the squad or free list, starts its move pattern and parses the wave's
 * drop rules. Squad members wait for their followers to finish their paths, fire once, and then
 * SquadField sweeps left and right until the stage clears. The targeting helpers pick a unit from
 * both lists, and CheckStageState calls GameController.NextWave once spawning is done and both
 * lists and the meteorite count are empty. LoadMovePatterns must run before StartSpawn, because it
 * creates the unit lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UnitController : MonoBehaviour
{
    public static UnitController Instance { get; set; }
    public List<BaseUnit> ListSquadUnits;
    public List<BaseUnit> ListFreeUnits;
    public List<BaseUnit> ListAllUnits;
    public PlayerAircraft SamplePlayer;
    /// <summary>
    /// Follow delays a spawned unit draws from: Random.Range(0, 3) returns 0, 1 or 2, so each value
    /// has equal odds.
    /// </summary>
    public int[] lsFollow = new int[] { 1, 4, 7 };
    /// <summary>
    /// Parent of free units, and also of units whose data SquadState is 2; it is not moved by the
    /// sweep.
    /// </summary>
    public Transform SpawnField;
    /// <summary>
    /// Parent of units whose data SquadState is 1. MoveSquad slides it along x, carrying those
    /// units together.
    /// </summary>
    public Transform SquadField;
    /// <summary>
    /// Running total shown in txtUnitCount; each spawned unit, meteorite and Rocket adds one.
    /// </summary>
    public int ObjectCount { get; set; }
    public int MeteoriteCount { get; set; }
    /// <summary>
    /// Squad bounds in SquadPos coordinates, set by CalculateSquadRect. MoveSquad uses xMin and
    /// xMax so that the sweep stops at the screen edges.
    /// </summary>
    public Rect SquadRect { get; set; }
    public Vector2 SquadPivot { get; set; }
    [SerializeField]
    private Text txtUnitCount;
    private int currentUnitIndex { get; set; }
    private int currentPlayerWeaponIndex { get; set; }
    /// <summary>
    /// Index into levelData, already wrapped by the modulo in CoStartSpawn.
    /// </summary>
    private int currentWave { get; set; }
    /// <summary>
    /// Seconds the squad waits, after its followers stop, before it fires and starts sweeping; each
    /// unit wave sets it to 1.
    /// </summary>
    private float squadMoveDelay { get; set; }
    /// <summary>
    /// IsStageClear needs this flag, so a meteorite wave cannot count as cleared while meteorites
    /// are still due.
    /// </summary>
    private bool isFullySpawned { get; set; }
    private Sequence squadMovementSequence { get; set; }
    public List<XMLLevel> levelData { get; set; }
    private int numUnitsDestroyed { get; set; }
    public float HDScreen;
    public float CurrentScreen;

    /// <summary>
    /// Move paths loaded from Resources, keyed by asset name. The same path object serves every
    /// unit, so CoStartSpawn restores any duration it overrides.
    /// </summary>
    public Dictionary<string, DOTweenPath> movePatterns = new Dictionary<string, DOTweenPath>();
    /// <summary>
    /// Sweep speed in world units per second, because MoveSquad tweens with SetSpeedBased.
    /// </summary>
    private float squadMoveSpeed = 1f;

    /// <summary>
    /// Drop rules parsed from each wave's DropRules string; new rules are appended.
    /// </summary>
    private List<DropRule> listDropRules = new List<DropRule>();
    /// <summary>
    /// Copied from VipReward once here; the first enemy kill that is not in a Boss game consumes
    /// it.
    /// </summary>
    private bool isStartWithPowerMax;
    private void Awake()
    {
        Instance = this;
        levelData = new List<XMLLevel>();
        isStartWithPowerMax = VipReward.isStartWithMaxPower;
        ListAllUnits = new List<BaseUnit>();
        HDScreen = 0.6666667f;
        // The cast keeps the integer width and height from being divided as whole numbers.
        CurrentScreen = (float)Screen.width / Screen.height;
        Global.Instance.isBoss = false;
    }

    public void SetLevelData(List<XMLLevel> levelData)
    {
        this.levelData = levelData;

    }

    /// <summary>
    /// Call once: Dictionary.Add throws on a name that is already present, so a second call or two
    /// patterns with the same name fail. The method also creates the squad and free lists, which
    /// StartSpawn and the targeting helpers need.
    /// </summary>
    public void LoadMovePatterns()
    {
        var patterns = Resources.LoadAll<DOTweenPath>("MovePatterns/");
        for (int i = 0; i < patterns.Length; i++)
        {
            movePatterns.Add(patterns[i].name, patterns[i]);
        }
        ListSquadUnits = new List<BaseUnit>();
        ListFreeUnits = new List<BaseUnit>();
        SquadRect = new Rect();
        SquadPivot = Vector2.zero;
    }

    /// <summary>
    /// The delay applies only to unit waves; a meteorite wave starts at once and paces itself by
    /// its own Duration and Count.
    /// </summary>
    public void StartSpawn(int wave, float delay)
    {
        StartCoroutine(CoStartSpawn(wave, delay));
    }

    IEnumerator CoStartSpawn(int wave, float delay)
    {
        // Wave numbers past the end wrap around: with 5 waves, wave 7 plays wave 2. An empty
        // levelData throws DivideByZeroException.
        currentWave = wave % levelData.Count;
        // A meteorite wave spawns no units and skips the squad reset and drop rules.
        if (levelData[currentWave].Meteor == 1)
        {
            SpawnMeteorites(levelData[currentWave]);
            yield break;
        }
        squadMoveDelay = 1f;
        squadMovementSequence.Kill(true);
        // The squad's SquadPos values and the sweep targets are measured with SquadField at its
        // origin.
        SquadField.localPosition = Vector2.zero;

        yield return new WaitForSeconds(delay);

        float mostDelay = 0f;
        float singlePathTime = 0f;
        for (int i = 0; i < levelData[currentWave].Units.Length; i++)
        {
            // SquadState 1 puts the unit under SquadField so that it rides the sweep; any other
            // value puts it under SpawnField.
            var unit = ObjectPool.Spawn<BaseUnit>(levelData[currentWave].Units[i].SpawnName, (levelData[currentWave].Units[i].SquadState == 1) ? SquadField : SpawnField);
            unit.gameObject.layer = LayerMask.NameToLayer("EnemyUnit");
            unit.SetUpData(levelData[currentWave].Units[i]);
            // X and Y are world coordinates, applied after the unit is parented.
            unit.transform.position = new Vector3(Instance.levelData[currentWave].Units[i].X, Instance.levelData[currentWave].Units[i].Y);
            unit.followDelay = lsFollow[UnityEngine.Random.Range(0, 3)];
            // The mode multiplier runs after SetUpData, so a unit with 10 HP has 15 on Normal, 20
            // on Hard, and 10 in any other mode.
            switch (Global.Instance.Mode)
            {
                case GameMode.Normal:
                    unit.Data.CurrentHP *= 1.5f;
                    break;
                case GameMode.Hard:
                    unit.Data.CurrentHP *= 2f;
                    break;
                default:
                    break;
            }
            ListAllUnits.Add(unit);
            // Recorded in the parent's local space; CalculateSquadRect builds the squad bounds
            // from it.
            unit.SquadPos = unit.transform.localPosition;
            unit.SetSkinActive(false);
            // When the unit's pattern is missing, singlePathTime keeps the previous unit's value.
            if (movePatterns.ContainsKey(unit.Data.MovePattern))
                singlePathTime = (unit.Data.FollowType > 0) ? movePatterns[unit.Data.MovePattern].duration
                    : unit.Data.MoveDelay + movePatterns[unit.Data.MovePattern].duration;
            if (singlePathTime > mostDelay)
            {
                mostDelay = singlePathTime;
            }

            // States 1 and 2 both count as squad members for targeting, the rect and the attack,
            // even though only state 1 is parented to SquadField.
            if ((levelData[currentWave].Units[i].SquadState == 1) || (levelData[currentWave].Units[i].SquadState == 2))
            {
                ListSquadUnits.Add(unit);
            }
            else
            {
                ListFreeUnits.Add(unit);
            }

            // Each unit adds one to ObjectCount.
            UpdateObjectCount(1);
            // This lookup uses the level entry's MovePattern, while the path-time lookup above
            // uses the unit's Data.
            if (movePatterns.ContainsKey(levelData[currentWave].Units[i].MovePattern))
            {
                DOTweenPath dotpath = movePatterns[levelData[currentWave].Units[i].MovePattern];
                float patternDuration = dotpath.duration;

                // For example, a 3 s pattern and a MoveDuration of 5 give this unit a 5 s path.
                // The shared path is reset to 3 s right after, so StartToMove must read the
                // duration before it returns.
                if (levelData[currentWave].Units[i].MoveDuration > 0)
                {
                    dotpath.duration = levelData[currentWave].Units[i].MoveDuration;
                }
                unit.StartToMove(dotpath, currentWave, i);
                dotpath.duration = patternDuration;
            }
        }

        // The format is "Goal-Type-Item" entries separated by commas: "10-1-2,20-0-3" gives two
        // rules, the first with Goal 10, Type 1 and Item 2. A non-number throws FormatException,
        // and an entry with fewer than three fields throws IndexOutOfRangeException.
        if (!string.IsNullOrEmpty(levelData[currentWave].DropRules))
        {
            var droprule = levelData[currentWave].DropRules.Split(',');
            for (int i = 0; i < droprule.Length; i++)
            {
                DropRule rule = new DropRule();
                var fields = droprule[i].Split('-');
                rule.Goal = int.Parse(fields[0]);
                rule.Type = int.Parse(fields[1]);
                rule.Item = int.Parse(fields[2]);
                listDropRules.Add(rule);
            }
        }

        isFullySpawned = true;
        // CalculateSquadRect reads the first squad member, so it is skipped for an empty squad.
        // SquadRect and SquadPivot then keep their earlier values.
        if (ListSquadUnits.Count > 0)
        {
            CalculateSquadRect();
        }
        StartCoroutine(CoStartSquadAction());

    }
    #region Squad
    /// <summary>
    /// Width counts: x grows by half of each avatar's bounds width, while y uses only the unit
    /// centres. Units at x -2 (width 1) and x 3 (width 2) give xMin -2.5 and xMax 4.
    /// </summary>
    private void CalculateSquadRect()
    {
        float xMin = ListSquadUnits[0].SquadPos.x;
        float xMax = ListSquadUnits[0].SquadPos.x;
        float yMin = ListSquadUnits[0].SquadPos.y;
        float yMax = ListSquadUnits[0].SquadPos.y;

        for (int i = 0; i < ListSquadUnits.Count; i++)
        {
            if (ListSquadUnits[i].SquadPos.x - ListSquadUnits[i].Avatar.bounds.size.x / 2 < xMin)
            {
                xMin = ListSquadUnits[i].SquadPos.x - ListSquadUnits[i].Avatar.bounds.size.x / 2;
            }
            if (ListSquadUnits[i].SquadPos.y < yMin)
            {
                yMin = ListSquadUnits[i].SquadPos.y;
            }
            if (ListSquadUnits[i].SquadPos.x + ListSquadUnits[i].Avatar.bounds.size.x / 2 > xMax)
            {
                xMax = ListSquadUnits[i].SquadPos.x + ListSquadUnits[i].Avatar.bounds.size.x / 2;
            }
            if (ListSquadUnits[i].SquadPos.y > yMax)
            {
                yMax = ListSquadUnits[i].SquadPos.y;
            }
        }
        SquadRect = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        // Midpoint of the rect: with the example above, pivot x is 0.75.
        SquadPivot = new Vector2((xMax + xMin) / 2, (yMax + yMin) / 2);
    }
    #endregion

    /// <summary>
    /// Clears isFullySpawned so that the stage cannot clear before the last meteorite appears, then
    /// starts the spawn chain.
    /// </summary>
    void SpawnMeteorites(XMLLevel data)
    {
        isFullySpawned = false;
        // Gap between meteorites: a Duration of 10 with a Count of 20 gives one every 0.5 s.
        float delay = data.Duration / data.Count;
        int origin = 0;
        Vector2 direction = Vector2.down;

        switch (data.Origin)
        {
            // Origin 1 comes from the left and flies down-right, origin 2 comes from the right and
            // flies down-left, and any other value falls straight down. Multiplying by sin 45°
            // makes each diagonal direction length 1.
            case 1:
                origin = -1;
                direction = new Vector2(1f, -1f) * Mathf.Sin(Mathf.Deg2Rad * 45f);
                break;
            case 2:
                origin = 1;
                direction = new Vector2(-1f, -1f) * Mathf.Sin(Mathf.Deg2Rad * 45f);
                break;
            default:
                break;
        }
        // Scales the unit direction to MeteorSpeed; a speed of 4 gives about (2.83, -2.83) from
        // the left.
        direction *= data.MeteorSpeed;
        StartCoroutine(CoSpawnMeteorites(data, delay, 0, origin, direction));
    }

    /// <summary>
    /// Each call spawns one meteorite, then starts a new coroutine for the next one. The check
    /// comes after the spawn, so a Count of 0 or less still yields one meteorite.
    /// </summary>
    IEnumerator CoSpawnMeteorites(XMLLevel data, float delay, int count, int origin, Vector2 force)
    {
        yield return new WaitForSeconds(delay);
        Meteorite meteor = ObjectPool.Spawn<Meteorite>("Meteorite", SpawnField);
        int rand = UnityEngine.Random.Range(0, 10);
        // Size from 0.5 to 1.5 scales HP: a size of 1.2 with an HPBase of 10 gives 12.
        float newsize = UnityEngine.Random.Range(0.5f, 1.5f);
        meteor.HP = newsize * data.HPBase;
        if (origin == 0)
        {
            // Enters one unit above the top edge at a random x across the full screen width.
            meteor.transform.position = new Vector3((UIController.ScreenSize.x / 2) - UnityEngine.Random.Range(0f, UIController.ScreenSize.x), Constants.CameraSize + 1f);
        }
        else if (rand >= 5)
        {
            // When rand is 5 to 9 (half the draws), a side meteorite enters one unit beyond its
            // side edge, at any height on screen.
            meteor.transform.position = new Vector3(origin * ((UIController.ScreenSize.x / 2) + 1f), Constants.CameraSize - UnityEngine.Random.Range(0f, Constants.CameraSize * 2));
        }
        else
        {
            // Otherwise it enters above the top edge, over the half of the screen on its origin's
            // side.
            meteor.transform.position = new Vector3(origin * ((UIController.ScreenSize.x / 2) - UnityEngine.Random.Range(0f, UIController.ScreenSize.x / 2)), Constants.CameraSize + 1f);
        }

        meteor.Activate(force, newsize);
        count++;
        // UpdateMeteoriteCount runs CheckStageState, but isFullySpawned is still false here, so
        // this cannot clear the stage.
        UpdateMeteoriteCount(1);
        UpdateObjectCount(1);
        if (count >= data.Count)
        {
            isFullySpawned = true;
            yield break;
        }
        StartCoroutine(CoSpawnMeteorites(data, delay, count, origin, force));
    }

    /// <summary>
    /// Only followers (FollowType above 0) count. A unit counts as moving while DOTween has any
    /// tween on its transform.
    /// </summary>
    bool IsSquadMemberMoving()
    {
        for (int i = 0; i < ListSquadUnits.Count; i++)
        {
            if (ListSquadUnits[i].Data.FollowType > 0 && DOTween.IsTweening(ListSquadUnits[i].transform))
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator CoStartSquadAction()
    {
        // Waits 0.1 s per squad member, for example 1.2 s for 12 members, before it polls the
        // followers.
        yield return new WaitForSeconds(0.1f * ListSquadUnits.Count);
        while (IsSquadMemberMoving())
        {
            yield return null;
        }
        yield return new WaitForSeconds(squadMoveDelay);
        // Stops if the game left the playing state during the waits, so the squad neither fires
        // nor sweeps.
        if (GameController.Instance.State != GameState.IsPlaying)
        {
            yield break;
        }
        for (int i = 0; i < ListSquadUnits.Count; i++)
        {
            ListSquadUnits[i].Attack(0);
        }
        MoveSquad();
    }

    /// <summary>
    /// One loop of the sweep: left edge to the screen's left side, then pivot, then right edge to
    /// the right side, then pivot again, after which the loop restarts. With a screen 6 wide and an
    /// xMin of -2.5, the first target is x = -0.5. The loop stops only when a tween kill such as
    /// SquadField.DOKill in CheckStageState ends it.
    /// </summary>
    void MoveSquad()
    {
        MoveSquad(-(UIController.ScreenSize.x / 2) - SquadRect.xMin, squadMoveSpeed, () =>
        {
            MoveSquad(SquadPivot.x, squadMoveSpeed, () =>
            {
                MoveSquad((UIController.ScreenSize.x / 2) - SquadRect.xMax, squadMoveSpeed, () =>
                {
                    MoveSquad(SquadPivot.x, squadMoveSpeed, MoveSquad);
                });
            });
        });
    }
    void MoveSquad(float x, float speed, TweenCallback callback)
    {
        // Linear, speed-based tween, so each leg lasts distance divided by speed. OnComplete
        // chains the next leg.
        SquadField.DOLocalMoveX(x, speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(callback);
    }

    /// <summary>
    /// Returns null when both lists are empty. It compares localPosition.y, which for squad units
    /// is measured in SquadField's space, and on a tie the earlier unit wins.
    /// </summary>
    public BaseUnit GetLowestUnit()
    {
        if ((ListSquadUnits.Count + ListFreeUnits.Count) == 0)
        {
            return null;
        }
        BaseUnit lowestUnit = (ListSquadUnits.Count > 0) ? ListSquadUnits[0] : ListFreeUnits[0];
        for (int i = 0; i < ListSquadUnits.Count; i++)
        {
            if (lowestUnit.transform.localPosition.y > ListSquadUnits[i].transform.localPosition.y)
            {
                lowestUnit = ListSquadUnits[i];
            }
        }
        for (int i = 0; i < ListFreeUnits.Count; i++)
        {
            if (lowestUnit.transform.localPosition.y > ListFreeUnits[i].transform.localPosition.y)
            {
                lowestUnit = ListFreeUnits[i];
            }
        }

        return lowestUnit;
    }

    public BaseUnit GetRandomUnit()
    {
        if ((ListSquadUnits.Count + ListFreeUnits.Count) == 0)
        {
            return null;
        }
        // Picks a list first (50/50 unless one list is empty), then a unit in it. With 1 squad
        // unit and 9 free units, the squad unit is chosen half the time.
        int chosenList = UnityEngine.Random.Range(0, 2);
        if (ListSquadUnits.Count == 0)
        {
            chosenList = 1;
        }
        else if (ListFreeUnits.Count == 0)
        {
            chosenList = 0;
        }
        int index = UnityEngine.Random.Range(0, (chosenList == 0) ? ListSquadUnits.Count : ListFreeUnits.Count);

        return ((chosenList == 0) ? ListSquadUnits[index] : ListFreeUnits[index]);
    }

    /// <summary>
    /// Defaults to the player's position. Because the search starts at 9999, the first unit is
    /// returned if every unit is farther away than that.
    /// </summary>
    public BaseUnit GetClosestUnit(Transform target = null)
    {
        if ((ListSquadUnits.Count + ListFreeUnits.Count) == 0)
        {
            return null;
        }
        if (target == null)
        {
            target = SamplePlayer.transform;
        }
        BaseUnit closestUnit = (ListSquadUnits.Count > 0) ? ListSquadUnits[0] : ListFreeUnits[0];
        float distance = 9999f;
        for (int i = 0; i < ListSquadUnits.Count; i++)
        {
            if (distance > Vector2.Distance(target.position, ListSquadUnits[i].transform.position))
            {
                closestUnit = ListSquadUnits[i];
                distance = Vector2.Distance(target.position, ListSquadUnits[i].transform.position);
            }
        }

        for (int i = 0; i < ListFreeUnits.Count; i++)
        {
            if (distance > Vector2.Distance(target.position, ListFreeUnits[i].transform.position))
            {
                closestUnit = ListFreeUnits[i];
                distance = Vector2.Distance(target.position, ListFreeUnits[i].transform.position);
            }
        }

        return closestUnit;
    }

    public void UpdateObjectCount(int value)
    {
        ObjectCount += value;
        txtUnitCount.text = "Objects Count: " + ObjectCount;
    }

    public void UpdateMeteoriteCount(int value)
    {
        MeteoriteCount += value;
        CheckStageState();
    }

    /// <summary>
    /// On clear it stops the sweep, recentres SquadField and resets the kill counter before it
    /// advances the wave.
    /// </summary>
    public void CheckStageState()
    {
        if (IsStageClear() && GameController.Instance.State == GameState.IsPlaying)
        {
            SquadField.DOKill();
            SquadField.localPosition = Vector3.zero;
            numUnitsDestroyed = 0;
            GameController.Instance.NextWave();
        }
    }

    bool IsStageClear()
    {
        // Needs spawning to be finished as well as empty lists and no meteorites.
        return isFullySpawned && ((ListFreeUnits.Count + ListSquadUnits.Count + MeteoriteCount) == 0);
    }

    // Drop PowerUp 
    public void CheckForDrop(Transform t)
    {
        //Counting number of Enemy Destroy
        numUnitsDestroyed += 1;

        // start with PowerMax 
        if (isStartWithPowerMax && (Global.Instance.Type != GameType.Boss))
        {
            // At most one drop per kill: the VIP power-max drop, then a stored item, each of which
            // returns at once.
            ItemUpgrade item = ObjectPool.Spawn<ItemUpgrade>(PowerUp.PowerMax.ToString(), SpawnField);
            item.transform.position = t.position;
            item.Activate();
            isStartWithPowerMax = false;
            return;
        }

        // if there is buff (item) used in stage => Drop
        for (int i = 0; i < DataController.Instance.Player.SpecialItemsUsed.Length - 2; i++)
        {
            // The last two slots of SpecialItemsUsed are never checked. The first slot with a
            // positive count drops its item, and the slot index is cast to PowerUp to name the
            // prefab.
            if (DataController.Instance.Player.SpecialItemsUsed[i] > 0)
            {
                PowerUp power = (PowerUp)i;
                Debug.Log(power.ToString());
                DataController.Instance.Player.SpecialItemsUsed[i]--;
                ItemUpgrade item = ObjectPool.Spawn<ItemUpgrade>(power.ToString(), SpawnField);
                item.transform.position = t.position;
                item.Activate();
                DataController.Instance.SaveLocal();
                // Each item drop also adds one to AchievementProcessing[10] and saves it.
                Achievement.Instance.AchievementProcessing[10] += 1;
                Achievement.Instance.SaveProcess();
                return;
            }
        }
        // Boss games drop only the items above.
        if (Global.Instance.Type == GameType.Boss)
        {
            return;
        }
        if (levelData != null)
        {
            // Drop bullet upgrade
            float percentage = UnityEngine.Random.Range(0.0f, 100.0f);
            // The bullet-upgrade chance falls with upgrades: 20% below 4, 5% for 4 to 7, and 1%
            // from 8 on.
            if (SamplePlayer.UpgradeCount < 4)
            {
                if (percentage < 20)
                {
                    ItemUpgrade item = ObjectPool.Spawn<ItemUpgrade>(PowerUp.BulletUpgrade.ToString(), SpawnField);
                    item.transform.position = t.position;
                    item.Activate();
                }
            }
            else if (SamplePlayer.UpgradeCount < 8)
            {
                if (percentage < 5)
                {
                    ItemUpgrade item = ObjectPool.Spawn<ItemUpgrade>(PowerUp.BulletUpgrade.ToString(), SpawnField);
                    item.transform.position = t.position;
                    item.Activate();
                }
            }
            else if (percentage < 1)
            {
                ItemUpgrade item = ObjectPool.Spawn<ItemUpgrade>(PowerUp.BulletUpgrade.ToString(), SpawnField);
                item.transform.position = t.position;
                item.Activate();
            }

            // Drop ship
            percentage = UnityEngine.Random.Range(0, (100 * levelData.Count));
            // The int overload of Random.Range gives a whole number in [0, 100 × waves). With 5
            // waves that is 500 values, so ship values 0 to 2 drop 10/500 = 2% of the time. This
            // roll is separate from the bullet roll, so one kill can drop both.
            if (percentage < 10)
            {
                ItemShip item = ObjectPool.Spawn<ItemShip>("ItemShip", SpawnField);
                item.Value = UnityEngine.Random.Range(0, 3);
                item.transform.position = t.position;
                item.Activate();
            }
            else if (percentage < 13)
            {
                // Draws 10 to 12 (0.6% with 5 waves) drop ship value 3, but only when the player
                // owns more than 3 aircraft.
                if (DataController.Instance.Player.PlayerAircrafts.Count > 3)
                {
                    ItemShip item = ObjectPool.Spawn<ItemShip>("ItemShip", SpawnField);
                    item.Value = 3;
                    item.transform.position = t.position;
                    item.Activate();
                }
            }
            else if (percentage < 14)
            {
                if (DataController.Instance.Player.PlayerAircrafts.Count > 3)
                {
                    // Draw 13 drops ship value 3 or 4 (Range excludes 5), but only when aircraft
                    // slot 3 or 4 is above level 1.
                    if (DataController.Instance.Player.PlayerAircraftLevels[3] > 1 || DataController.Instance.Player.PlayerAircraftLevels[4] > 1)
                    {
                        ItemShip item = ObjectPool.Spawn<ItemShip>("ItemShip", SpawnField);
                        item.Value = UnityEngine.Random.Range(3, 5);
                        item.transform.position = t.position;
                        item.Activate();
                    }
                }
            }
        }
    }
}

/// <summary>
/// Per-unit settings. Unity's own serializer skips auto-properties, so only Weapons and
/// UpgradeItemDropRate are serialized by it.
/// </summary>
[Serializable]
public class BaseUnitData
{
    public string SpawnName { get; set; }
    public string MovePattern { get; set; }

    public string BulletPattern { get; set; }
    public string BulletID { get; set; }
    public List<string> Weapons = new List<string>();
    public float FireRate { get; set; }
    public float BulletSpeed { get; set; }
    public float FireDelay { get; set; }
    public float HP { get; set; }
    public float UpgradeItemDropRate = 0.05f;
    public int Point { get; set; }
    /// <summary>
    /// For non-followers, CoStartSpawn adds this delay to the path time.
    /// </summary>
    public float MoveDelay { get; set; }
    public float MoveSpeed { get; set; }
    public float MoveDuration { get; set; }
    /// <summary>
    /// Above 0, the unit is a follower: CoStartSquadAction waits for its path to end.
    /// </summary>
    public int FollowType { get; set; }
    public SquadState SquadState { get; set; }
    /// <summary>
    /// Live HP; CoStartSpawn multiplies it by the game mode after SetUpData.
    /// </summary>
    public float CurrentHP { get; set; }

}
