/*
 * The WavePatternEditor scene: camera, touch and UI conversions, a disabled GameController (the
 * preview bullets read its camera), the spawn field with its pointer and mode switch, the wave
 * editor with its unit list and buttons; and the editor-only prefabs (tile unit, edit pointer,
 * move point, list entry).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterEditor()
    {
        SceneManager.RegisterScene("WavePatternEditor", EditorScene.Create);
        Resources.Register("EditorTileUnit", () =>
        {
            GameObject o = Build.Obj("EditorTileUnit");
            Build.Add<EditorUnit>(o, ("Avatar", Build.Image("Avatar", o.transform)), ("MovePath", o.AddComponent<DOTweenPath>()));
            return o;
        });
        Resources.Register("EditPointer", () => Build.Image("EditPointer", null).gameObject);
        Resources.Register("EditorMovePoint", () => Build.Text("EditorMovePoint", null).gameObject);
    }
}

public static class EditorScene
{
    /// <summary>
    /// The spawn field's bottom edge is the game screen's centre line (world y 0) and it reaches
    /// above the game screen; the camera looks 3.2 units higher so the whole field fits the screen.
    /// A cell's screen position is (30 + 60 * column, 350 + 60 * row), rows 11-13 above the game screen.
    /// </summary>
    public static void Create()
    {
        Scenes.Persistent();
        Camera camera = Build.Add<Camera>("Main Camera", null, ("orthographic", true), ("orthographicSize", Constants.CameraSize));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 3.2f, -10);
        Build.Add<TouchController>("TouchController", null, ("touchCamera", camera));
        Build.Add<UIController>("UIController", null);
        // Only its Awake runs: Instance, with the camera and the size BasicBullet measures the screen by.
        Build.Add<GameController>("GameController", null, ("MainCamera", camera), ("CameraSize", Constants.CameraSize)).enabled = false;
        Transform gameField = Build.Obj("GameField").transform;

        // A camera canvas: one reference pixel is 0.01 world units.
        Transform canvas = Build.Obj("EditorCanvas").transform;
        canvas.position = new Vector3(0, 3.2f, 0);
        canvas.localScale = Vector3.one * 0.01f;
        Transform viewport = Build.Obj("Viewport", canvas).transform;
        RectTransform field = (RectTransform)Build.Obj("SpawnField", viewport).transform;
        field.localPosition = new Vector3(0, 100, 0);
        EditorSpawnField spawnField = Build.Add<EditorSpawnField>(viewport.gameObject, ("GameField", gameField), ("GameCamera", camera),
            ("pointer", Build.Image("Pointer", field)), ("viewport", viewport), ("spawnField", field),
            ("txtEditState", Build.Text("EditState", viewport)), ("editIcon", Build.Image("EditIcon", viewport)));

        GameObject panel = Build.Obj("Editor", canvas);
        panel.transform.localPosition = new Vector3(0, -540, 0);
        WavePatternEditor editor = Build.Add<WavePatternEditor>(panel, ("collectionUnitPrefab", CollectionUnit()),
            ("unitList", Build.Obj("UnitList", panel.transform).transform), ("txtSelectedUnit", Build.Text("SelectedUnit", panel.transform)),
            ("txtBatchEdit", Build.Text("BatchEdit", panel.transform)), ("tileSize", 60), ("width", 12), ("height", 14));

        Transform buttons = Build.Obj("Buttons", canvas).transform;
        Build.Button("BtnEditMode", buttons, spawnField.OnEditToggled, "ADD/EDIT");
        Build.Button("BtnBatchEdit", buttons, editor.OnBatchEditToggled, "BATCH EDIT");
        Build.Button("BtnClear", buttons, editor.OnClearMap, "CLEAR");
        Build.Button("BtnPreviewMove", buttons, editor.OnPreviewMove, "PREVIEW MOVE");
        Build.Button("BtnPreviewFire", buttons, editor.OnPreviewFire, "PREVIEW FIRE");
        Build.Button("BtnReset", buttons, editor.OnResetMotions, "RESET");
        foreach (DOTweenPath path in Resources.LoadAll<DOTweenPath>("MovePatterns/"))
        {
            string name = path.name;
            Build.Button("BtnMove_" + name, buttons, () => editor.OnSetMovePattern(name), name.ToUpper());
        }
        foreach (BulletPattern weapon in Resources.LoadAll<BulletPattern>("BulletPatterns/"))
        {
            string name = weapon.name;
            Build.Button("BtnAdd_" + name, buttons, () => editor.OnAddWeapon(name), "+" + name.ToUpper());
            Build.Button("BtnRemove_" + name, buttons, () => editor.OnRemoveWeapon(name), "-" + name.ToUpper());
        }
    }

    /// <summary>
    /// The unit list's entry: avatar, name and the selection mark.
    /// </summary>
    private static EditorCollectionUnit CollectionUnit()
    {
        return Host.Prefab(() =>
        {
            GameObject o = Build.Obj("CollectionUnit");
            Build.Add<EditorCollectionUnit>(o, ("Avatar", Build.Image("Avatar", o.transform)), ("TxtName", Build.Text("TxtName", o.transform)),
                ("selected", Build.Image("Selected", o.transform, false).gameObject));
            return o;
        }).GetComponent<EditorCollectionUnit>();
    }
}
