/*
 * The wave editor's jobs as the player does them: placing and removing units, selecting them,
 * editing and previewing their moves and weapons, and a saved wave loaded back and played.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Opens the WavePatternEditor scene and works the field through pointer touches at cell
/// coordinates, tapped handlers and typed keys. It then checks placed units through
/// EditorSpawnField.Instance, the screen text and the count of active components. Tests that save
/// overwrite or create a level file under Resources/Levels, so each one restores the shipped text
/// or deletes its own file in a finally block. Units() flattens each unit's data and weapon
/// components into one string, so a save-and-load round trip can be compared whole.
/// </summary>
public class EditorTests : GameTest
{
    /// <summary>
    /// Colour of the pointer and of a unit on a cell above the screen; row 12 gives it, row 1 gives
    /// white at 0.7 alpha.
    /// </summary>
    private static readonly Color Orange = new Color(1, 0.5f, 0, 0.7f);

    private static EditorSpawnField Field
    {
        get { return EditorSpawnField.Instance; }
    }

    /// <summary>
    /// Level n's first wave file, named "n-1.xml"; for example 7 gives Levels/7-1.xml under
    /// Application.dataPath.
    /// </summary>
    private static string LevelFile(int level)
    {
        return Path.Combine(Application.dataPath, "Resources", "Levels", level + "-1.xml");
    }

    /// <summary>
    /// Points at the cell at that column and row (from the bottom left) and clicks it.
    /// </summary>
    private void Click(int column, int row)
    {
        // Cells are 60 pixels wide, with column 0 centred at x 30 and row 0 at y 350. For example,
        // column 6, row 1 gives "touch 390 410".
        Type("touch " + (30 + 60 * column) + " " + (350 + 60 * row));
        Tap("EditorSpawnField.OnPointerClick");
    }

    /// <summary>
    /// Opens the editor with the pointer over the field, in add mode with that unit picked.
    /// </summary>
    private void StartAdding(int unit)
    {
        Start("WavePatternEditor");
        Tap("EditorSpawnField.OnPointerEnter");
        // The number is the unit's place in the editor's unit list; entry 1 places Enemy02, as the
        // first test shows.
        Tap("EditorCollectionUnit#" + unit + ".OnPointerClick");
    }

    /// <summary>
    /// Starts the game again and plays the seventh level, as saved, from the stage map.
    /// </summary>
    private void PlaySavedLevelSeven()
    {
        // Restart keeps the level files on disk, so the level 7 saved by the test is the one
        // loaded from the stage map. Node #6 is the seventh node.
        Restart();
        Wait(1);
        Tap("CampaignScreen.OnButtonStage");
        Wait(0.5f);
        Tap("UIButtonSimple#6.OnPointerClick");
        Assert.Contains("LEVEL 1-7", Screen("LevelInfoPopup"));
        Tap("LevelInfoPopup.OnPlay");
    }

    /// <summary>
    /// Counts only components whose objects are active in the hierarchy, so hidden or pooled
    /// objects are left out.
    /// </summary>
    private static int Active<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>().Count(c => c.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Each placed unit: name, cell, world position, colour, move pattern, weapons (data and components).
    /// </summary>
    private static string[] Units()
    {
        // The string holds both the saved data (Data.Weapons) and the weapon components actually
        // built (Weapons.Keys), so a reload must rebuild both the same way.
        return Field.GetUnits().Select(u => u.Data.SpawnName + " " + u.AxisX + "," + u.AxisY + " " + u.WorldPos + " " + u.Avatar.color
            + " " + u.Data.MovePattern + " " + string.Join(",", u.Data.Weapons) + " " + string.Join(",", u.Weapons.Keys)).ToArray();
    }

    [Fact]
    public void AddModePlacesAndRemovesUnitsAndMarksCellsAboveTheScreen()
    {
        StartAdding(1);
        Assert.Contains("EditState: Mode | <color=#00FF00>ADD</color>", Screen());
        Click(6, 1);
        Image pointer = GameObject.Find("Pointer").GetComponent<Image>();
        Assert.Equal(new Color(1, 1, 1, 0.7f), pointer.color);
        Click(6, 12);
        Assert.Equal(Orange, pointer.color);

        // Column 6 lands on AxisX 1, and rows 1 and 12 land on AxisY -11 and 11, so one row step
        // is 2 on AxisY.
        EditorUnit[] units = Field.GetUnits();
        Assert.Equal(new[] { "Enemy02", "Enemy02" }, units.Select(u => u.Data.SpawnName));
        Assert.Equal(new[] { 1, 1 }, units.Select(u => u.AxisX));
        Assert.Equal(new[] { -11, 11 }, units.Select(u => u.AxisY));
        Assert.Equal(Orange, units[1].Avatar.color);
        Assert.Equal(0.3f, units[1].WorldPos.x, 3);
        Assert.Equal(7.5f, units[1].WorldPos.y, 3);

        // In add mode, clicking an occupied cell removes that unit; counting active EditorUnits
        // also confirms its object was hidden.
        Click(6, 12);
        Assert.Single(Field.GetUnits());
        Assert.Equal(1, Active<EditorUnit>());
        NoErrors();
    }

    [Fact]
    public void EditModeSelectsOneOrSeveralUnitsAndTSelectsAll()
    {
        StartAdding(0);
        Click(1, 1);
        Click(2, 1);
        Click(3, 1);
        Tap("EditorSpawnField.OnEditToggled");
        // Without batch editing, each click replaces the selection, so after the second click only
        // the third unit is selected.
        Click(2, 1);
        Assert.Contains("SelectedUnit: Enemy01 move:  weapons: ", Screen());
        Click(3, 1);
        Assert.Equal(new[] { Field.GetUnits()[2] }, Field.SelectedUnits);

        Tap("WavePatternEditor.OnBatchEditToggled");
        Assert.Contains("BatchEdit: Batch edit: ON", Screen());
        // With batch editing on, clicks toggle units and the earlier selection carries over. The
        // selection starts as {third}; clicking the first unit adds it, and clicking the third
        // removes it, leaving {first}.
        Click(1, 1);
        Click(3, 1);
        Assert.Equal(new[] { Field.GetUnits()[0] }, Field.SelectedUnits);
        Type("key T");
        Assert.Equal(3, Field.SelectedUnits.Count);
        // Each selected unit shows its own active EditPointer image, so selecting all three gives
        // three.
        Assert.Equal(3, Object.FindObjectsOfType<Image>().Count(i => i.name == "EditPointer" && i.gameObject.activeInHierarchy));
        NoErrors();
    }

    [Fact]
    public void PreviewShowsMovePointsAndFiresUntilReset()
    {
        // Level 1's first wave: a squad and an outer unit whose weapon fires B1.
        Start("WavePatternEditor");
        Tap("WavePatternEditor.OnLoadWave", 1, 1);
        Tap("EditorSpawnField.OnEditToggled");
        Tap("WavePatternEditor.OnBatchEditToggled");
        Type("key T");
        Tap("WavePatternEditor.OnSetMovePattern", "dive");
        Tap("WavePatternEditor.OnAddWeapon", "Spread3");
        Assert.All(Field.GetUnits(), u => Assert.Equal("dive", u.Data.MovePattern));
        Assert.All(Field.GetUnits(), u => Assert.Contains("Spread3", u.Data.Weapons));
        Tap("WavePatternEditor.OnRemoveWeapon", "Spread3");
        // Removing Spread3 from all units leaves each unit's own weapons, so only the fourth unit
        // keeps Single.
        Assert.Equal(new[] { "", "", "", "Single" }, Field.GetUnits().Select(u => string.Join(",", u.Data.Weapons)));

        Tap("WavePatternEditor.OnPreviewMove");
        Assert.Contains("EditorMovePoint: 1", Screen("EditorSpawnField"));
        Tap("WavePatternEditor.OnPreviewFire");
        Wait(3.5f);
        Assert.NotEqual(0, Active<BasicBullet>());

        Tap("WavePatternEditor.OnResetMotions");
        Assert.DoesNotContain("EditorMovePoint", Screen("EditorSpawnField"));
        // After the reset, each unit is back at its cell, 30 local units per axis step, for
        // example AxisX 1 at x 30.
        Assert.All(Field.GetUnits(), u => Assert.Equal(new Vector3(u.AxisX * 30, u.AxisY * 30), u.transform.localPosition));
        // Reset also stops the firing, so within 5 s no bullet is still active.
        Wait(5);
        Assert.Equal(0, Active<BasicBullet>());
        NoErrors();
    }

    [Fact]
    public void HandMadeWaveIsGivenItsDataPreviewedSavedLoadedBackAndPlayed()
    {
        // The editor starts with the list's first unit picked.
        Start("WavePatternEditor");
        Tap("EditorSpawnField.OnPointerEnter");
        Click(2, 4);
        Click(9, 4);
        Tap("EditorSpawnField.OnEditToggled");
        Tap("WavePatternEditor.OnBatchEditToggled");
        Type("key T");
        Tap("WavePatternEditor.OnSetMovePattern", "dive");
        Tap("WavePatternEditor.OnSetSquadState", 1);
        Tap("WavePatternEditor.OnSetHP", 2);
        Tap("WavePatternEditor.OnSetPoint", 25);
        Tap("WavePatternEditor.OnSetBulletID", "B1");
        Tap("WavePatternEditor.OnSetFireRate", 2);
        Tap("WavePatternEditor.OnSetBulletSpeed", 4);
        Assert.Contains("SelectedUnit: Enemy01 move: dive weapons:  HP: 2 point: 25 bullet: B1 fire rate: 2 fire delay: 0 bullet speed: 4", Screen());
        Tap("WavePatternEditor.OnAddWeapon", "Single");
        Tap("WavePatternEditor.OnPreviewFire");
        Wait(2.5f);
        Assert.NotEqual(0, Active<BasicBullet>());
        Tap("WavePatternEditor.OnResetMotions");
        // Captured before saving, to compare with what the reload builds.
        string[] saved = Units();
        // The shipped level 7 text, written back in the finally block however the test ends.
        string shipped = File.ReadAllText(LevelFile(7));
        try
        {
            // Saved as level 7, wave 1; clearing the map then proves the reload really comes from
            // the file.
            Tap("WavePatternEditor.OnSaveWave", 7, 1);
            Tap("WavePatternEditor.OnClearMap");
            Assert.Empty(Field.GetUnits());
            Tap("WavePatternEditor.OnLoadWave", 7, 1);
            Assert.Equal(saved, Units());
            NoErrors();

            PlaySavedLevelSeven();
            Wait(3);
            Assert.Contains("Wave: WAVE 1/1", Screen());
            // Both units play with the pattern name as saved.
            Assert.Equal(new[] { "Enemy01 dive", "Enemy01 dive" }, UnitController.Instance.ListAllUnits.Select(u => u.name + " " + u.Data.MovePattern));

            // Enemies fire B1, the bullet ID set in the editor.
            WaitUntil(() => Object.FindObjectsOfType<BasicBullet>().Any(b => b.name == "B1" && b.gameObject.activeInHierarchy), 5);
            // The ship flies under each enemy in turn until it is shot down.
            foreach (BaseUnit enemy in UnitController.Instance.ListAllUnits.ToArray())
            {
                DragShipTo(new Vector2(enemy.transform.position.x, -4));
                WaitUntil(() => !UnitController.Instance.ListAllUnits.Contains(enemy), 10);
            }
            // Two enemies at 25 points each give the score of 50.
            Assert.Contains("Score: 50", Screen());
            WaitUntil(() => GameObject.Find("BtnNext") != null, 10);
            Assert.Contains("ResultScore: 50", Screen());
            NoErrors();
        }
        finally
        {
            File.WriteAllText(LevelFile(7), shipped);
        }
    }

    [Fact]
    public void PlayedWaveLeavesItsMovePatternsAsTheyAreAndSpawnsAUnitWhosePatternIsUnknown()
    {
        Start("WavePatternEditor");
        Tap("EditorSpawnField.OnPointerEnter");
        Click(2, 4);
        Click(5, 4);
        Click(9, 4);
        Tap("EditorSpawnField.OnEditToggled");
        Tap("WavePatternEditor.OnBatchEditToggled");
        Type("key T");
        Tap("WavePatternEditor.OnSetMovePattern", "dive");
        Tap("WavePatternEditor.OnSetHP", 2);
        Tap("WavePatternEditor.OnBatchEditToggled");
        Click(2, 4);
        // Only the first unit gets "Dive" with a capital letter, and only the second gets a
        // duration of 4. The rest keep "dive" and duration 0.
        Tap("WavePatternEditor.OnSetMovePattern", "Dive");
        Click(5, 4);
        Tap("WavePatternEditor.OnSetMoveDuration", 4);
        string shipped = File.ReadAllText(LevelFile(7));
        try
        {
            Tap("WavePatternEditor.OnSaveWave", 7, 1);
            PlaySavedLevelSeven();
            Wait(1.2f);
            // The unknown "Dive" is kept exactly as typed and its unit still spawns. Durations
            // come through as set: 0 and 4.
            Assert.Equal(new[] { "Dive 0", "dive 4", "dive 0" }, UnitController.Instance.ListAllUnits.Select(u => u.Data.MovePattern + " " + u.Data.MoveDuration));
            // A unit with its own duration of 4 leaves the shared dive path resource at its 1.5.
            Assert.Equal(1.5f, Resources.Load<DG.Tweening.DOTweenPath>("MovePatterns/dive").duration);
            NoErrors();
        }
        finally
        {
            File.WriteAllText(LevelFile(7), shipped);
        }
    }

    [Fact]
    public void UnitsPlacedFromOneEntryKeepTheirOwnWeaponsThroughSaveAndLoad()
    {
        StartAdding(1);
        Click(2, 4);
        Click(3, 4);
        Tap("EditorSpawnField.OnEditToggled");
        Tap("WavePatternEditor.OnBatchEditToggled");
        Type("key T");
        Tap("WavePatternEditor.OnAddWeapon", "Single");
        string[] saved = Units();
        // Each unit ends in " Single Single": once in its data and once as a built weapon
        // component, added to each unit separately.
        Assert.All(saved, u => Assert.EndsWith(" Single Single", u));
        try
        {
            // Level 98 is a file of this test's own, deleted afterwards.
            Tap("WavePatternEditor.OnSaveWave", 98, 1);
            Tap("WavePatternEditor.OnLoadWave", 98, 1);
            Assert.Equal(saved, Units());
            NoErrors();
        }
        finally
        {
            File.Delete(LevelFile(98));
        }
    }
}
