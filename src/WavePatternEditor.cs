/*
 * The wave editor: lists every enemy prefab, keeps the unit that tiles are placed with and the
 * selected units, and has the buttons that edit them. A wave is loaded from and saved to the same
 * level files the game plays (Resources/Levels/level-wave.xml).
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton editor controller that other objects reach through Instance; every map operation
/// (spawning, clearing, selection, motion reset) is delegated to EditorSpawnField.Instance, while
/// this class keeps only the palette and the batch flag.
/// </summary>
public class WavePatternEditor : MonoBehaviour
{
    public static WavePatternEditor Instance { get; set; }

    /// <summary>
    /// Palette entry that new tiles are placed with; it changes only through SetCurrentUnit or the
    /// auto-selection in Start.
    /// </summary>
    public EditorCollectionUnit CurrentEditorUnit { get; set; }
    public bool IsBatchEdit { get; set; }

    [SerializeField]
    private EditorCollectionUnit collectionUnitPrefab;
    [SerializeField]
    private Transform unitList;
    [SerializeField]
    private Text txtSelectedUnit;
    [SerializeField]
    private Text txtBatchEdit;
    [SerializeField]
    private int tileSize = 60;
    [SerializeField]
    private int width = 12;
    [SerializeField]
    private int height = 10;

    /// <summary>
    /// Palette entries keyed by prefab name, filled once in Start; OnLoadWave looks them up by
    /// XMLUnit.SpawnName. Add throws if two prefabs loaded from Units/ share a name, so those names
    /// must be unique.
    /// </summary>
    private Dictionary<string, EditorCollectionUnit> collectionUnits = new Dictionary<string, EditorCollectionUnit>();

    /// <summary>
    /// Instance and the global editor flag are set in Awake, so both are in place before any Start
    /// method runs in the scene.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        Global.Instance.isEditorMode = true;
    }

    private void Start()
    {
        // The grid is width × height tiles of tileSize each: 12 × 10 tiles of 60 with the
        // serialized defaults.
        EditorSpawnField.Instance.SetUp(tileSize, width, height);
        foreach (BaseUnit unit in Resources.LoadAll<BaseUnit>("Units/"))
        {
            EditorCollectionUnit item = Instantiate(collectionUnitPrefab, unitList, false);
            item.SetUp(unit.Avatar, unit.name);
            collectionUnits.Add(unit.name, item);
            // OnSelected is called for an entry only while CurrentEditorUnit is still null.
            if (CurrentEditorUnit == null)
            {
                item.OnSelected();
            }
        }
        // Same label text that OnBatchEditToggled writes, so the label matches IsBatchEdit from
        // the first frame.
        txtBatchEdit.text = "Batch edit: " + (IsBatchEdit ? "ON" : "OFF");
    }

    /// <summary>
    /// The old entry is deselected before the new one is stored, so at most one palette entry is
    /// highlighted. Passing null clears the current unit, and passing the current unit deselects it
    /// and then sets it again.
    /// </summary>
    public void SetCurrentUnit(EditorCollectionUnit unit)
    {
        if (CurrentEditorUnit != null)
        {
            CurrentEditorUnit.OnDeselected();
        }
        CurrentEditorUnit = unit;
    }

    /// <summary>
    /// Builds a one-line summary of the unit's data, with Weapons joined by commas. SetSelected
    /// calls this again after each edit so the label shows the new values.
    /// </summary>
    public void OnEditUnitSelected(EditorUnit unit)
    {
        txtSelectedUnit.text = unit.Data.SpawnName + " move: " + unit.Data.MovePattern + " weapons: " + string.Join(",", unit.Data.Weapons)
            + " HP: " + unit.Data.HP + " point: " + unit.Data.Point + " bullet: " + unit.Data.BulletID + " fire rate: " + unit.Data.FireRate
            + " fire delay: " + unit.Data.FireDelay + " bullet speed: " + unit.Data.BulletSpeed + " move speed: " + unit.Data.MoveSpeed
            + " move delay: " + unit.Data.MoveDelay + " move duration: " + unit.Data.MoveDuration + " squad: " + unit.Data.SquadState
            + " follow: " + unit.Data.FollowType;
    }

    public void OnBatchEditToggled()
    {
        IsBatchEdit = !IsBatchEdit;
        txtBatchEdit.text = "Batch edit: " + (IsBatchEdit ? "ON" : "OFF");
    }

    /// <summary>
    /// The path is Constants.LevelData.Path plus "level-wave", e.g. level 2, wave 3 gives Path +
    /// "2-3". The map is cleared before the null check, so loading a wave that has no file leaves
    /// an empty map.
    /// </summary>
    public void OnLoadWave(int level, int wave)
    {
        XMLLevel data = XMLLevel.LoadFromResources(Constants.LevelData.Path + level + "-" + wave);
        EditorSpawnField.Instance.ClearMap();
        if (data == null)
        {
            return;
        }
        foreach (XMLUnit unit in data.Units)
        {
            EditorCollectionUnit editorData;
            // For a SpawnName that matches no prefab, TryGetValue leaves editorData null, and
            // SpawnTileUnit receives that null.
            collectionUnits.TryGetValue(unit.SpawnName, out editorData);
            EditorSpawnField.Instance.SpawnTileUnit(unit, editorData);
        }
    }

    /// <summary>
    /// Each placed unit's data is copied field by field into an XMLUnit. Weapons becomes one
    /// comma-joined string and SquadState is stored as its int value, matching the fields that
    /// XMLUnit declares. The position comes from WorldPos, and the axis values are copied as well.
    /// </summary>
    public void OnSaveWave(int level, int wave)
    {
        List<XMLUnit> units = new List<XMLUnit>();
        foreach (EditorUnit unit in EditorSpawnField.Instance.GetUnits())
        {
            units.Add(new XMLUnit
            {
                SpawnName = unit.Data.SpawnName,
                MovePattern = unit.Data.MovePattern,
                BulletPattern = unit.Data.BulletPattern,
                BulletID = unit.Data.BulletID,
                FireRate = unit.Data.FireRate,
                FireDelay = unit.Data.FireDelay,
                BulletSpeed = unit.Data.BulletSpeed,
                HP = unit.Data.HP,
                Point = unit.Data.Point,
                MoveDelay = unit.Data.MoveDelay,
                MoveSpeed = unit.Data.MoveSpeed,
                Weapons = string.Join(",", unit.Data.Weapons),
                SquadState = (int)unit.Data.SquadState,
                FollowType = unit.Data.FollowType,
                MoveDuration = unit.Data.MoveDuration,
                X = unit.WorldPos.x,
                Y = unit.WorldPos.y,
                AxisX = unit.AxisX,
                AxisY = unit.AxisY
            });
        }
        // Same path format as OnLoadWave, so a saved wave is found again by loading the same level
        // and wave; an existing file is overwritten.
        new XMLLevel { Units = units.ToArray() }.SaveToResources(Constants.LevelData.Path + level + "-" + wave);
    }

    public void OnClearMap()
    {
        EditorSpawnField.Instance.ClearMap();
    }

    /// <summary>
    /// Like every OnSet handler below, this changes only the selected units; with nothing selected,
    /// nothing changes and the label stays as it is.
    /// </summary>
    public void OnSetMovePattern(string movePattern)
    {
        SetSelected(data => data.MovePattern = movePattern);
    }

    public void OnSetHP(float hp)
    {
        SetSelected(data => data.HP = hp);
    }

    public void OnSetPoint(int point)
    {
        SetSelected(data => data.Point = point);
    }

    public void OnSetBulletID(string bulletID)
    {
        SetSelected(data => data.BulletID = bulletID);
    }

    public void OnSetFireRate(float fireRate)
    {
        SetSelected(data => data.FireRate = fireRate);
    }

    public void OnSetFireDelay(float fireDelay)
    {
        SetSelected(data => data.FireDelay = fireDelay);
    }

    public void OnSetBulletSpeed(float bulletSpeed)
    {
        SetSelected(data => data.BulletSpeed = bulletSpeed);
    }

    public void OnSetMoveSpeed(float moveSpeed)
    {
        SetSelected(data => data.MoveSpeed = moveSpeed);
    }

    public void OnSetMoveDelay(float moveDelay)
    {
        SetSelected(data => data.MoveDelay = moveDelay);
    }

    public void OnSetMoveDuration(float moveDuration)
    {
        SetSelected(data => data.MoveDuration = moveDuration);
    }

    /// <summary>
    /// 0 free, 1 in the squad, 2 out of it.
    /// </summary>
    public void OnSetSquadState(int squadState)
    {
        // The int is cast without a range check, so a value such as 5 is kept as an undefined
        // SquadState and saved as 5.
        SetSelected(data => data.SquadState = (SquadState)squadState);
    }

    public void OnSetFollowType(int followType)
    {
        SetSelected(data => data.FollowType = followType);
    }

    /// <summary>
    /// Sets a value of every selected unit, and shows the first one's data again.
    /// </summary>
    private void SetSelected(System.Action<BaseUnitData> set)
    {
        // The action edits each selected unit's BaseUnitData in place. With several units
        // selected, the label then shows only the first one.
        foreach (EditorUnit unit in EditorSpawnField.Instance.SelectedUnits)
        {
            set(unit.Data);
        }
        if (EditorSpawnField.Instance.SelectedUnits.Count > 0)
        {
            OnEditUnitSelected(EditorSpawnField.Instance.SelectedUnits[0]);
        }
    }

    /// <summary>
    /// Unlike the OnSet handlers, this goes through EditorUnit.AddWeapon and does not refresh the
    /// summary label.
    /// </summary>
    public void OnAddWeapon(string weapon)
    {
        foreach (EditorUnit unit in EditorSpawnField.Instance.SelectedUnits)
        {
            unit.AddWeapon(weapon);
        }
    }

    public void OnRemoveWeapon(string weapon)
    {
        foreach (EditorUnit unit in EditorSpawnField.Instance.SelectedUnits)
        {
            unit.RemoveWeapon(weapon);
        }
    }

    public void OnPreviewMove()
    {
        foreach (EditorUnit unit in EditorSpawnField.Instance.SelectedUnits)
        {
            // The move pattern is loaded by name from MovePatterns/ on each call; Resources.Load
            // gives null when no asset has that name, and that null is passed on to PreviewMove.
            unit.PreviewMove(Resources.Load<DOTweenPath>("MovePatterns/" + unit.Data.MovePattern));
        }
    }

    public void OnPreviewFire()
    {
        foreach (EditorUnit unit in EditorSpawnField.Instance.SelectedUnits)
        {
            foreach (string weapon in unit.Data.Weapons)
            {
                // Each weapon name fires its own preview, with the pattern of the same name loaded
                // from BulletPatterns/, so a unit with two weapons previews two patterns.
                unit.PreviewFire(weapon, Resources.Load<BulletPattern>("BulletPatterns/" + weapon));
            }
        }
    }

    public void OnResetMotions()
    {
        EditorSpawnField.Instance.ResetMotions();
    }
}
