/*
 * Exercises the running game end to end through the Play helper. Each test starts with Play.Game,
 * which clears saved prefs, resets the ad test flags to ready and finished, reloads the menu and
 * enters a run with the back wheel grounded. The test then issues text commands (click, touch,
 * hit, part, key, slide, wait) and asserts on scene objects, the car, GameManager.Instance,
 * Time.timeScale, PlayerPrefs and printed output. A test that calls Play.Game again gets a fresh
 * run. Any ad flag set after one call holds only until the next call resets it.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Reads a gauge needle's local z rotation. The tests only compare it before and after driving,
    /// so a needle must move but no particular angle is required.
    /// </summary>
    static float Needle(string name) { return Play.Obj(name).transform.localEulerAngles.z; }
    /// <summary>
    /// True while the manager counts the run as in progress. Pausing, crashing, emptying the tank
    /// and finishing each clear it in these tests.
    /// </summary>
    static bool Playing { get { return GameManager.Instance.isPlaying; } }

    [Fact]
    public void PedalsAndTiltDriveTheCarAndTheViewFollows()
    {
        Play.Game();
        // Gauges, camera and background layer are sampled before the pedal goes down, so the later
        // checks measure change rather than absolute values.
        float speed = Needle("SpeedNeedle"), rpm = Needle("RpmNeedle"), fuel = Needle("FuelNeedle");
        float camera = Play.Position("MainCamera").x, layer = Play.Position("Layer2").x;
        Play.Do("click GameManager AcceleratorPressed", "wait 3");
        var car = Play.Car;
        Assert.True(car.transform.position.x > 10);
        Assert.True(car.fuel < 95);
        // The label carries a trailing "m", which is trimmed before parsing. The invariant culture
        // makes "12.3" parse the same under any locale.
        Assert.True(float.Parse(Play.Text("DistanceLabel").TrimEnd('m'), CultureInfo.InvariantCulture) > 10);
        Assert.NotEqual(speed, Needle("SpeedNeedle"));
        Assert.NotEqual(rpm, Needle("RpmNeedle"));
        Assert.NotEqual(fuel, Needle("FuelNeedle"));
        // The camera must follow by more than 10 units, while Layer2 only has to move more than 5.
        Assert.True(Play.Position("MainCamera").x > camera + 10);
        Assert.True(Play.Position("Layer2").x > layer + 5);
        Assert.Equal(6.25f, Play.Get<Camera>("MainCamera").orthographicSize);
        // Releasing the pedal, tilting left and reversing over four seconds must tip the car past
        // 10 degrees and send it backwards, with negative x velocity.
        Play.Do("click GameManager AcceleratorReleased", "click GameManager TiltLeftPress", "click GameManager ReversePressed", "wait 4");
        Assert.True(car.transform.rotation.eulerAngles.z > 10);
        Assert.True(car.physicsBody.velocity.x < 0);
    }

    [Fact]
    public void PickupsAddFuelTurboAndCoinsAndComeBack()
    {
        Play.Game();
        // All three pickups are touched in one step. After 0.1 s the fuel and nitro effects must
        // already apply, with fuel at exactly 200 and blur at 0.6.
        Play.Do("touch Car FuelCan", "touch Car Nitro", "touch Car Coin1", "wait 0.1");
        Assert.Equal(200, Play.Car.fuel);
        Assert.True(Play.Car.isTurbo);
        Assert.Equal(0.6f, Play.Get<MotionBlur>("MainCamera").blurAmount);
        Assert.False(Play.Active("FuelCan"));
        Assert.False(Play.Active("Nitro"));
        // The coin counts with a delay: the label still reads "0" after 0.1 s and "1" after
        // another second.
        Assert.Equal("0", Play.Text("CoinsLabel"));
        Play.Do("wait 1");
        Assert.Equal("1", Play.Text("CoinsLabel"));
        Assert.False(Play.Active("Coin1"));
        // About twenty seconds after pickup, the fuel can and nitro reappear. The coin's return is
        // not checked.
        Play.Do("wait 19");
        Assert.True(Play.Active("FuelCan"));
        Assert.True(Play.Active("Nitro"));
        // Touches made while paused are ignored. After resuming and waiting 1.1 s, longer than the
        // coin delay, coins stay at 1 and fuel stays at 200.
        Play.Do("click GameManager PauseGame", "touch Car Coin2", "touch Car FuelCan", "click GameManager ResumeGame", "wait 1.1");
        Assert.Equal("1", Play.Text("CoinsLabel"));
        Assert.Equal(200, Play.Car.fuel);
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsResumeRestartOrLeave()
    {
        Play.Game();
        // The 0.02 s wait lets a frame run so the Escape key is handled. Pausing must stop time,
        // show the pause GUI and print a banner.
        string output = Play.Do("key Escape", "wait 0.02");
        Assert.True(Play.Active("PauseGUI"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Playing);
        Assert.Contains("[AdMob] banner shown", output);
        Play.Do("click GameManager ResumeGame");
        Assert.True(Play.Active("PlayGUI"));
        Assert.False(Play.Active("PauseGUI"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Playing);
        var manager = GameManager.Instance;
        // Restart from the pause menu must reload the scene, which the new GameManager instance
        // proves, and leave the new run playing.
        Play.Do("click GameManager PauseGame", "click GameManager Restart", "wait 1");
        Assert.NotSame(manager, GameManager.Instance);
        Assert.True(Playing);
        Play.Do("click GameManager PauseGame", "click GameManager MainMenu", "wait 1");
        Assert.Equal("MainMenu", EngineHost.scene.name);
    }

    [Fact]
    public void HeadOnTheGroundCrashesTheCarThenTheCrashScreenAndTheSaveMeDialog()
    {
        Play.Game();
        var car = Play.Car;
        // Head contact detaches the car: its HingeJoint2D goes away and the front wheel joint is
        // destroyed. The == null check relies on Unity's overloaded equality, under which a
        // destroyed object compares equal to null.
        Play.Do("hit Head Ground", "wait 0.02");
        Assert.Null(car.GetComponent<HingeJoint2D>());
        Assert.True(car.frontWheelJoint == null);
        // The crash runs in slow motion at a timescale of 0.1, with the crash camera and bloom on
        // and the play GUI hidden.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(Play.Active("CrashCamera"));
        Assert.True(Play.Get<Bloom>("MainCamera").enabled);
        Assert.False(Play.Active("PlayGUI"));
        // Two 31 s waits reach the lying-down view and then the save-me dialog. Together they make
        // the 62 s that Play.Crash waits.
        Play.Do("wait 31");
        Assert.True(Play.Active("TotoDown"));
        Play.Do("wait 31");
        Assert.True(Play.Active("SaveMeGUI"));
        Assert.Equal(ResumeGame.DialogType.CRASH, ResumeGame.dialog);
        Assert.Contains("CRASHED", Play.Text("Message"));

        Play.Game();
        // The game-over zone skips the slow crash: the lying-down view shows at once, play stops,
        // and the dialog follows after 3.1 s.
        Play.Do("touch Car GameOverZone");
        Assert.True(Play.Active("TotoDown"));
        Assert.False(Playing);
        Play.Do("wait 3.1");
        Assert.True(Play.Active("SaveMeGUI"));
    }

    [Fact]
    public void AnEmptyTankStopsTheRunInTheFuelDialogOnce()
    {
        Play.Game();
        // A full tank under a held pedal lasts past 49 s but is empty before 51 s.
        Play.Do("click GameManager AcceleratorPressed", "wait 49");
        Assert.True(Playing);
        Play.Do("wait 2");
        Assert.False(Playing);
        Assert.True(Play.Active("SaveMeGUI"));
        Assert.Equal(ResumeGame.DialogType.FUELOVER, ResumeGame.dialog);
        Assert.Contains("Out of Fuel", Play.Text("Message"));
        Play.Do("click SaveMeGUI OnClick CLOSE", "wait 1");
        Assert.False(Play.Active("SaveMeGUI"));
    }

    [Fact]
    public void WatchingTheVideoRespawnsAfterACrashAndRefuelsWhenEmpty()
    {
        Play.Game();
        var car = Play.Car;
        Play.Crash();
        // With the default ad result of finished, GOLD in crash mode replaces the car with a new
        // one and resumes play.
        Play.Do("click SaveMeGUI OnClick GOLD", "wait 0.02");
        Assert.NotSame(car, Play.Car);
        Assert.True(Playing);
        Assert.True(Play.Active("PlayGUI"));
        Assert.False(Play.Active("SaveMeGUI"));
        Play.Do("click GameManager AcceleratorPressed", "wait 1");
        Assert.True(Play.Car.velocity > 5);
        // Play.FuelOut leaves 0.1 fuel under a held pedal, so the dialog opens in fuel mode. There
        // GOLD refuels to 100 and resumes.
        Play.FuelOut();
        Play.Do("click SaveMeGUI OnClick GOLD");
        Assert.Equal(100, Play.Car.fuel);
        Assert.True(Playing);
        Assert.False(Play.Active("SaveMeGUI"));
    }

    [Fact]
    public void TheSaveMeDialogOtherwiseEndsInTheGameOverPanel()
    {
        Play.Game();
        Play.Crash();
        // Left unanswered for another 51 s, the crash dialog gives way to the crash game-over
        // panel.
        Play.Do("wait 51");
        Assert.True(Play.Active("CrashPanel"));
        Assert.False(Play.Active("SaveMeGUI"));

        Play.Game();
        Play.FuelOut();
        Play.Do("click SaveMeGUI OnClick CLOSE");
        Assert.True(Play.Active("FuelOverPanel"));

        // A skipped or failed ad counts as not watched, so GOLD leads to the game-over panel and
        // the run stays stopped.
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Play.Game();
            // The result is set after Play.Game, because Play.Game resets it to finished.
            Advertisement.TestResult = result;
            Play.FuelOut();
            Play.Do("click SaveMeGUI OnClick GOLD");
            Assert.True(Play.Active("FuelOverPanel"));
            Assert.False(Playing);
        }

        Play.Game();
        // With no ad ready, emptying the tank goes straight to the game-over panel and the dialog
        // never shows.
        Advertisement.TestReady = false;
        Play.FuelOut();
        Assert.True(Play.Active("FuelOverPanel"));
        Assert.False(Play.Active("SaveMeGUI"));
    }

    [Fact]
    public void GameOverPanelShowsAndSavesTheRunAndItsVideoGoesOn()
    {
        Play.Game();
        // The run idles 125 s, collects one coin and then drives 2 s, so it ends with one coin and
        // a non-zero distance.
        Play.Do("wait 125", "touch Car Coin1", "click GameManager AcceleratorPressed", "wait 2");
        Play.FuelOut();
        string output = Play.Do("click SaveMeGUI OnClick CLOSE");
        float distance = GameManager.Instance.totalDistance;
        Assert.Equal("1", Play.Text("FuelOverPanelCoins"));
        // The "##.0" format drops leading zeros and keeps one decimal: 12.34 shows as "12.3m" and
        // 0.5 as ".5m".
        Assert.Equal(distance.ToString("##.0") + "m", Play.Text("FuelOverPanelDistance"));
        Assert.Equal(1, PlayerPrefs.GetInt("coins"));
        // Prefs were cleared at the start, so the run's distance becomes the saved best exactly.
        Assert.Equal(distance, PlayerPrefs.GetFloat("MAX_DISTANCE"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("[AdMob] interstitial shown", output);
        Assert.Contains("[AdMob] banner shown", output);
        // Watching the video from the game-over panel hides the panel and restarts time at a
        // timescale of 1.
        Play.Do("click FuelOverPanel WatchVideo", "wait 0.02");
        Assert.False(Play.Active("FuelOverPanel"));
        Assert.True(Playing);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BestDistanceOnlyRisesAndARunBanksEachCoinOnce()
    {
        Play.Game();
        // Seeded after Play.Game has cleared the prefs, so the run starts with 10 banked coins and
        // a best of 5000.
        PlayerPrefs.SetFloat("MAX_DISTANCE", 5000);
        PlayerPrefs.SetInt("coins", 10);
        // Waiting 1.1 s outlasts the coin delay, so both coins count before the crash.
        Play.Do("touch Car Coin1", "touch Car Coin2", "wait 1.1");
        Play.Crash();
        Play.Do("click SaveMeGUI OnClick CLOSE");
        // The crash banks the run's two coins, 10 + 2 = 12. The shorter run leaves the best at
        // 5000.
        Assert.Equal(12, PlayerPrefs.GetInt("coins"));
        Assert.Equal(5000, PlayerPrefs.GetFloat("MAX_DISTANCE"));
        // Continuing through the video keeps the same run, so the finish panel shows 3 coins. The
        // bank only rises by 1, to 13, because the first two were banked at the crash.
        Play.Do("click CrashPanel WatchVideo", "touch Car Coin3", "wait 1.1", "touch Car FinishLine");
        Assert.Equal("3", Play.Text("FinishPanelCoins"));
        Assert.Equal(13, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void FinishLineEndsTheRunInTheFinishPanel()
    {
        Play.Game();
        Play.Do("touch Car FinishLine");
        Assert.True(Play.Active("FinishPanel"));
        Assert.False(Play.Active("PlayGUI"));
        Assert.False(Playing);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ReSpawnRotatePutsANewCarFiveUnitsAboveTheOld()
    {
        Play.Game();
        var car = Play.Car;
        var position = car.transform.position;
        // ReSpawnRotate creates a new car at the same x, 5 units higher.
        Play.Do("click GameManager ReSpawnRotate", "wait 0.02");
        Assert.NotSame(car, Play.Car);
        Assert.Equal(position.x, Play.Car.transform.position.x);
        Assert.Equal(position.y + 5, Play.Car.transform.position.y);
    }

    [Fact]
    public void ReSpawnPutsANewCarAtTheLastGroundedPlaceWithTheRunBack()
    {
        Play.Game();
        // The back wheel leaves the ground after 1 s of driving. The car's lastPosition stays at
        // that point while the car runs more than 5 units further.
        Play.Do("click GameManager AcceleratorPressed", "wait 1", "part back_wheel Ground", "wait 1");
        var grounded = Play.Car.lastPosition;
        Assert.True(Play.Car.transform.position.x > grounded.x + 5);
        // Lowered fuel shows that ReSpawn refills the tank to 100.
        Play.Car.fuel = 50;
        // The new car appears 3 units above the last grounded place, with play resumed, time at a
        // timescale of 1 and the play GUI back.
        Play.Do("hit Head Ground", "click GameManager ReSpawn", "wait 0.02");
        Assert.Equal(grounded.x, Play.Car.transform.position.x);
        Assert.Equal(grounded.y + 3, Play.Car.transform.position.y);
        Assert.Equal(100, Play.Car.fuel);
        Assert.True(Playing);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Play.Active("PlayGUI"));
    }

    [Fact]
    public void CarNeedsFuelStaysUnderTopSpeedRollsOutAndItsTurboEnds()
    {
        Play.Game();
        var car = Play.Car;
        // With an empty tank, the held pedal yields no speed and no RPM.
        car.fuel = 0;
        Play.Do("click GameManager AcceleratorPressed", "wait 1");
        Assert.Equal(0, car.velocity);
        Assert.Equal(0, car.engineRPM);
        Play.Do("click GameManager Refuel", "wait 5");
        Assert.Equal(1, car.engineRPM);
        // Five seconds after refuelling, RPM sits at 1 and velocity is held between 15 and 18, so
        // a top speed applies.
        Assert.InRange(car.velocity, 15, 18);
        // Releasing the pedal drops RPM to 0 and lets the car coast to below 2 within 3 s.
        Play.Do("click GameManager AcceleratorReleased", "wait 3");
        Assert.Equal(0, car.engineRPM);
        Assert.True(car.velocity < 2);
        // Turbo is still on at 2.9 s and off by 3.1 s.
        Play.Do("touch Car Nitro", "wait 2.9");
        Assert.True(car.isTurbo);
        Play.Do("wait 0.2");
        Assert.False(car.isTurbo);
    }

    [Fact]
    public void LevelPiecesTriggersStoneWheelAndReset()
    {
        Play.Game();
        // The second EnvTrigger touch comes 10.1 s after the first and moves Env1 to 2015.5.
        Play.Do("touch Car EnvTrigger", "wait 10.1", "touch Car EnvTrigger");
        Assert.Equal(2015.5f, Play.Position("Env1").x);
        // Within 0.6 s, RoadTrigger makes Road1 a trigger, keeps Road2 solid and sets the upper
        // road's sorting order to 18.
        Play.Do("touch Car RoadTrigger", "wait 0.6");
        Assert.True(Play.Get<Collider2D>("Road1").isTrigger);
        Assert.False(Play.Get<Collider2D>("Road2").isTrigger);
        Assert.Equal(18, Play.Get<SpriteRenderer>("RoadUpper").sortingOrder);
        // LayerTrigger moves Layer2 to x = 450.
        Play.Do("touch Car LayerTrigger");
        Assert.Equal(450, Play.Position("Layer2").x);
        Assert.True(Play.Get<BackWheel>("back_wheel").isGrounded);
        Play.Do("part back_wheel Ground");
        Assert.False(Play.Get<BackWheel>("back_wheel").isGrounded);
        // Hitting the stone gives it a Rigidbody2D. A downward push then drops it below y = 4
        // within 0.5 s.
        Play.Do("hit Car Stone");
        Play.Get<Rigidbody2D>("Stone").velocity = new Vector2(0, -5);
        Play.Do("wait 0.5");
        Assert.True(Play.Position("Stone").y < 4);
        // ReSpawn removes the stone's body and puts it back at y = 4.
        Play.Do("click GameManager ReSpawn", "wait 0.02");
        Assert.Null(Play.Get<Rigidbody2D>("Stone"));
        Assert.Equal(4, Play.Position("Stone").y);
        var manager = GameManager.Instance;
        Play.Do("click ParallaxManager Reset", "wait 0.1");
        Assert.NotSame(manager, GameManager.Instance);
    }

    [Fact]
    public void LevelTriggersKeepTheirLocksAndResetLater()
    {
        Play.Game();
        // Two touches in a row leave Env1 at 0.
        Play.Do("touch Car EnvTrigger", "touch Car EnvTrigger");
        Assert.Equal(0, Play.Position("Env1").x);
        // Only touches that come more than 10 s after an earlier one move pieces: first Env1 to
        // 2015.5, then Env2 to 3023.25. The immediate repeat does nothing.
        Play.Do("wait 10.1", "touch Car EnvTrigger", "touch Car EnvTrigger", "wait 10.1", "touch Car EnvTrigger");
        Assert.Equal(2015.5f, Play.Position("Env1").x);
        Assert.Equal(3023.25f, Play.Position("Env2").x);
        // The second road trigger inverts the road state: the upper road goes to sorting order 3
        // and Road2 becomes a trigger.
        Play.Do("touch Car RoadTriggerSecond", "wait 0.6");
        Assert.Equal(3, Play.Get<SpriteRenderer>("RoadUpper").sortingOrder);
        Assert.True(Play.Get<Collider2D>("Road2").isTrigger);
        // After 60 s the roads return to the state the first road trigger sets: order 18, Road2
        // solid and Road1 a trigger.
        Play.Do("wait 60");
        Assert.Equal(18, Play.Get<SpriteRenderer>("RoadUpper").sortingOrder);
        Assert.False(Play.Get<Collider2D>("Road2").isTrigger);
        Assert.True(Play.Get<Collider2D>("Road1").isTrigger);
        // Right after ReSpawn, hitting the stone adds no body. Five seconds later the same hit
        // does add one.
        Play.Do("click GameManager ReSpawn", "hit Car Stone", "wait 0.02");
        Assert.Null(Play.Get<Rigidbody2D>("Stone"));
        Play.Do("wait 5", "hit Car Stone");
        Assert.NotNull(Play.Get<Rigidbody2D>("Stone"));
    }
}
