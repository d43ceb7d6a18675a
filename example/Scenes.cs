// The engine's part of the two scenes, "MainMenu" and "Game": their objects, the game's components
// on them and the references between them, as the scene files would hold them. No game logic.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the two scenes out of plain objects for EngineHost. Register first builds one car
/// template into carPrefab, then registers MainMenu and Game under those scene names; Game later
/// reads carPrefab, so Register must run before either scene is built. Each builder creates objects
/// with Make, Label and With, adds the game's components, and assigns their public fields to point
/// at each other. The builders hold no state of their own apart from the shared carPrefab.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set once by Register and handed to GameManager.carPrefab in every Game build, so all Game
    /// loads share the same template object.
    /// </summary>
    static GameObject carPrefab;

    public static void Register()
    {
        // Set before the builders are registered, so Game never reads it while it is still null.
        carPrefab = Car();
        EngineHost.Register("MainMenu", MainMenu);
        EngineHost.Register("Game", Game);
    }

    /// <summary>
    /// A null parent leaves the object at the root, because parent?.transform passes null. Position
    /// takes only x and y, so z stays 0. The tag defaults to "Untagged" when none is given.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float y = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Builds an active child object whose Text starts as an empty string. The tag is kept as
    /// given, so Game can mark the coins and distance labels.
    /// </summary>
    static Text Label(string name, GameObject parent, string tag = "Untagged")
    {
        return Make(name, parent, tag: tag).AddComponent<Text>();
    }

    /// <summary>
    /// Builds a root pickup or zone at (x, y). Its collider is a trigger unless trigger is false,
    /// which in this file happens only for the stone.
    /// </summary>
    static T With<T>(string name, float x = 0, float y = 0, bool trigger = true) where T : Component
    {
        var go = Make(name, x: x, y: y);
        go.AddComponent<Collider2D>().isTrigger = trigger;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Starts inactive. Each scene calls this once, so MainMenu and Game each get their own loading
    /// screen, each with its own LoadingBar image.
    /// </summary>
    static GameObject LoadingScreen()
    {
        var screen = Make("LoadingScreen", active: false);
        screen.AddComponent<Loading>().loadingBar = Make("LoadingBar", screen).AddComponent<Image>();
        return screen;
    }

    /// <summary>
    /// One mixer object is shared by Settings and MainMenu. Slider.value calls onValueChanged only
    /// when the value really changes, so setting a slider to its current value (0 at start) does
    /// not call OnValueChange.
    /// </summary>
    static void MainMenu()
    {
        var mixer = new AudioMixer { name = "MainMixer" };
        var loading = LoadingScreen();
        var settings = Make("SettingScreen", active: false).AddComponent<Settings>();
        settings.audioMixer = mixer;
        settings.musicSlider = Make("MusicSlider", settings.gameObject).AddComponent<Slider>();
        settings.soundSlider = Make("SoundSlider", settings.gameObject).AddComponent<Slider>();
        // Each lambda ignores the new value and passes an index instead: 0 for music and 1 for
        // sound.
        settings.musicSlider.onValueChanged = v => settings.OnValueChange(0);
        settings.soundSlider.onValueChanged = v => settings.OnValueChange(1);

        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.audioMixer = mixer;
        menu.SettingScreen = settings.gameObject;
        menu.LoadingScreen = loading;
        menu.QuitPanel = Make("QuitPanel", active: false);
        // With no parent, the best-distance label is a root object and not a child of the MainMenu
        // object.
        menu.txtDistance = Label("BestDistance", null);

        var garage = Make("GaragePanel", active: false);
        garage.AddComponent<Garage>();
        var coins = Make("Coins", garage).AddComponent<CoinsDisplay>();
        coins.coinsText = coins.gameObject.AddComponent<Text>();
        // Starts inactive. A single object is shared by both upgrade rows.
        var insufficient = Make("InsufficientCoins", garage, false);
        foreach (var key in new[] { "Engine", "Tyres" })
        {
            var upgrade = Make(key, garage).AddComponent<Upgrade>();
            upgrade.upgradeKey = key;
            // Each key gets its own array of ten costs. For example, upgradeCost[3] is 300.
            upgrade.upgradeCost = new[] { 0, 100, 200, 300, 500, 800, 1200, 1700, 2300, 3000 };
            upgrade.upgradeButton = upgrade.gameObject.AddComponent<Button>();
            upgrade.upgradeLabel = Label(key + "Level", upgrade.gameObject);
            upgrade.costLabel = Label(key + "Price", upgrade.gameObject);
            upgrade.insufficientCoins = insufficient;
            upgrade.LoadingScreen = loading;
        }
    }

    /// <summary>The car: body, wheels, the driver's head and the crash camera that follows it.</summary>
    static GameObject Car()
    {
        // Tagged "Player" at y 1. The wheels sit at x ±1.2 and y 0.4, and the head at y 2. Both
        // WheelJoint2D components go on the body itself: the first is stored as the front joint
        // and the second as the back.
        var car = Make("Car", tag: "Player", y: 1);
        car.AddComponent<Collider2D>();
        var script = car.AddComponent<CarScript>();
        script.physicsBody = car.AddComponent<Rigidbody2D>();
        car.AddComponent<HingeJoint2D>();
        script.frontWheelJoint = car.AddComponent<WheelJoint2D>();
        script.backWheelJoint = car.AddComponent<WheelJoint2D>();
        script.engineAudio = car.AddComponent<AudioSource>();
        var front = Make("front_wheel", car, x: 1.2f, y: 0.4f);
        front.AddComponent<Collider2D>();
        var back = Make("back_wheel", car, x: -1.2f, y: 0.4f);
        back.AddComponent<Collider2D>();
        script.backWheel = back.AddComponent<BackWheel>();
        var head = Make("Head", car, y: 2);
        head.AddComponent<Collider2D>();
        var toto = head.AddComponent<TotoCollision>();
        toto.fw = front;
        // Inactive and then moved to (0, 1, -10). Its Camera is disabled and the object is
        // untagged, so Camera.main never returns it.
        toto.fcam = Make("CrashCamera", car, false);
        toto.fcam.transform.position = new Vector3(0, 1, -10);
        var crashCam = toto.fcam.AddComponent<SmoothCamera>();
        crashCam.cam = toto.fcam.AddComponent<Camera>();
        crashCam.cam.orthographicSize = 4;
        crashCam.cam.enabled = false;
        crashCam.target = head.transform;
        crashCam.camRendrer = Make("CrashCameraRenderer", toto.fcam, false);
        return car;
    }

    /// <summary>
    /// Builds an inactive panel with a FuelOver component and two labels named after the panel. It
    /// is used for the crash, fuel-over and finish panels.
    /// </summary>
    static GameObject GameOverPanel(string name)
    {
        var panel = Make(name, active: false).AddComponent<FuelOver>();
        panel.txtCoins = Label(name + "Coins", panel.gameObject);
        panel.txtDistance = Label(name + "Distance", panel.gameObject);
        return panel.gameObject;
    }

    static void Game()
    {
        // Builds GameManager's audio, GUI and loading references first, then the car, camera,
        // dashboard, parallax layers, pickups and road switches.
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.gameObject.AddComponent<AudioSource>();
        manager.coinAudio = new AudioClip { name = "coin" };
        manager.fuelAudio = new AudioClip { name = "fuel" };
        manager.rebarthAudio = new AudioClip { name = "rebirth" };
        manager.nitroAudio = new AudioClip { name = "nitro" };
        manager.finishAudio = new AudioClip { name = "finish" };
        manager.carPrefab = carPrefab;
        manager.playGUI = Make("PlayGUI");
        Label("CoinsLabel", manager.playGUI, "label_coins");
        Label("DistanceLabel", manager.playGUI, "label_distance");
        manager.pauseGUI = Make("PauseGUI", active: false);
        manager.pauseGUI.AddComponent<Paused>();
        var saveMe = Make("SaveMeGUI", active: false).AddComponent<ResumeGame>();
        saveMe.txtTimer = Label("Timer", saveMe.gameObject);
        saveMe.txtMsg = Label("Message", saveMe.gameObject);
        saveMe.crashUI = GameOverPanel("CrashPanel");
        saveMe.fuelOver = GameOverPanel("FuelOverPanel");
        manager.saveMeGUI = saveMe.gameObject;
        manager.finishGUI = GameOverPanel("FinishPanel");
        var totoDown = Make("TotoDown", active: false).AddComponent<TotoDown>();
        totoDown.gamePlayUI = manager.playGUI;
        manager.totoDown = totoDown.gameObject;
        manager.LoadingScreen = LoadingScreen();

        // Builds a car into the scene itself, separate from the carPrefab template.
        Car();
        var mainCamera = Make("MainCamera", tag: "MainCamera");
        mainCamera.transform.position = new Vector3(0, 3, -10);
        // An orthographic size of 6 at 1280×720 gives a view about 21.3 units wide and 12 high.
        mainCamera.AddComponent<Camera>().orthographicSize = 6;
        mainCamera.AddComponent<SmoothCamera2D>();
        mainCamera.AddComponent<MotionBlur>().enabled = false;
        mainCamera.AddComponent<Bloom>().enabled = false;

        var dashboard = Make("Dashboard").AddComponent<CarDashboard>();
        dashboard.speedNeedle = Make("SpeedNeedle", dashboard.gameObject).transform;
        dashboard.rpmNeedle = Make("RpmNeedle", dashboard.gameObject).transform;
        dashboard.fuelNeedle = Make("FuelNeedle", dashboard.gameObject).transform;
        dashboard.speedNeedle.localEulerAngles = new Vector3(0, 0, 135);
        dashboard.rpmNeedle.localEulerAngles = new Vector3(0, 0, 120);
        dashboard.fuelNeedle.localEulerAngles = new Vector3(0, 0, 85);

        var parallax = Make("ParallaxManager").AddComponent<ParallaxManager>();
        parallax.layer2 = new[] { Make("Layer2", parallax.gameObject, y: 8).transform };
        parallax.layer3 = new[] { Make("Layer3", parallax.gameObject, y: 6).transform };
        parallax.layer4 = new[] { Make("Layer4", parallax.gameObject, y: 5).transform };
        parallax.layer5 = new[] { Make("Layer5", parallax.gameObject, y: 4).transform };
        parallax.layer6 = new[] { Make("Layer6", parallax.gameObject, y: 3).transform };

        Make("Ground", tag: "ground").AddComponent<Collider2D>();
        // For i = 1, 2, 3 the coins land at x 15, 17 and 19, each with its coinUpdate component
        // disabled.
        for (int i = 1; i <= 3; i++)
            With<coinUpdate>("Coin" + i, 13 + 2 * i, 1).enabled = false;
        With<FuelScript>("FuelCan", 40, 1);
        With<Nitro>("Nitro", 70, 1);
        With<SuspendedStoneScript>("Stone", 120, 4, false);
        With<FinishTrigger>("FinishLine", 2000);
        With<GameOverScript>("GameOverZone", 800, -20);
        var env = With<MoveEnvScript>("EnvTrigger", 500);
        env.env = new[] { Make("Env1"), Make("Env2", x: 1007.75f) };

        // Road1 has a solid collider and Road2 has a trigger collider. The entry switch at x 190
        // and the exit switch at x 260 swap the two roads between them, and both switches share
        // one upper sprite.
        var road1 = Make("Road1", x: 200);
        road1.AddComponent<Collider2D>();
        var road2 = Make("Road2", x: 200, y: 3);
        road2.AddComponent<Collider2D>().isTrigger = true;
        var upper = Make("RoadUpper", x: 200, y: 3).AddComponent<SpriteRenderer>();
        var roadIn = With<RoadTriggerScript>("RoadTrigger", 190);
        roadIn.RoadFirst = road1.transform;
        roadIn.RoadSecond = road2.transform;
        roadIn.upper = new[] { upper };
        var roadOut = With<RoadTriggerScript>("RoadTriggerSecond", 260);
        roadOut.RoadFirst = road2.transform;
        roadOut.RoadSecond = road1.transform;
        roadOut.upper = new[] { upper };
        // At x 300, the layer trigger is given the Layer2 parallax object itself and a distance of
        // 150.
        var layer = With<layerTriggerScript>("LayerTrigger", 300);
        layer.layer2 = parallax.layer2[0].gameObject;
        layer.distance = 150;
    }
}
