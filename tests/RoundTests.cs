/*
 * Plays whole rounds through the Play base, asserting on scene objects, PlayerPrefs and printed
 * output. Each test begins with Start, usually through Round or Level, which taps StartScene and
 * waits 3.1 seconds so the round scene is loaded. Then continues the same run, so each assertion
 * sees the state left by earlier commands. A second Round, Level or Start inside a test resets the
 * engine and static fields and applies only the prefs passed to it. Restart is the one call that
 * carries saved prefs into the next run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Round appends SceneIndex after the caller's prefs, so its scene wins over any SceneIndex the
/// caller passes; Level adds mode 1 and the intro skip the same way.
/// </summary>
public class RoundTests : Play
{
    /// <summary>
    /// Name of the spawned player car when SelectedVehicleIndex is left unset; tests that set it to
    /// 1 look up "Car B(Clone)" instead.
    /// </summary>
    const string Car = "Car A(Clone)";

    /// <summary>Starts at the main menu with these prefs, taps StartScene and lets the round begin.</summary>
    static string Round(string scene, string commands, params (string, object)[] prefs) =>
        Start("click Main Menu StartScene\nwait 3.1\n" + commands, prefs.Append(("SceneIndex", scene)).ToArray());

    /// <summary>A Levels round at this level, intro skipped.</summary>
    static string Level(int level, string commands, params (string, object)[] prefs) =>
        Round("Arena", commands, prefs.Concat(new (string, object)[] { ("CurrentMode", 1), ("CurrentLevel", level), ("SkipInro", 1) }).ToArray());

    /// <summary>
    /// Presses Z, then collides the named enemy with Missile(Clone); the trailing newline lets
    /// kills be concatenated, as Winning does for twelve enemies.
    /// </summary>
    static string Kill(string enemy) => "key Z\ncollide " + enemy + " Missile(Clone)\n";
    /// <summary>
    /// Twenty fire-pit hits: Hud shows one hit leaving the health fill at 0.95, so twenty at 0.05
    /// each take health from 1 to 0, which the revive-panel tests rely on.
    /// </summary>
    static readonly string Burn = string.Concat(Enumerable.Repeat("trigger " + Car + " Fire Pit\n", 20));
    static Vector3 Pos(string name) => Find(name).transform.position;
    /// <summary>
    /// Player health as a 0..1 slider; Combat expects 0.99 after one collision and 1 again after a
    /// Boost pickup.
    /// </summary>
    static float Health => Get<Slider>("Health Slider").value;
    /// <summary>
    /// Each of the four containers must target the player's transform after spawning and again
    /// after a revive.
    /// </summary>
    static RCC_AIWaypointsContainer Waypoints(int i) => Get<RCC_AIWaypointsContainer>("Waypoints " + i);

    [Fact]
    public void RoundStartFromMenu()
    {
        // Mode 1, level 2 and vehicle index 1 go through the menu clicks rather than prefs, so
        // this covers the menu's own pref writes.
        string output = Start(@"click Main Menu ModeSelection 1
click Level Selection CurrentLevel 2
click Main Menu SelectScene Arena
click Main Menu StartScene
wait 3.1", ("SelectedVehicleIndex", 1));
        // Vehicle index 1 spawns "Car B(Clone)", placed at the "Arena 4" spawn below.
        GameObject car = Find("Car B(Clone)");
        Assert.Equal(1, EngineHost.ActiveSceneIndex);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Pos("Arena 4"), car.transform.position);
        Assert.True(Active("Arena Level 2"));
        Assert.All(new[] { 1, 2, 3, 4 }, i => Assert.Same(car.transform, Waypoints(i).target));
        // Both counters read 1 because Start clears static state and these prefs were not passed
        // in.
        Assert.Equal((1, 1), (Pref("TotalArenaPlays"), Pref("TotalPlays")));
        Assert.Contains("Banner shown", output);
        // Without SkipInro the intro camera runs first, and gameplay UI and enemies stay hidden.
        Assert.True(Active("Intro Camera") && !Active("Vehicle Camera") && !Active("Gameplay Canvas") && !Active("Level 2 Enemies"));
        // Five more seconds end the intro, activating the vehicle camera, HUD and level enemies
        // and setting SkipInro.
        Then("wait 5");
        Assert.True(!Active("Intro Camera") && Active("Vehicle Camera") && Active("Gameplay Canvas") && Active("Level 2 Enemies"));
        Assert.Same(car.transform, OBDAVIO_VehicleCamera.instance.playerCar);
        Assert.Equal(1, Pref("SkipInro"));
    }

    [Fact]
    public void Hud()
    {
        // One fire-pit hit and a 100-coin pickup, then a short wait so the HUD labels refresh.
        Level(2, "trigger " + Car + " Fire Pit\ntrigger " + Car + " 100 Coins Name\nwait 0.1");
        Assert.Equal("3", Text("Enemies Label"));
        Assert.Equal("100", Text("Coins Label"));
        Assert.Equal(1f, Get<Slider>("NoS Bar").value);
        Assert.Equal(0.95f, Get<Image>("Health Fill").fillAmount, 3);
        Assert.True(Active("Objective Panel"));
        Assert.Equal("Find and kill 3 Enemies to win this level and earn 1000 coins.", Text("Objective Text"));
        Assert.False(Get<Animator>("Over Speed Bar").GetBool("BarEnabled"));
        // The objective panel hides itself within five seconds.
        Then("wait 5");
        Assert.False(Active("Objective Panel"));
        // A fresh Highway run: after one second of driving energy is 0.9–0.99 and the over-speed
        // bar is on.
        Round("Highway", "wait 1");
        Assert.InRange(Get<Slider>("Energy Bar").value, 0.9f, 0.99f);
        Assert.True(Get<Animator>("Over Speed Bar").GetBool("BarEnabled"));
        Assert.NotEqual("0", Text("Over Speed Text"));
    }

    [Fact]
    public void Combat()
    {
        // Firing disables the shoot button until a Missile Pickup is collected.
        Level(2, "click Arena Handler btnMissile");
        GameObject missile = Find("Missile(Clone)");
        Assert.False(Get<Button>("Shoot Button").interactable);
        Then("wait 0.5");
        // After 0.5 s the missile is 40–60 units ahead of the car.
        Assert.InRange(missile.transform.position.z - Pos(Car).z, 40, 60);
        Then("wait 2\ntrigger " + Car + " Missile Pickup(Clone)");
        Assert.True(Get<Button>("Shoot Button").interactable);
        Then(Kill("Enemy L2-0"));
        Assert.Null(Find("Enemy L2-0"));
        Assert.NotNull(Find("Blast(Clone)"));
        var ai = Get<RCC_AICarController>("Enemy L2-1");
        Assert.Equal(RCC_AICarController.AIType.FollowWaypoints, ai._AIType);
        // Moving near and touching Enemy L2-1 switches it from waypoint following to chasing and
        // costs 0.01 health.
        Then("move " + Car + " 5 0 10\nwait 0.1\ncollide " + Car + " Enemy L2-1");
        Assert.Equal(RCC_AICarController.AIType.ChasePlayer, ai._AIType);
        Assert.Equal(0.99f, Health, 3);
        Then("trigger " + Car + " Boost(Clone)");
        Assert.Equal(1f, Health);
        Then("wait 12");
        // UnityEngine.Object's bool conversion is false once destroyed, so this checks the missile
        // is gone after 12 s.
        Assert.True(!missile);
    }

    [Fact]
    public void EndlessStages()
    {
        // Mode 0 is endless; entering stage 4 turns on only stage 4's waypoints and cars and moves
        // the spawn point there.
        Round("Arena", "trigger " + Car + " EnterenceStage4", ("CurrentMode", 0), ("SkipInro", 1));
        Assert.Equal(new[] { false, false, false, true }, new[] { 1, 2, 3, 4 }.Select(i => Active("Waypoints " + i)));
        Assert.Equal(new[] { false, false, false, true }, new[] { 1, 2, 3, 4 }.Select(i => Active("Cars Stage " + i)));
        Assert.Equal("Spawn Stage 4", Get<OBDAVIO_GameplayHandler>("Gameplay Handler").spawnPoint.name);
        // Leaving stage 1 turns off every stage's waypoints and cars, including stage 4's.
        Then("trigger " + Car + " ExitStage1");
        Assert.DoesNotContain(new[] { 1, 2, 3, 4 }, i => Active("Waypoints " + i) || Active("Cars Stage " + i));
    }

    [Fact]
    public void Winning()
    {
        // Level 0 has one enemy: 100 starting coins plus the 1000 reward give 1100, and
        // CurrentLevel and LockLevels move from 0 to 1.
        string output = Level(0, Kill("Enemy L0-0") + "wait 0.1", ("PlayerCoins", 100));
        Assert.True(Active("Game Complete Canvas"));
        Assert.Contains("Interstitial shown", output);
        Assert.Equal((1, 1, 1100), (Pref("CurrentLevel"), Pref("LockLevels"), Pref("PlayerCoins")));
        Assert.Equal("1100", Text("Complete Coins"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("Rate Us Panel"));

        // Endless win script: enter each of the four stages, then kill enemies 2–4 in it, 12 kills
        // in all.
        string killAll = "";
        for (int s = 1; s <= 4; s++)
        {
            killAll += "trigger " + Car + " EnterenceStage" + s + "\n";
            for (int k = 2; k < 5; k++) killAll += Kill("Enemy " + s + "-" + k);
        }
        Round("Arena", killAll + "wait 0.1", ("CurrentMode", 0), ("SkipInro", 1));
        Assert.Equal(2, Pref("TotalArenaPlays"));
        Assert.Equal(0, Pref("PlayerCoins"));
    }

    [Fact]
    public void HealthZeroShowsRevivePanel()
    {
        // The wait lets the zero-health check run; the revive panel appears with time stopped.
        Level(2, Burn + "wait 0.1");
        Assert.True(Active("Pre Game Over Panel"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Losing_ReviveGivesNewCar_DecliningEndsRound()
    {
        Level(2, Burn + "wait 0.1");
        GameObject old = Find(Car);
        // btnShowad revives: the old car is destroyed and a new one spawns at "Arena 4" with full
        // health, time resumed and camera and waypoints retargeted.
        Then("click Gameplay Handler btnShowad\nwait 0.1");
        GameObject car = Find(Car);
        Assert.True(!old && car);
        Assert.Equal(Pos("Arena 4"), car.transform.position);
        Assert.Equal(1f, Health);
        Assert.False(Active("Pre Game Over Panel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.All(new[] { 1, 2, 3, 4 }, i => Assert.Same(car.transform, Waypoints(i).target));
        Assert.Same(car.transform, OBDAVIO_VehicleCamera.instance.playerCar);

        // After the revive, 50 coins are picked up and health is burnt to zero again; declining
        // with btnHidePanel ends the round showing the 50-coin score, with time and audio paused.
        Then("trigger " + Car + " 50 Coins Name\n" + Burn + "wait 0.1\nclick Gameplay Handler btnHidePanel");
        Assert.Equal(("Game Over", "50"), (Text("Game Over Title"), Text("Game Over Score")));
        Assert.True(Active("Game Over Canvas") && !Active("Gameplay Canvas") && !Active("Pre Game Over Panel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void GameOver_AfterTwoSeconds_ContinueToGameStopsIt()
    {
        // The game-over canvas comes 2 s after the call: still hidden at 1.9 s, shown at 2.1 s.
        Level(2, "click Gameplay Handler GameOver GameOver\nwait 1.9");
        Assert.False(Active("Game Over Canvas"));
        Then("wait 0.2");
        Assert.True(Active("Game Over Canvas"));
        Assert.Equal("Game Over", Text("Game Over Title"));
        Assert.Equal(0f, Time.timeScale);

        // ContinueToGame one second in cancels the pending game over.
        Level(2, "click Gameplay Handler GameOver GameOver\nwait 1\nclick Gameplay Handler ContinueToGame\nwait 2");
        Assert.False(Active("Game Over Canvas"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InRoundMenu()
    {
        // OptionsMenu toggles the pause menu, freezing time and audio; the second click restores
        // both.
        Level(3, "click HUD OptionsMenu");
        Assert.True(Active("Pause Menu"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Then("click HUD OptionsMenu");
        Assert.False(Active("Pause Menu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        // ResetCar returns a moved car to the handler's current spawn point.
        Then("move " + Car + " 70 0 70\nclick HUD ResetCar");
        Assert.Equal(Get<OBDAVIO_GameplayHandler>("Gameplay Handler").spawnPoint.position, Pos(Car));
        // RateUS_Link sets RateUs to 1 and prints the opened URL.
        string output = Then("click HUD RestartLevelCurrent\nclick Gameplay Handler RateUS_Link");
        Assert.Equal((2, 1), (Pref("CurrentLevel"), Pref("RateUs")));
        Assert.Contains("OpenURL: ", output);
        // RestartScene hides the banner and counts a second arena play.
        Assert.Contains("Banner hidden", Then("click HUD RestartScene\nwait 0.1"));
        Assert.Equal(2, Pref("TotalArenaPlays"));
        Then("click HUD MainMenu\nwait 0.1");
        Assert.Equal(0, EngineHost.ActiveSceneIndex);
    }

    [Fact]
    public void Pickups()
    {
        string[] names = { "Battery Name", "25 Coins Name", "50 Coins Name", "100 Coins Name", "500 Coins Name", "Magic Box" };
        Level(2, "wait 0.5");
        // The first five pickups are identified by tag; the Magic Box is checked by rotation
        // instead.
        Assert.Equal(new[] { "Battery", "TwentyFiveCoins", "FiftyCoins", "HundredCoins", "FiveHundredCoins" }, names.Take(5).Select(n => Find(n).tag));
        float angle = Find("Magic Box").transform.eulerAngles.y;
        Assert.NotEqual(0f, angle);
        // The angle is read once the car is 500 units away and must not change through the later
        // wait and pickups.
        Then("move " + Car + " 500 0 500\nwait 0.1");
        angle = Find("Magic Box").transform.eulerAngles.y;
        Then("wait 0.5\n" + string.Concat(names.Select(n => "trigger " + Car + " " + n + "\n")));
        Assert.Equal(angle, Find("Magic Box").transform.eulerAngles.y);
        // 25 + 50 + 100 + 500 from coins and 5000 from the Magic Box: 5675, with the battery
        // adding no coins.
        Assert.Equal(25 + 50 + 100 + 500 + 5000, Get<OBDAVIO_PlayerHandler>(Car).totalCoins);
        Assert.DoesNotContain(names, Active);
    }

    [Fact]
    public void Energy_RunsDownWhileDriving_OverSpeedCoinsPaidWhenSlow_OutOfBattery()
    {
        // One second on the Highway spends 1–3 energy and builds 9–12 pending over-speed coins.
        Round("Highway", "wait 1");
        var player = Get<OBDAVIO_PlayerHandler>(Car);
        Assert.InRange(player.totalEnergy, 97, 99);
        int overSpeed = player.overSpeedCoins;
        Assert.InRange(overSpeed, 9, 12);
        // ResetCar moves pending over-speed coins into totalCoins and zeroes the pending count.
        Then("click HUD ResetCar");
        Assert.Equal((overSpeed, 0), (player.totalCoins, player.overSpeedCoins));
        Then("trigger " + Car + " Battery Name");
        Assert.Equal(100f, player.totalEnergy);

        // Restart keeps the saved SceneIndex, so StartScene reopens the Highway; 66 s drains the
        // battery to 0 and ends the round as "Out Of Battery".
        Restart("click Main Menu StartScene\nwait 66");
        Assert.Equal(0f, Get<OBDAVIO_PlayerHandler>(Car).totalEnergy);
        Assert.Equal("Out Of Battery", Text("Game Over Title"));
        Assert.True(Active("Game Over Canvas"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Highway()
    {
        // SelectMode is another way into mode 1; the Highway launches the car at 100 units/s along
        // z with a 15° high-speed steer angle and its own camera distance and height.
        Start("click Main Menu SelectMode 1\nclick Main Menu SelectScene Highway\nclick Main Menu StartScene\nwait 3.1");
        GameObject car = Find(Car);
        Assert.Equal(new Vector3(0, 0, 100), car.GetComponent<Rigidbody>().velocity);
        Assert.Equal(15, car.GetComponent<RCC_CarControllerV3>().highspeedsteerAngle);
        var cam = OBDAVIO_VehicleCamera.instance;
        Assert.Equal((car.transform, 6.5f, 7.5f, false), (cam.playerCar, cam.distance, cam.height, cam.reverseCam));
        Assert.Equal((1, 1), (Pref("TotalHighwayPlays"), Pref("TotalPlays")));
        // After driving to z 250, road, traffic and coin pieces are kept under 100 units behind
        // the car, and traffic and coins at most 20 behind.
        Then("move " + Car + " 0 0 250\nwait 0.1");
        float z = car.transform.position.z;
        Assert.All(new[] { "Road", "Traffic", "Coins" }, group =>
            Assert.All(Find(group).transform.Cast<Transform>(), t => Assert.True(t.position.z > z - 100, t.name)));
        Assert.All(Find("Traffic").transform.Cast<Transform>().Concat(Find("Coins").transform.Cast<Transform>()), t => Assert.True(t.position.z >= z - 20, t.name));
    }

    [Fact]
    public void FreeRoam()
    {
        // The free-roam camera sits at the car plus (0, 2, −6): (50, 0, 50) gives (50, 2, 44).
        Start("click Main Menu SelectScene FreeRoam\nclick Main Menu StartScene\nwait 3.1\nmove " + Car + " 50 0 50\nwait 0.1");
        Assert.Equal(new Vector3(50, 2, 44), Pos("Vehicle Camera"));
        Assert.Equal(1, Pref("FreeRoamPlays"));
    }

    [Fact]
    public void MenuDressing()
    {
        Start("wait 1");
        float angle = Find("Turntable").transform.eulerAngles.y;
        Vector3 cam = Pos("Showroom Camera");
        Color light = Get<Light>("Showroom Light 1").color;
        Then("wait 3.5\nclick Main Menu ShowroomMenu\nclick Main Menu positiveCarIndex\nclick Main Menu BuyVehicle");
        // One second of spinning puts the turntable at 29–32°.
        Assert.InRange(angle, 29, 32);
        Assert.NotEqual(angle, Find("Turntable").transform.eulerAngles.y);
        Assert.NotEqual(cam, Pos("Showroom Camera"));
        Assert.NotEqual(light, Get<Light>("Showroom Light 1").color);
        Assert.True(Active("Error Panel"));
        // The next car costs 999.5 coins more than the player has, so buying shows the error
        // panel.
        Assert.Equal("You have to earn 999.5 coins too. Or you can buy free coins from here!", Text("Error Text"));

        var tilted = new GameObject("Tilted Camera").AddComponent<OBDAVIO_OrbitCamera>();
        // Unity reports this −5° pitch as 355°, so the expected −5 shows the orbit camera keeps a
        // signed pitch in y.
        tilted.transform.eulerAngles = new Vector3(-5, 0, 0);
        tilted.target = Find("Showroom Spawn Point").transform;
        Then("wait 0.1");
        Assert.Equal(-5f, tilted.y, 3);
    }

    [Fact]
    public void RoundDressing()
    {
        Level(2, "click Total Display Display 250");
        Assert.Equal("250", Text("Total Display"));
        var seen = new Dictionary<string, HashSet<float>>();
        foreach (string light in new[] { "Siren Red", "Siren Blue", "Police Headlight" }) seen[light] = new HashSet<float>();
        // Fifty 0.1 s samples; every siren and headlight must show more than two distinct
        // intensities.
        for (int i = 0; i < 50; i++)
        {
            Then("wait 0.1");
            foreach (var pair in seen) pair.Value.Add(Get<Light>(pair.Key).intensity);
        }
        Assert.All(seen.Values, values => Assert.True(values.Count > 2));
        // GameOver Win shows "You Win" with the 100 collected coins after 2.1 s.
        Then("trigger " + Car + " 100 Coins Name\nclick Gameplay Handler GameOver Win\nwait 2.1");
        Assert.Equal(("You Win", "100"), (Text("Game Over Title"), Text("Game Over Score")));
    }

    [Fact]
    public void Intro_FiveSecondCountdown_SkipButton_SkipInroSet()
    {
        // The intro still runs at 4.7 s and has ended by 5.1 s.
        Round("Arena", "wait 4.7", ("CurrentMode", 1));
        Assert.True(Active("Intro Camera") && !Active("Vehicle Camera") && !Active("Gameplay Canvas"));
        Then("wait 0.4");
        Assert.True(!Active("Intro Camera") && Active("Vehicle Camera") && Active("Gameplay Canvas"));

        // The skip button ends the intro at once, hides itself and sets SkipInro.
        Round("Arena", "click Arena Handler SkipIntro", ("CurrentMode", 1));
        Assert.True(!Active("Intro Camera") && Active("Vehicle Camera") && Active("Gameplay Canvas") && !Active("Skip Button"));
        Assert.Equal(1, Pref("SkipInro"));

        Round("Arena", "", ("CurrentMode", 1), ("SkipInro", 1));
        // With SkipInro already 1 the countdown is zero from the start.
        Assert.Equal(0, Get<OBDAVIO_ArenaHandler>("Arena Handler").countDownTimer);
        Assert.True(!Active("Intro Camera") && Active("Vehicle Camera") && Active("Gameplay Canvas") && !Active("Skip Button"));
    }

    [Fact]
    public void EnemiesLabel_EndlessKilledOfStage_LevelsRemaining()
    {
        Round("Arena", "wait 0.1", ("CurrentMode", 0), ("SkipInro", 1));
        // Endless mode gives each stage 1–3 cars; the round starts in one of stages 1–3, never 4.
        int[] left = new[] { 1, 2, 3, 4 }.Select(s => Find("Cars Stage " + s).transform.childCount).ToArray();
        Assert.All(left, n => Assert.InRange(n, 1, 3));
        int stage = new[] { 1, 2, 3 }.Single(s => Active("Cars Stage " + s));
        Assert.False(Active("Cars Stage 4"));
        Assert.Equal(Pos("Spawn Stage " + stage), Pos(Car));
        Assert.True(Active("Waypoints " + stage));
        Assert.Equal(left.Sum(), Get<OBDAVIO_ArenaHandler>("Arena Handler").TotalAICars);
        // Endless shows killed over the stage's total, e.g. "0 / 2" becoming "1 / 2"; Levels mode
        // below shows remaining enemies, 3 falling to 2.
        Assert.Equal("0 / " + left[stage - 1], Text("Enemies Label"));
        Then(Kill(Find("Cars Stage " + stage).transform.GetChild(0).name) + "wait 0.1");
        Assert.Equal("1 / " + left[stage - 1], Text("Enemies Label"));

        Level(2, Kill("Enemy L2-0") + "wait 0.1");
        Assert.Equal("2", Text("Enemies Label"));
    }

    [Fact]
    public void Winning_Level14_IsTheLast()
    {
        // Level 14 is the last: CurrentLevel and LockLevels stay at 14, and the 1000 reward is the
        // only coins.
        Level(14, Kill("Enemy L14-0") + Kill("Enemy L14-1") + Kill("Enemy L14-2") + "wait 0.1", ("LockLevels", 14));
        Assert.True(Active("Game Complete Canvas"));
        Assert.Equal((14, 14, 1000), (Pref("CurrentLevel"), Pref("LockLevels"), Pref("PlayerCoins")));
    }

    [Fact]
    public void LensFlares_OffRemovedAtRoundStart_OnKept()
    {
        // With LensFlares 0 the sun's flare is removed and both cameras' flare layers are
        // disabled; unset, both stay.
        Round("Arena", "", ("LensFlares", 0));
        Assert.Null(Get<Light>("Sun").flare);
        Assert.False(Get<FlareLayer>("Vehicle Camera").enabled || Get<FlareLayer>("Intro Camera").enabled);
        Round("Arena", "");
        Assert.NotNull(Get<Light>("Sun").flare);
        Assert.True(Get<FlareLayer>("Vehicle Camera").enabled && Get<FlareLayer>("Intro Camera").enabled);
    }

    [Fact]
    public void Ramming_LowersEnemyHealthBar_DestroysBelowTenth()
    {
        // Two rams shrink the enemy's health bar to 0.36 and cost the player 0.02; the third
        // destroys the enemy, spawns a blast and drops the enemy count to 2.
        string ram = "collide Car B(Clone) Enemy L2-0\n";
        Level(2, ram + ram, ("SelectedVehicleIndex", 1));
        Assert.Equal(0.36f, Find("Enemy L2-0 Health").transform.localScale.x, 3);
        Assert.Equal(0.98f, Health, 3);
        Then(ram + "wait 0.1");
        Assert.Null(Find("Enemy L2-0"));
        Assert.NotNull(Find("Blast(Clone)"));
        Assert.Equal("2", Text("Enemies Label"));
    }
}
