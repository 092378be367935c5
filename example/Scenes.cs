/*
 * Builds each scene's object hierarchy in code: small helpers create named objects, UI components,
 * labels, images, ground positions and prefabs, and each public builder wires the resulting
 * objects into the fields of the game's components. Common adds the settings and the three cars on
 * sale to every scene, MainMenu adds menus, showroom, level buttons, ads and store, and Round adds
 * the camera, HUD, gameplay handler and pickups shared by Arena, Highway and FreeRoam.
 * Game.RegisterScenes names each builder, and the object names given here are the names the script
 * commands look objects up by.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameType = OBDAVIO_GameplayHandler.GameType;

public static class Scenes
{
    /// <summary>
    /// Parent, then tag, then SetActive last; an object made inactive here, or placed under one, is
    /// invisible to GameObject.Find and so to the click and collide commands.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        if (parent) go.transform.parent = parent.transform;
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds T to a fresh object and returns the component; callers reach the object through
    /// .gameObject.
    /// </summary>
    static T UI<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = UI<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent, string sprite)
    {
        Image i = UI<Image>(name, parent);
        i.sprite = new Sprite(sprite);
        return i;
    }

    static Transform At(string name, GameObject parent, float x, float z)
    {
        Transform t = Obj(name, parent).transform;
        t.position = new Vector3(x, 0, z);
        return t;
    }

    static GameObject Prefab(string name, string tag = null, bool expires = true)
    {
        GameObject go = Obj(name, tag: tag);
        if (expires) go.AddComponent<destroyMe>();
        return EngineHost.MakePrefab(go);
    }

    // Shared by every scene: settings and the player cars (prefabs) on sale
    static void Common()
    {
        // Each scene builds its own settings object, which OBDAVIO_Properties.Instance finds
        // through FindObjectOfType.
        Obj("Properties").AddComponent<OBDAVIO_Properties>();
        GameObject missile = Prefab("Missile", "Missile");
        OBDAVIO_PlayerVehicles.PlayerVehicle Car(string name, float price, float damage, bool arena, bool highway)
        {
            GameObject go = Obj(name, tag: "Player");
            PlayerManager pm = go.AddComponent<PlayerManager>();
            pm.MissilePrefab = missile;
            pm.DamageValue = damage;
            go.AddComponent<RCC_CarControllerV3>();
            // The Rigidbody is added before OBDAVIO_PlayerHandler, whose Awake looks it up to
            // measure speed.
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>();
            var handler = go.AddComponent<OBDAVIO_PlayerHandler>();
            EngineHost.MakePrefab(go);
            // Only a car priced 0 starts unlocked, so Car A is free while Car B and Car C start
            // locked.
            return new OBDAVIO_PlayerVehicles.PlayerVehicle { vehicle = handler, price = price, unlocked = price == 0, selectableForArena = arena, selectableForHighway = highway };
        }
        // Order is fixed: Car A runs in both modes, Car B only in the arena, Car C only on the
        // highway, and CarSpecs below follows the same order.
        Obj("Player Vehicles").AddComponent<OBDAVIO_PlayerVehicles>().vehicles = new[]
        {
            Car("Car A", 0, 0.25f, true, true), Car("Car B", 999.5f, 0.32f, true, false), Car("Car C", 5000, 0.5f, false, true)
        };
    }

    // 0 "Gun_Selection": main menu, showroom, level selection, ads, store
    public static void MainMenu()
    {
        Common();
        GameObject canvas = Obj("Canvas");
        // Of the menus only the background and entrance ones start active; every other menu is
        // created switched off.
        var mm = Obj("Main Menu").AddComponent<OBDAVIO_MenuHandlerMainMenu>();
        mm.coinsText = Label("Coins Text", canvas);
        mm.backgroundMenu = Obj("Background Menu", canvas);
        mm.entranceMenu = Obj("Entrance Menu", canvas);
        mm.LevelSelectionMenu = Obj("Level Selection Menu", canvas, false);
        mm.optionsMenu = Obj("Options Menu", canvas, false);
        mm.graphicsMenu = Obj("Graphics Menu", canvas, false);
        mm.gameTypeMenu = Obj("Game Type Menu", canvas, false);
        mm.selectVehicleMenu = Obj("Select Vehicle Menu", canvas, false);
        mm.freeRideStagesMenu = Obj("Free Ride Stages Menu", canvas, false);
        mm.parkingStagesMenu = Obj("Parking Stages Menu", canvas, false);
        mm.getCoinsMenu = Obj("Get Coins Menu", canvas, false);
        mm.loadingMenu = Obj("Loading Menu", canvas, false);
        // Shop items hang under the inactive Select Vehicle Menu, so even the active ones are
        // hidden until that menu is turned on; show reports them as (parent off).
        GameObject shop = mm.selectVehicleMenu;
        mm.priceText = Label("Price Text", shop);
        mm.selectButton = Obj("Select Button", shop);
        mm.cantSelectThisVehicle = Obj("Cant Select", shop, false);
        mm.buyThisVehicle = Obj("Buy Button", shop, false);
        mm.notEnoughCoins = Obj("Not Enough Coins", shop, false);
        mm.Btn_UnlockAllCar = Obj("Unlock All Cars Button", shop);
        mm.CarSpecs = new[] { Obj("Specs Car A", shop, false), Obj("Specs Car B", shop, false), Obj("Specs Car C", shop, false) };
        mm.soundSprite = Img("Sound Button", mm.optionsMenu, "Sound On");
        // The ON sprite is the button's starting sprite, so sound starts shown as on.
        mm.soundsONSprite = mm.soundSprite.sprite;
        mm.soundsOFFSprite = new Sprite("Sound Off");
        mm.FreCoinsPanel = Obj("Free Coins Panel", canvas, false);
        mm.AdPanel = Obj("Ad Panel", canvas, false);
        mm.ArenaBtnEL = UI<Button>("Arena Button", mm.gameTypeMenu);
        // The arena mode button starts non-interactable, with icon, label and lock children.
        mm.ArenaBtnEL.interactable = false;
        foreach (string part in new[] { "Arena Icon", "Arena Label", "Arena Lock" }) Obj(part, mm.ArenaBtnEL.gameObject);

        // Both controller buttons start showing their Off sprite with the On sprite kept in
        // enabledTexture; only tilt changes _controllerType, touch keeps the field's default.
        var touch = Img("Touch Button", mm.optionsMenu, "Touch Off").gameObject.AddComponent<OBDAVIO_ControllerType>();
        touch.enabledTexture = new Sprite("Touch On");
        var tilt = Img("Tilt Button", mm.optionsMenu, "Tilt Off").gameObject.AddComponent<OBDAVIO_ControllerType>();
        tilt._controllerType = OBDAVIO_ControllerType.controllerType.accelerometer;
        tilt.enabledTexture = new Sprite("Tilt On");
        GameObject gm = mm.graphicsMenu;
        Img("Low Button", gm, "Low Off").gameObject.AddComponent<OBDAVIO_GraphicsLow>().onSprite = new Sprite("Low On");
        Img("Medium Button", gm, "Medium Off").gameObject.AddComponent<OBDAVIO_GraphicsMedium>().onSprite = new Sprite("Medium On");
        Img("High Button", gm, "High Off").gameObject.AddComponent<OBDAVIO_GraphicsHigh>().onSprite = new Sprite("High On");
        Img("Lens Flares Button", gm, "Flares Off").gameObject.AddComponent<OBDAVIO_GraphicsLensFlares>().onSprite = new Sprite("Flares On");

        var error = Obj("Error", canvas).AddComponent<OBDAVIO_Error>();
        // The error panel starts off under an active Error object, with its text inside the panel.
        error.content = Obj("Error Panel", error.gameObject, false);
        error.infoText = Label("Error Text", error.content);

        GameObject showroom = Obj("Showroom");
        // The orbit camera targets the spawn transform at the origin.
        mm.spawnTransform = At("Showroom Spawn Point", showroom, 0, 0);
        var orbit = UI<Camera>("Showroom Camera", showroom).gameObject.AddComponent<OBDAVIO_OrbitCamera>();
        orbit.target = mm.spawnTransform;
        var lights = Obj("Showroom Lights", showroom).AddComponent<OBDAVIO_LightsShowroom>();
        lights.illuminMaterial = new Material("Showroom Glow");
        lights.lightsMain = Obj("Lights Main", showroom);
        lights.lightsMain.AddComponent<MeshRenderer>().material = lights.illuminMaterial;
        UI<Light>("Showroom Light 1", lights.lightsMain);
        UI<Light>("Showroom Light 2", lights.lightsMain);
        UI<Rotator>("Turntable", showroom).SpeedY = 30;

        var levels = Obj("Level Selection").AddComponent<LevelSelection>();
        levels.Levels = mm.LevelSelectionMenu;
        // Fifteen level buttons, Level 0 to Level 14, all locked: not interactable, Lock child on
        // and Next child off.
        levels.Buttons_Levels = Enumerable.Range(0, 15).Select(i =>
        {
            Button b = UI<Button>("Level " + i, mm.LevelSelectionMenu);
            b.interactable = false;
            Obj("Level " + i + " Lock", b.gameObject);
            Obj("Level " + i + " Next", b.gameObject, false);
            return b.gameObject;
        }).ToArray();
        levels.Empty = new Sprite("Empty");
        levels.UnlockLevelScreen = Obj("Unlock Level Screen", canvas, false);
        levels.DonthaveEnoughCash = Obj("Dont Have Enough Cash", canvas, false);
        levels.loadingScreenBG = Obj("Loading Screen", canvas, false);
        levels.fillImage = Img("Loading Fill", levels.loadingScreenBG, "Fill");

        // Both ad components share one object tagged AdsManager, which is then made the prefab
        // AdsManager holds; AdsManagerAM reads the two unit ids when it requests ads.
        GameObject services = Obj("Ad Services", tag: "AdsManager");
        services.AddComponent<AdvertismentManager>();
        var am = services.AddComponent<AdsManagerAM>();
        am.bannerAdUnitId = "banner-unit-placeholder";
        am.interstitialAdUnitId = "interstitial-unit-placeholder";
        var ads = Obj("Ads Manager").AddComponent<AdsManager>();
        ads.AdvertismentManagerPrefab = EngineHost.MakePrefab(services);
        ads.Unity_GameID = "1000001";
        Obj("IAP Manager").AddComponent<IAPManager>();

        var modes = Obj("Level Handler").AddComponent<OBDAVIO_LevelHandler>();
        // Four mode objects with colliders and price labels of i times 2500: 0, 2500, 5000 and
        // 7500.
        modes.modes = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject mode = Obj("Mode " + i, modes.gameObject);
            mode.AddComponent<BoxCollider>();
            Label("Price Label", mode, (i * 2500).ToString());
            return mode;
        }).ToArray();
        // levels is an empty array rather than null.
        modes.levels = new GameObject[0];
    }

    // Shared by the rounds: cars, vehicle camera, HUD with game over panel, gameplay handler, pickups
    static OBDAVIO_GameplayHandler Round(GameType type, out OBDAVIO_MenuHandlerGameplay hud)
    {
        Common();
        GameObject cam = Obj("Vehicle Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<FlareLayer>();
        // OBDAVIO_VehicleCamera follows nothing until SetPlayerCar gives it a car, since
        // LateUpdate returns while playerCar is null.
        cam.AddComponent<OBDAVIO_VehicleCamera>();

        hud = Obj("HUD").AddComponent<OBDAVIO_MenuHandlerGameplay>();
        GameObject c = hud.gameplayCanvas = Obj("Gameplay Canvas");
        hud.totalEnergyBar = UI<Slider>("Energy Bar", c);
        // The energy and health sliders start full at 1, and the coins label at 0.
        hud.totalEnergyBar.value = 1;
        hud.nosBar = UI<Slider>("NoS Bar", c);
        hud.nosSliderImage = Img("NoS Fill", c, "NoS");
        hud.HealthSlider = UI<Slider>("Health Slider", c);
        hud.HealthSlider.value = 1;
        hud.healthSliderImage = Img("Health Fill", c, "Health");
        hud.totalPointsLabel = Label("Coins Label", c, "0");
        hud.enemiesLeftLabel = Label("Enemies Label", c);
        hud.overSpeedBarAnimator = UI<Animator>("Over Speed Bar", c);
        hud.overSpeedBarText = Label("Over Speed Text", c);
        Label("Total Display", c).gameObject.AddComponent<OBDAVIO_DisplayTotal>();
        hud.ObejctivePanel = Obj("Objective Panel", c, false);
        hud.ObjText = Label("Objective Text", hud.ObejctivePanel);
        // The pause menu, end-of-round canvases and rate panel are scene roots, off and outside
        // the gameplay canvas, so switching that canvas leaves them as they are.
        hud.optionsMenu = Obj("Pause Menu", null, false);
        hud.soundSprite = Img("Sound Button", hud.optionsMenu, "Sound On");
        hud.soundsONSprite = hud.soundSprite.sprite;
        hud.soundsOFFSprite = new Sprite("Sound Off");
        hud.gameoverCanvas = Obj("Game Over Canvas", null, false);
        var over = Obj("Game Over Panel", hud.gameoverCanvas).AddComponent<OBDAVIO_GameOverPanel>();
        over.titleText = Label("Game Over Title", over.gameObject);
        over.scoreText = Label("Game Over Score", over.gameObject);
        hud.gamecompleteCanvas = Obj("Game Complete Canvas", null, false);
        hud.RatusPanel = Obj("Rate Us Panel", null, false);

        var gh = Obj("Gameplay Handler").AddComponent<OBDAVIO_GameplayHandler>();
        // The game type is Round's only per-mode input, stored here for the shared handler.
        gh._gameType = type;
        gh.spawnPoint = At("Spawn Point", null, 0, 0);
        gh.ChaseDistance = 30;
        gh.PreGameOverPanel = Obj("Pre Game Over Panel", null, false);
        // All three prefabs expire through destroyMe; Boost and the missile pickup are tagged
        // PowerBoost and PowerMissile.
        gh.BlastPrefab = Prefab("Blast");
        gh.BoostPrefab = Prefab("Boost", "PowerBoost");
        gh.MissilePowerPrefab = Prefab("Missile Pickup", "PowerMissile");
        gh.BoostPos = new[] { At("Boost Pos 0", null, 10, 10), At("Boost Pos 1", null, 30, 10), At("Boost Pos 2", null, 10, 30) };
        var pickups = Obj("Collectables").AddComponent<OBDAVIO_CollectableObjects>();
        // Pickup object names are read from the component's own name fields, plus Magic Box.
        string[] names = { pickups.batteryName, pickups.twentyFiveDollarsName, pickups.fiftyDollarsName, pickups.hundredDollarsName, pickups.fiveHundredDollarsName, "Magic Box" };
        // Placed in a row at z 20 from x 15 in steps of 2: the sixth, Magic Box, lands at x 25.
        for (int i = 0; i < names.Length; i++) At(names[i], pickups.gameObject, 15 + 2 * i, 20);
        // Found by name among the pickups' children; OBDAVIO_PlayerHandler pays a touched magic
        // box its score in coins.
        pickups.transform.Find("Magic Box").gameObject.AddComponent<OBDAVIO_MagicBox>();
        return gh;
    }

    static GameObject Enemy(string name, GameObject group, float x, float z)
    {
        // Enemies are tagged Enemy, placed under their group and given a child health bar named
        // after them.
        GameObject go = Obj(name, group, true, "Enemy");
        go.transform.position = new Vector3(x, 0, z);
        go.AddComponent<AIChaseManager>().HealthBar = Obj(name + " Health", go);
        go.AddComponent<RCC_AICarController>();
        go.AddComponent<RCC_CarControllerV3>();
        return go;
    }

    static GameObject Trigger(string name, float x, float z, string tag = null)
    {
        GameObject go = At(name, null, x, z).gameObject;
        go.tag = tag ?? go.tag;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    // 1 "Arena": Endless (four stages) and Levels (0-14) rounds
    public static void Arena()
    {
        OBDAVIO_GameplayHandler gh = Round(GameType.arenaMode, out OBDAVIO_MenuHandlerGameplay hud);
        var a = Obj("Arena Handler").AddComponent<OBDAVIO_ArenaHandler>();
        // Index 0 stays unused so array indices equal stage numbers 1 to 4.
        Transform[] stage = new Transform[5];
        GameObject[] cars = new GameObject[5];
        RCC_AIWaypointsContainer[] wp = new RCC_AIWaypointsContainer[5];
        for (int s = 1; s <= 4; s++)
        {
            // Stages form a 2 by 2 grid 40 apart: 1 at (0, 0), 2 at (40, 0), 3 at (0, 40), 4 at
            // (40, 40), matching Arena 1 to 4 below.
            float x = s % 2 == 0 ? 40 : 0, z = s > 2 ? 40 : 0;
            stage[s] = At("Spawn Stage " + s, null, x, z);
            cars[s] = Obj("Cars Stage " + s, null, false);
            // Five enemies per stage, off with their group; stage 2's fifth enemy (k = 4) stands
            // at (44, 0, 50).
            for (int k = 0; k < 5; k++) Enemy("Enemy " + s + "-" + k, cars[s], x + k, z + 10 + 10 * k);
            wp[s] = UI<RCC_AIWaypointsContainer>("Waypoints " + s, null, false);
            Trigger("EnterenceStage" + s, x, z - 5);
        }
        (gh.SpawnPointStage1, gh.SpawnPointStage2, gh.SpawnPointStage3, gh.SpawnPointStage4) = (stage[1], stage[2], stage[3], stage[4]);
        (a.CarsStage1, a.CarsStage2, a.CarsStage3, a.CarsStage4) = (cars[1], cars[2], cars[3], cars[4]);
        (a.wp1, a.wp2, a.wp3, a.wp4) = (wp[1], wp[2], wp[3], wp[4]);
        Trigger("ExitStage1", 20, -20);
        Trigger("Fire Pit", 20, 0, "Fire");
        a.Levels = Obj("Levels");
        for (int i = 0; i < 15; i++)
        {
            GameObject group = Obj("Level " + i + " Enemies", Obj("Arena Level " + i, a.Levels, false), false);
            // Level i has i % 3 + 1 enemies, so levels cycle 1, 2, 3 and level 4 gets 2; each
            // level and its enemy group are both created off.
            for (int k = 0; k <= i % 3; k++) Enemy("Enemy L" + i + "-" + k, group, 5 * k, 20);
        }
        (a.Arena1, a.Arena2, a.Arena3, a.Arena4, a.ITracks) =
            (At("Arena 1", null, 0, 0), At("Arena 2", null, 40, 0), At("Arena 3", null, 0, 40), At("Arena 4", null, 40, 40), At("ITracks", null, 20, 20));

        GameObject intro = Obj("Intro Camera");
        a.introCamera = intro.AddComponent<Camera>();
        intro.AddComponent<Animator>();
        intro.AddComponent<FlareLayer>();
        a.gameplayCanvas = hud.gameplayCanvas;
        // The skip button is a scene root outside the gameplay canvas; the shoot button is on that
        // canvas, and the coin labels are on the game over and complete canvases.
        a.skipUIButton = UI<Button>("Skip Button").gameObject;
        a.btnShoot = UI<Button>("Shoot Button", hud.gameplayCanvas);
        a.GOText = Label("Game Over Coins", hud.gameoverCanvas);
        a.GCText = Label("Complete Coins", hud.gamecompleteCanvas);
        a.HUDManagerAM = UI<bl_HudManager>("HUD Manager").gameObject;
        a.FinalPlatform = Obj("Final Platform");
        a.FinalPlatform.AddComponent<Animator>().enabled = false;

        UI<Light>("Sun").flare = new Flare("Sun Flare");
        var siren = Obj("Police Car").AddComponent<OBDAVIO_LightsSiren>();
        siren.sirenOn = siren.flashLightsOn = true;
        siren.lightGroup1 = new[] { UI<Light>("Siren Red", siren.gameObject) };
        siren.lightGroup2 = new[] { UI<Light>("Siren Blue", siren.gameObject) };
        siren.headLights = new[] { UI<Light>("Police Headlight", siren.gameObject) };
    }

    // 2 "Highway": road, traffic and coins kept ahead of the car
    public static void Highway()
    {
        Round(GameType.highwayMode, out _);
        // One lane array at x -4, 0 and 4 serves both traffic and coins, so they use the same
        // lanes.
        Transform[] lanes = { At("Lane 0", null, -4, 0), At("Lane 1", null, 0, 0), At("Lane 2", null, 4, 0) };
        var road = Obj("Road").AddComponent<OBDAVIO_RoadPooling>();
        // Three segments at z 0, 100 and 200 fit roadLength 100: once the reference is more than
        // 100 past one, it jumps 300 ahead, e.g. with the reference at z 150 Road 0 moves to z
        // 300. reference is left unset here, and Update returns while it is null.
        road.roads = Enumerable.Range(0, 3).Select(i => At("Road " + i, road.gameObject, 0, 100 * i)).ToArray();
        var traffic = Obj("Traffic").AddComponent<OBDAVIO_TrafficPooling>();
        traffic.lines = lanes;
        // Traffic cars start one per lane, x -4, 0 and 4, at z 60, 140 and 220; playerVehicle is
        // left unset, so pooling waits until it is assigned.
        traffic.trafficCars = Enumerable.Range(0, 3).Select(i => At("Traffic Car " + i, traffic.gameObject, 4 * i - 4, 60 + 80 * i)).ToArray();
        var coins = Obj("Coins").AddComponent<OBDAVIO_CoinsPooling>();
        // Coins do not expire, and their tags are the four OBDAVIO_PlayerHandler pays 25, 50, 100
        // and 500 for.
        coins.coins = new[] { Prefab("Coin 25", "TwentyFiveCoins", false), Prefab("Coin 50", "FiftyCoins", false), Prefab("Coin 100", "HundredCoins", false), Prefab("Coin 500", "FiveHundredCoins", false) };
        coins.trafficCarsSpawnLines = lanes;
        coins.distance = 5000;
        Obj("Highway Handler").AddComponent<OBDAVIO_HighwayHandler>();
    }

    // 3 "FreeRoam": the camera follows the car
    public static void FreeRoam() => Round(GameType.freeRoamMode, out _);
}
