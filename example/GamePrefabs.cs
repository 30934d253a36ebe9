/*
 * The prefabs the Game scene and the wave editor load by name (Resources and the object pool):
 * enemy units and bosses, bullets, bullet and move patterns, pickups, effects, the meteorite,
 * ship 4's rocket and the background object, each with its components and inspector fields and
 * placeholder art.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class GamePrefabs
{
    private const int EnemyUnit = 10, PlayerBullet = 11, ItemLayer = 13;

    public static void Register()
    {
        Shared("Units/", "Enemy01", () => Enemy("Enemy01", 0.8f));
        Shared("Units/", "Enemy02", () => Enemy("Enemy02", 0.9f));
        Shared("Units/", "Enemy03", () => Enemy("Enemy03", 1.1f));
        string[][] bossWeapons =
        {
            new[] { "Circle8" }, new[] { "Circle8", "Spread3" }, new[] { "Circle8", "Aimed" },
            new[] { "Spread3", "Aimed" }, new[] { "Circle8", "Spread3", "Aimed" }
        };
        for (int i = 0; i < bossWeapons.Length; i++)
        {
            string name = "Boss0" + (i + 1);
            string[] weapons = bossWeapons[i];
            Resources.Register(name, () => Boss(name, weapons));
        }

        // Enemy bullets B1 and B2; the player's ships 0-4 fire B3-B7, ship 2's B5 is a particle bullet.
        for (int i = 1; i <= 7; i++)
        {
            string name = "B" + i;
            float radius = i <= 2 ? 0.12f : 0.3f;
            Shared("Bullets/", name, () => Bullet(name, radius, name == "B5"));
        }

        Resources.Register("BulletPatterns/Single", () => Pattern("Single", null, 1, 0f, false).gameObject);
        Resources.Register("BulletPatterns/Spread3", () => Pattern("Spread3", null, 3, 20f, false).gameObject);
        Resources.Register("BulletPatterns/Circle8", () => Pattern("Circle8", null, 8, 45f, false).gameObject);
        Resources.Register("BulletPatterns/Aimed", () => Pattern("Aimed", null, 1, 0f, true).gameObject);

        // Move patterns in world units (the screen spans x -3.6..3.6, y -6.4..6.4).
        Resources.Register("MovePatterns/stay", () => Path("stay", 1f, Ease.Linear, new Vector3(0, 0)));
        Resources.Register("MovePatterns/dive", () => Path("dive", 1.5f, Ease.OutQuad, new Vector3(0, 8), new Vector3(0, 3)));
        Resources.Register("MovePatterns/swoopLeft", () => Path("swoopLeft", 2f, Ease.Linear, new Vector3(-4.6f, 7), new Vector3(-2, 1), new Vector3(0, 3)));
        Resources.Register("MovePatterns/swoopRight", () => Path("swoopRight", 2f, Ease.Linear, new Vector3(4.6f, 7), new Vector3(2, 1), new Vector3(0, 3)));
        Resources.Register("MovePatterns/zigzag", () => Path("zigzag", 3f, Ease.Linear, new Vector3(-1.5f, 4.5f), new Vector3(1.5f, 3.5f), new Vector3(0, 4)));
        Resources.Register("MovePatterns/cross", () => Path("cross", 6f, Ease.Linear, new Vector3(-4.6f, 5), new Vector3(4.6f, 2)));
        Resources.Register("MovePatterns/hover", () => Path("hover", 5f, Ease.InOutSine, new Vector3(-1.5f, 3.5f), new Vector3(1.5f, 3.5f), new Vector3(0, 3.5f)));

        foreach (PowerUp type in new[] { PowerUp.BulletUpgrade, PowerUp.Life, PowerUp.PowerMax, PowerUp.Shield, PowerUp.GoldMagnet })
        {
            Resources.Register(type.ToString(), () => Item<ItemUpgrade>(type.ToString(), "ItemUpgrade", type));
        }
        Resources.Register("Gold", () => Item<ItemUpgrade>("Gold", "ItemUpgrade", PowerUp.GoldMagnet));
        Resources.Register("ItemShip", () => Item<ItemShip>("ItemShip", "ItemShip", PowerUp.Ship));

        Resources.Register("BlueImpact", () =>
        {
            GameObject o = Effect("BlueImpact");
            o.AddComponent<BaseBlueBullet>();
            return o;
        });
        foreach (string name in new[] { "BossImpact", "BlueRocketImpact", "GreenRocketImpact", "RedRocketImpact", "YellowRocketImpact" })
        {
            Resources.Register(name, () => Effect(name));
        }
        Resources.Register("Meteorite", Meteorite);
        Resources.Register("Rocket", Rocket);
        Resources.Register("BgObject", () => Build.Add<SpriteRenderer>(Build.Obj("BgObject")).gameObject);
    }

    /// <summary>
    /// A prefab loaded both by its name (the pool) and from a folder (Resources.LoadAll): one asset.
    /// </summary>
    private static void Shared(string folder, string name, Func<GameObject> build)
    {
        Resources.Register(name, build);
        Resources.Register(folder + name, () => Resources.Load<GameObject>(name));
    }

    private static SpriteRenderer Avatar(string name, Transform parent)
    {
        return Build.Add<SpriteRenderer>("Avatar", parent, ("sprite", Build.Sprite(name)));
    }

    /// <summary>
    /// A ship of the wave: tag "Unit", layer EnemyUnit, a body, a box collider and its avatar.
    /// </summary>
    private static T Unit<T>(string name, Vector2 size) where T : BaseUnit
    {
        GameObject o = Build.Obj(name);
        o.tag = "Unit";
        o.layer = EnemyUnit;
        return Build.Add<T>(o, ("isEnemy", true), ("Rigid2D", o.AddComponent<Rigidbody2D>()),
            ("Collider", Build.Add<BoxCollider2D>(o, ("size", size))), ("AvatarSprite", Avatar(name, o.transform)));
    }

    private static GameObject Enemy(string name, float size)
    {
        return Unit<BaseUnit>(name, new Vector2(size, size)).gameObject;
    }

    /// <summary>
    /// A boss: its health bar over it and the weapons BaseUnit.Attack fires, as BulletPattern children.
    /// </summary>
    private static GameObject Boss(string name, string[] weapons)
    {
        Boss7 boss = Unit<Boss7>(name, new Vector2(2.4f, 1.6f));
        GameObject bar = Build.Image("HealthBar", boss.transform).gameObject;
        bar.transform.localPosition = new Vector3(0, 1.2f, 0);
        Image fill = Build.Image("HealthFill", bar.transform);
        fill.fillAmount = 1;
        foreach (string weapon in weapons)
        {
            BulletPattern pattern = Pattern(weapon, boss.transform, weapon == "Spread3" ? 3 : weapon == "Circle8" ? 8 : 1,
                weapon == "Spread3" ? 20f : weapon == "Circle8" ? 45f : 0f, weapon == "Aimed");
            pattern.BulletID = "B2";
        }
        Build.Set(boss, ("FillHealthBar", fill), ("WeaponNames", weapons));
        return boss.gameObject;
    }

    private static GameObject Bullet(string name, float radius, bool isParticle)
    {
        GameObject o = Build.Obj(name);
        Build.Add<BasicBullet>(o, ("Rigid2D", o.AddComponent<Rigidbody2D>()), ("Collider", Build.Add<CircleCollider2D>(o, ("radius", radius))),
            ("AvatarSprite", Avatar(name, o.transform)), ("isParticalBullet", isParticle));
        return o;
    }

    /// <summary>
    /// A weapon's data: how many bullets a shot holds and the angle between them.
    /// </summary>
    private static BulletPattern Pattern(string name, Transform parent, int bullets, float angleGap, bool isTracking)
    {
        return Build.Add<BulletPattern>(name, parent, ("BulletID", "B1"), ("NumSimultaneousBullets", bullets), ("TotalBullets", bullets),
            ("AngleGap", angleGap), ("IsTargetTracking", isTracking), ("FireRate", 2f), ("Cooldown", 3f), ("BulletSpeed", 4f),
            ("BulletScale", Vector2.one), ("MuzzlePositions", new Vector2[0]));
    }

    private static GameObject Path(string name, float duration, Ease ease, params Vector3[] waypoints)
    {
        return Build.Add<DOTweenPath>(name, null, ("wps", new List<Vector3>(waypoints)), ("duration", duration), ("easeType", ease),
            ("pathType", PathType.Linear), ("loops", 1)).gameObject;
    }

    private static GameObject Item<T>(string name, string tag, PowerUp type) where T : BaseItem
    {
        GameObject o = Build.Obj(name);
        o.tag = tag;
        o.layer = ItemLayer;
        Build.Add<CircleCollider2D>(o, ("radius", 0.4f));
        Build.Add<T>(o, ("Type", type), ("Value", 1f), ("Avatar", Avatar(name, o.transform)), ("eGlow", Build.Add<ParticleSystem>("Glow", o.transform)));
        return o;
    }

    private static GameObject Effect(string name)
    {
        GameObject o = Build.Obj(name);
        o.AddComponent<ParticleSystem>();
        return o;
    }

    private static GameObject Meteorite()
    {
        GameObject o = Build.Obj("Meteorite");
        o.tag = "Meteorite";
        o.layer = EnemyUnit;
        CapsuleCollider2D capsule = Build.Add<CapsuleCollider2D>(o, ("size", new Vector2(0.7f, 0.7f)));
        Build.Add<Meteorite>(o, ("Rigid2D", o.AddComponent<Rigidbody2D>()), ("Collider", capsule), ("Collider2D", capsule),
            ("AvatarSprite", Avatar("Meteorite", o.transform)), ("eDust", Build.Add<ParticleSystem>("Dust", o.transform)),
            ("trail", Build.Add<TrailRenderer>("Trail", o.transform)),
            ("avatars", new[] { Build.Sprite("MeteoriteSmall"), Build.Sprite("MeteoriteMedium"), Build.Sprite("MeteoriteLarge") }));
        return o;
    }

    private static GameObject Rocket()
    {
        GameObject o = Build.Obj("Rocket");
        o.layer = PlayerBullet;
        Build.Add<Rocket>(o, ("Rigid2D", o.AddComponent<Rigidbody2D>()), ("Collider", Build.Add<CircleCollider2D>(o, ("radius", 0.2f))),
            ("AvatarSprite", Avatar("Rocket", o.transform)), ("Sensitivity", 4f));
        return o;
    }
}
