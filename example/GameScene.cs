/*
 * The Game scene: camera, the controllers, the player's ship with its weapon, the in-game interface
 * with its popups, the result and pause popups and the PvP rivals' panels, each component wired as
 * the Unity inspector holds it; and the layer collisions of the project settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterGame()
    {
        SceneManager.RegisterScene("Game", GameScene.Create);
        GamePrefabs.Register();
    }
}

public static class GameScene
{
    private const int Gameplay = 8, PlayerUnit = 9, EnemyUnit = 10, PlayerBullet = 11, EnemyBullet = 12, Item = 13;

    public static void Create()
    {
        Scenes.Persistent();
        SetLayerCollisions();

        Camera camera = Build.Add<Camera>("Main Camera", null, ("orthographic", true), ("orthographicSize", Constants.CameraSize));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        GameController controller = Build.Add<GameController>("GameController", null, ("MainCamera", camera), ("bgMusic", Build.Clip("GameMusic")));
        UnitController units = Build.Add<UnitController>("UnitController", null,
            ("SpawnField", Build.Obj("SpawnField").transform), ("SquadField", Build.Obj("SquadField").transform));
        PlayerAircraft player = Player(camera);
        Build.Set(units, ("SamplePlayer", player));
        Build.Add<BulletPatternsController>("BulletPatternsController", null);
        Build.Add<EffectController>("EffectController", null);
        Build.Add<PowerUpController>("PowerUpController", null);
        Build.Add<AircraftAssetController>("AircraftAssetController", null, ("PlayerAircrafts", Ships()),
            ("ShipItemAvatars", new[] { Build.Sprite("ShipItem1"), Build.Sprite("ShipItem2"), Build.Sprite("ShipItem3"), Build.Sprite("ShipItem4"), Build.Sprite("ShipItem5") }));
        Build.Add<TouchController>("TouchController", null, ("touchCamera", camera));
        Build.Add<UIController>("UIController", null);

        Transform canvas = Build.Obj("GameCanvas").transform;
        Build.Add<ScrollingBg>("ScrollingBg", canvas, ("bg", Build.Add<RawImage>("Background", canvas)),
            ("bgObjects", new[] { Build.Sprite("Planet"), Build.Sprite("Nebula"), Build.Sprite("Asteroids") }), ("bgSpawnField", Build.Obj("BgSpawnField").transform));
        Build.Add<TouchPad>("TouchPad", canvas, ("Player", player.transform), ("TouchCamera", camera));
        Build.Set(units, ("txtUnitCount", Build.Text("ObjectsCount", canvas)));

        Transform hud = Build.Obj("GameUI", canvas).transform;
        GameUI gameUI = Build.Add<GameUI>(hud.gameObject, ("txtLevel", Build.Text("Level", hud)), ("txtWave", Build.Text("Wave", hud)),
            ("txtScore", Build.Text("Score", hud, "0")), ("txtLives", Build.Text("Lives", hud, "x1")),
            ("powerMaxIcon", Icon("PowerMaxIcon", hud, "POWER MAX")), ("shieldIcon", Icon("ShieldIcon", hud, "SHIELD")));
        LoadingScene loading = Build.Add<LoadingScene>("Loading", canvas);
        Build.Text("LoadingLabel", loading.transform, "LOADING...");
        loading.gameObject.SetActive(false);
        Build.Button("BtnPause", canvas, gameUI.OnPauseButton, "PAUSE");
        Build.Add<MultiplayController>("MultiplayController", canvas, ("Players", new[] { Rival("Rival1", canvas), Rival("Rival2", canvas) }));

        SimplePopup popup = Build.Message<SimplePopup>("Popup", canvas);
        SimplePopup rate = Build.Popup<SimplePopup>("RatePopup", canvas, out Transform ratePanel);
        Build.Text("RateMessage", ratePanel, "ENJOYING THE GAME? RATE US!");
        Build.Set(rate, ("btnYes", Build.Button("BtnRate", ratePanel, rate.OnButtonYes, "RATE 5 STARS")),
            ("btnNo", Build.Button("BtnNotNow", ratePanel, rate.OnButtonNo, "NOT NOW")), ("btnOK", Build.Button("BtnOK", ratePanel, rate.OnButtonOK, "OK")));
        PauseUI pause = Build.Popup<PauseUI>("PausePopup", canvas, out Transform pausePanel);
        Build.Text("PauseTitle", pausePanel, "PAUSED");
        Build.Set(pause, ("txtLevel", Build.Text("PauseLevel", pausePanel)), ("btnOK", Build.Button("BtnResume", pausePanel, pause.OnButtonOK, "RESUME")));
        Build.Button("BtnHome", pausePanel, gameUI.OnHomeButton, "HOME");
        Build.Set(gameUI, ("popup", popup), ("rateGamePopup", rate), ("loadScene", loading), ("pauseUI", pause));

        Build.Set(controller, ("gameUI", gameUI), ("resultUI", Result(canvas, gameUI)));
    }

    /// <summary>
    /// Only these pairs meet: player bullets and enemies, enemy bullets and the player, the player
    /// and enemies, the player and pickups; Gameplay (dead things) meets nothing.
    /// </summary>
    private static void SetLayerCollisions()
    {
        for (int a = Gameplay; a <= Item; a++)
        {
            for (int b = 0; b < 32; b++)
            {
                Physics2D.IgnoreLayerCollision(a, b, true);
            }
        }
        Physics2D.IgnoreLayerCollision(PlayerBullet, EnemyUnit, false);
        Physics2D.IgnoreLayerCollision(EnemyBullet, PlayerUnit, false);
        Physics2D.IgnoreLayerCollision(PlayerUnit, EnemyUnit, false);
        Physics2D.IgnoreLayerCollision(PlayerUnit, Item, false);
    }

    /// <summary>
    /// The player's ship near the bottom: its weapon, shield, power-max aura and the lights of the five ships.
    /// </summary>
    private static PlayerAircraft Player(Camera camera)
    {
        GameObject o = Build.Obj("PlayerShip");
        o.tag = "Player";
        o.layer = PlayerUnit;
        o.transform.position = new Vector3(0, -4, 0);
        BulletPattern weapon = Build.Add<BulletPattern>("Weapon", o.transform, ("IsEnemy", false), ("BulletID", "B3"), ("FireRate", 0.2f),
            ("BulletSpeed", 10f), ("BulletScale", Vector2.one), ("MuzzlePositions", new Vector2[0]));
        SpriteRenderer shield = Build.Add<SpriteRenderer>("Shield", o.transform, ("sprite", Build.Sprite("Shield")), ("color", new Color(1, 1, 1, 0)));
        SpriteRenderer aura = Build.Add<SpriteRenderer>("PowerMaxAura", o.transform, ("sprite", Build.Sprite("PowerMaxAura")), ("color", new Color(1, 1, 1, 0.5f)));
        aura.gameObject.SetActive(false);
        GameObject[] lights = new GameObject[5];
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i] = Build.Add<SpriteRenderer>("Light" + i, o.transform, ("sprite", Build.Sprite("ShipLight" + i))).gameObject;
            lights[i].SetActive(false);
        }
        Build.Add<PlayerMovementController>(o, ("TouchCamera", camera));
        return Build.Add<PlayerAircraft>(o, ("Rigid2D", o.AddComponent<Rigidbody2D>()), ("Collider", Build.Add<CircleCollider2D>(o, ("radius", 0.3f))),
            ("AvatarSprite", Build.Add<SpriteRenderer>("Avatar", o.transform, ("sprite", Build.Sprite("Ship1")))),
            ("Weapon", weapon), ("shield", shield), ("powerMaxAura", aura), ("lsLightShip", lights));
    }

    /// <summary>
    /// The five ships' prefabs the player's ship copies its look and bullet from.
    /// </summary>
    private static PlayerAircraft[] Ships()
    {
        float[] speeds = { 10f, 10f, 12f, 8f, 14f };
        PlayerAircraft[] ships = new PlayerAircraft[5];
        for (int i = 0; i < ships.Length; i++)
        {
            int id = i;
            ships[i] = Host.Prefab(() =>
            {
                GameObject o = Build.Obj("Ship" + (id + 1));
                o.transform.localScale = Vector3.one * (id < 3 ? 1f : 1.2f);
                return Build.Add<PlayerAircraft>(o, ("AvatarSprite", Build.Add<SpriteRenderer>("Avatar", o.transform, ("sprite", Build.Sprite("Ship" + (id + 1))))),
                    ("ShipID", id), ("BulletID", "B" + (id + 3)), ("BulletSpeed", speeds[id]), ("UpgradeBulletDamage", 0.1f)).gameObject;
            }).GetComponent<PlayerAircraft>();
        }
        return ships;
    }

    private static GameObject Icon(string name, Transform parent, string label)
    {
        Image icon = Build.Image(name, parent);
        Build.Text(name + "Label", icon.transform, label);
        icon.gameObject.SetActive(false);
        return icon.gameObject;
    }

    /// <summary>
    /// A PvP rival's panel (inactive until the match starts): score, wave and three lives (labelled, so `show` lists them).
    /// </summary>
    private static PlayerAI Rival(string name, Transform parent)
    {
        GameObject o = Build.Obj(name, parent);
        Build.Text(name + "Name", o.transform, name.ToUpper());
        Image[] lives = new Image[3];
        for (int i = 0; i < lives.Length; i++)
        {
            lives[i] = Build.Image(name + "Life" + (i + 1), o.transform);
            Build.Text(name + "Life" + (i + 1) + "Label", lives[i].transform, "LIFE");
        }
        PlayerAI rival = Build.Add<PlayerAI>(o, ("txtScore", Build.Text(name + "Score", o.transform)), ("txtWave", Build.Text(name + "Wave", o.transform)),
            ("lives", lives), ("group", o.AddComponent<CanvasGroup>()));
        o.SetActive(false);
        return rival;
    }

    /// <summary>
    /// The result popup: score, level, gold and time, the stars, and Next, Replay, Home and the
    /// double-gold ad button.
    /// </summary>
    private static ResultUI Result(Transform canvas, GameUI gameUI)
    {
        ResultUI result = Build.Popup<ResultUI>("ResultPopup", canvas, out Transform panel);
        Image resultImg = Build.Image("ResultImage", panel);
        GameObject stars = Build.Obj("ResultStars", panel);
        GameObject[] starImages = new GameObject[3];
        for (int i = 0; i < starImages.Length; i++)
        {
            starImages[i] = Build.Image("Star" + (i + 1), stars.transform).gameObject;
        }
        Build.Set(result, ("txtState", Build.Text("ResultTitle", panel, "RESULT")), ("txtLevel", Build.Text("ResultLevel", panel)),
            ("txtScore", Build.Text("ResultScore", panel)), ("txtGold", Build.Text("ResultGold", panel)), ("txtTime", Build.Text("ResultTime", panel)),
            ("resultImg", resultImg), ("winSprite", Build.Sprite("Win")), ("loseSprite", Build.Sprite("Lose")),
            ("rate", Build.Add<UIRate>(stars, ("stars", starImages))),
            ("btnNext", Hidden(Build.Button("BtnNext", panel, () => GameController.Instance.NextLevel(), "NEXT"))),
            ("BtnAds", Hidden(Build.Button("BtnWatchAds", panel, result.btn_WatchAds, "WATCH AD: DOUBLE GOLD"))),
            ("Home", Hidden(Build.Button("BtnHome", panel, gameUI.OnHomeButton, "HOME"))),
            ("btnReplay", Hidden(Build.Button("BtnReplay", panel, gameUI.OnReplayButton, "REPLAY"))));
        return result;
    }

    private static GameObject Hidden(GameObject o)
    {
        o.SetActive(false);
        return o;
    }
}
