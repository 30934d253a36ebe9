/*
 * The example host: does what the Unity player and the scene and prefab assets do. It builds the
 * scene named on the command line (Home by default) and reads the player's commands from
 * standard input (see Commands).
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Home");
        Host.Step();
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Execute(line, Console.Out))
        {
        }
        Host.Quit();
    }
}
