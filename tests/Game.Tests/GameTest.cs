/*
 * Base of the tests: each test starts the game afresh, as a new install (its own saved-data
 * folder, seeded Random, the game's static state as at start-up), loads scenes through the
 * example host's builders, presses handlers the way its tap command does, runs the loop and reads
 * what the player would see.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    private static Dictionary<FieldInfo, object> startStatics;

    protected GameTest()
    {
        if (startStatics == null)
        {
            startStatics = typeof(GameController).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
            Scenes.Register();
        }
        ResetStatics();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Host.Reset();
        UnityEngine.Random.InitState(7);
    }

    private static void ResetStatics()
    {
        foreach (KeyValuePair<FieldInfo, object> field in startStatics)
        {
            field.Key.SetValue(null, field.Value);
        }
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>
    /// Starts the game in that scene, as `dotnet run --project example -- scene` does.
    /// </summary>
    protected void Start(string scene = "Home")
    {
        SceneManager.LoadScene(scene);
        Host.Step();
    }

    /// <summary>
    /// The player leaves the game and starts it again: saved data stays.
    /// </summary>
    protected void Restart(string scene = "Home")
    {
        Host.Quit();
        Host.Reset();
        ResetStatics();
        Start(scene);
    }

    protected void Tap(string target, params object[] args)
    {
        Commands.Tap(target, args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        Host.Step();
    }

    protected void Wait(float seconds)
    {
        Host.Run(seconds);
    }

    /// <summary>
    /// What the screen shows (under one component, when named), one "name: text" line each.
    /// </summary>
    protected string Screen(string under = null)
    {
        StringWriter output = new StringWriter();
        Commands.Show(under == null ? null : Commands.Find(under).gameObject, output);
        return output.ToString();
    }

    protected static PlayerData Player
    {
        get { return DataController.Instance.Player; }
    }

    protected static GameData Data
    {
        get { return DataController.Instance.Data; }
    }

    protected static PlayerAircraft Ship
    {
        get { return UnitController.Instance.SamplePlayer; }
    }

    /// <summary>
    /// The typed command, e.g. "touch 390 770" or "key T".
    /// </summary>
    protected static void Type(string command)
    {
        Commands.Execute(command, TextWriter.Null);
    }

    /// <summary>
    /// Runs the game until the condition holds, at most that many seconds.
    /// </summary>
    protected static void WaitUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; !condition(); t += Host.FrameTime)
        {
            Assert.True(t < seconds, "waited " + seconds + " s in vain");
            Host.Step();
        }
    }

    /// <summary>
    /// The finger on the ship, moved to that world point, and lifted.
    /// </summary>
    protected static void DragShipTo(Vector2 world)
    {
        Vector2 from = Ship.transform.position;
        Type("touch " + (360 + from.x * 100) + " " + (640 + from.y * 100));
        Type("drag " + (360 + world.x * 100) + " " + (640 + world.y * 100));
        Type("release");
    }

    protected static void NoErrors()
    {
        Assert.Empty(Host.Exceptions);
    }
}
