using System;
using System.IO;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>Drives the scenes that the start builds, with the start's own commands.</summary>
static class Play
{
    /// <summary>A known state: prefs cleared, the ad networks ready, the main menu loaded anew and started.</summary>
    public static void Menu()
    {
        PlayerPrefs.DeleteAll();
        AdRequest.TestLoadFails = false;
        RewardBasedVideoAd.TestRewarded = true;
        Advertisement.TestReady = true;
        Advertisement.TestResult = ShowResult.Finished;
        HeyzapAds.TestAvailable = true;
        EngineHost.quit = false;
        Scenes.Register();
        EngineHost.Load("MainMenu");
        Do("wait 0.02");
    }

    /// <summary>From the menu into a run, the back wheel on the ground.</summary>
    public static void Game()
    {
        Menu();
        Do("click MainMenu OnClick GARAGE", "wait 1", "hit back_wheel Ground");
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Do(params string[] commands)
    {
        return Output(() => { foreach (var command in commands) Program.Do(command); });
    }

    public static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Obj(string name) { return EngineHost.Find(name); }
    public static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<Text>(name).text; }
    public static bool Active(string name) { return Obj(name).activeInHierarchy; }
    public static Vector3 Position(string name) { return Obj(name).transform.position; }
    public static CarScript Car { get { return UnityEngine.Object.FindObjectOfType<CarScript>(); } }

    /// <summary>Empties the tank under a held pedal, which opens the save-me dialog in fuel mode.</summary>
    public static void FuelOut()
    {
        Car.fuel = 0.1f;
        Do("click GameManager AcceleratorPressed", "wait 0.1");
    }

    /// <summary>The head hits the ground; in slow motion the crash screen and then the save-me dialog follow.</summary>
    public static void Crash()
    {
        Do("hit Head Ground", "wait 62");
    }
}
