/*
 * Drives the game scene for the tests. Its helpers start a fresh scene with an empty save and a
 * chosen culture, click buttons by path, and read what is shown, triggered, written or textured.
 * They also capture console output and repeat taps or waits until a panel shows. All of it goes
 * through the static GameScene, the singletons, one prefs file and Console.Out, so the assembly
 * attribute turns off parallel test runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the scene that the start builds, as a user would.
static class Scene
{
    /// <summary>
    /// A module initializer runs before any other code of the test assembly, so UNITY_PLAYERPREFS
    /// names this process's own temp file before any test starts.
    /// </summary>
    [ModuleInitializer]
    internal static void UseOwnPlayerPrefs() =>
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "cream-tests-" + Environment.ProcessId + ".txt"));

    public static void New(string culture = "en-US")
    {
        // The culture is set before Load so the scene's texts are built in that language.
        // DeleteAll comes before Load so every test gets a first-start save.
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(culture);
        PlayerPrefs.DeleteAll();
        GameScene.Load();
    }

    public static void Click(params string[] paths)
    {
        // A click whose result does not start with clicked fails the test at that path.
        foreach (string path in paths) Assert.StartsWith("clicked", GameScene.Click(path));
    }

    public static bool Shown(string path) => GameScene.Find(path).activeInHierarchy;

    public static string Trigger(string path) => GameScene.Find(path).GetComponent<Animator>().lastTrigger;

    public static string Text(string path) => GameScene.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public static Texture Texture(string path) => GameScene.Find(path).GetComponent<Renderer>().material.mainTexture;

    public static int Charges => ForexController.singleton.currentCharge;

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // finally puts the console back even when the action throws, so later output does not go
        // into this writer.
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static void StartGame(string mode)
    {
        Click("PreMenu/Play", "MainMenu/TwoPlayers", "SwitchMode/" + mode, "Shop/Game", "CameraScreen/Game");
    }

    // taps the button until the panel shows (the arrow's lift takes frames of its own)
    public static void TapUntilShown(string button, string panel)
    {
        // At most 400 taps. The helper never fails on its own; if the panel never showed, the
        // caller's asserts do.
        for (int i = 0; i < 400 && Trigger(panel) != "Show"; i++) GameScene.Click(button);
    }

    public static void WaitUntilShown(string panel)
    {
        // At most 60 waits of one second each.
        for (int i = 0; i < 60 && Trigger(panel) != "Show"; i++) GameScene.Wait(1);
    }
}
