/*
 * Registers the scenes and prefabs the game loads by name; each scene's builder lives in its own
 * file. The persistent object (Global, DataController, SoundController, UISfxController) is made
 * by the first scene that needs it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        RegisterHome();
        RegisterGame();
        RegisterEditor();
        RegisterLuckyWheel();
    }

    static partial void RegisterHome();
    static partial void RegisterGame();
    static partial void RegisterEditor();
    static partial void RegisterLuckyWheel();

    /// <summary>
    /// The object that outlives scene loads, made once.
    /// </summary>
    public static void Persistent()
    {
        if (DataController.Instance != null)
        {
            return;
        }
        GameObject o = Build.Obj("Persistent");
        Build.Add<Global>(o);
        Build.Add<DataController>(o, ("goldRewardMeta", Build.Data("GoldReward")), ("randomMeta", Build.Data("EnemyRandom")));
        Build.Add<SoundController>(o, ("efxSource", o.AddComponent<AudioSource>()));
        Build.Add<UISfxController>(o,
            ("SfxButtonSound", Build.Clip("Button")), ("SfxClickSound", Build.Clip("Click")),
            ("SfxBulletSound", Build.Clip("Bullet")), ("SfxImpactMeteoriteSound", Build.Clip("ImpactMeteorite")),
            ("SfxImpactSound", Build.Clip("Impact")), ("SfxItemSound", Build.Clip("Item")),
            ("SfxUpgradeSound", Build.Clip("Upgrade")), ("SfxRewardSound", Build.Clip("Reward")));
    }
}
