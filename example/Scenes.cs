// The scenes of the game's build, made in code as the Unity scenes would hold them: blank
// placeholder objects carrying the game's own components, with their inspector fields wired. The
// example and the tests both start the game through Scenes.Start.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Holds the local apps server's address. It stays null until the first Start, so one server
    /// and one proxy serve the whole process.
    /// </summary>
    static Uri appsServer;

    /// <summary>
    /// A fresh start of the game, as a new process would have it: the build's scenes registered in
    /// order, empty PlayerPrefs and static state, and the apps server stand-in as the HTTP proxy.
    /// </summary>
    public static void Start()
    {
        // HttpClient.DefaultProxy is process-wide, so the server is started and set as proxy only
        // on the first call, and later starts reuse it.
        if (appsServer == null) HttpClient.DefaultProxy = new WebProxy(appsServer = AppsServer.Start());
        // Engine.Reset destroys every object, drops scenes and coroutines and clears PlayerPrefs.
        // The lines after it clear static fields of the game's classes, which outlive any scene
        // load.
        Engine.Reset();
        ConsoliAds.Instance.Initialized.Clear();
        ConsoliAds.Instance.Interstitials.Clear();
        SoundManager.instance = null;
        GameController.MissionIsComplete = GameController.MissionIsFailed = false;
        GameController.EnemyCounter = 0;
        passangerController.MoveToward = false;
        GamePlayController.ShowNextStop = GamePlayController.MissionComplete = GamePlayController.MissionFailed = false;
        // Registration order is the build index: mainmenu is 0, GamePlay 1, "2" is 2 and "1" is 3.
        // Names match ignoring case, so LoadLevel("1") gives index 3, and both "1" and "2" build
        // the same bus scene.
        Engine.AddScene("mainmenu", MainMenu);
        Engine.AddScene("GamePlay", Police);
        Engine.AddScene("2", Bus);
        Engine.AddScene("1", Bus);
    }

    /// <summary>
    /// Builds one scene object. The RectTransform is added before parenting because AddComponent
    /// swaps out the default Transform, and parenting first would leave that discarded Transform
    /// among the parent's children.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0, string tag = "Untagged", bool ui = false)
    {
        var go = new GameObject(name) { tag = tag };
        if (ui) go.AddComponent<RectTransform>();
        go.transform.parent = parent?.transform;
        // Sets a world position with y at 0. Positions here are world positions, so a child shares
        // its parent's x and z only when it is given them.
        go.transform.position = new Vector3(x, 0, z);
        // Inactive objects are turned off last. Scenes are built while Engine.loading is set, so
        // this sends no OnDisable.
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true) => Obj(name, parent, active, ui: true);

    static Text Label(string name, GameObject parent) => Ui(name, parent).AddComponent<Text>();

    /// <summary>
    /// Builds count items, calling make with each index from 0 to count-1 in order.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

    /// <summary>
    /// Prefab takes the car and its children out of the scene's object list, so only copies made
    /// with Instantiate run or can be found.
    /// </summary>
    static GameObject Car(string name, bool ai)
    {
        var car = Obj(name);
        if (ai) car.AddComponent<RCC_AICarController>();
        return Engine.Prefab(car);
    }

    static void MainMenu()
    {
        var canvas = Ui("Canvas", null);
        var menu = canvas.AddComponent<mainmenu>();
        var main = menu.MainMenu = Ui("MainMenu", canvas);
        menu.play = Ui("Play", main);
        menu.rateus = Ui("RateUs", main);
        menu.moregames = Ui("MoreGames", main);
        // Builds three tiles numbered 0, 1 and 2, each with its Image disabled and a JSONDemo that
        // carries its number.
        for (int n = 0; n < 3; n++)
        {
            var tile = Ui("MoreGamesTile" + n, main);
            tile.AddComponent<Image>().enabled = false;
            tile.AddComponent<JSONDemo>().num = n;
        }
        menu.Setting = Ui("Settings", canvas, false);
        menu.privacyPopup = Ui("PrivacyPopup", canvas, false);
        menu.Exit = Ui("ExitDialog", canvas, false);
        // The exit dialog is built at zero scale as well as inactive.
        menu.Exit.transform.localScale = new Vector3(0, 0, 0);
        var loading = Ui("Loading", canvas, false);
        var black = menu.BlackScreen = Ui("BlackScreen", canvas);
        // Gives the black screen an opaque black Image, with alpha 1.
        black.AddComponent<Image>().color = new Color(0, 0, 0, 1);

        var garage = menu.VehicalSelection = Ui("VehicalSelection", canvas, false);
        var shop = garage.AddComponent<VehicalSelection>();
        shop.power = Ui("Power", garage);
        shop.speed = Ui("Speed", garage);
        shop.acceleration = Ui("Acceleration", garage);
        shop.handling = Ui("Handling", garage);
        shop.PLayerCoins = Label("Coins", garage);
        shop.PriceText = Label("Price", Ui("PricePanel", garage, false));
        shop.Next = loading;
        shop.Back = main;
        shop.current = garage;
        shop.BlackScreen = black;
        shop.INSUFFIECIENT = Ui("Insufficient", garage, false);
        shop.Lock = Ui("Lock", garage, false);
        shop.Unlocked = Ui("Unlock", garage, false);
        shop.LeftBtn = Ui("Left", garage, false);
        shop.RightBtn = Ui("Right", garage);
        // The six vehicle arrays are index-aligned: entry i of vehicalName, Vehicels, Vpower,
        // Vspeed, Vacceleration, Vhandling and VP all describe one vehicle. For example, vehicle 1
        // is Interceptor with VP 3000.
        shop.vehicalName = new[] { "Patrol", "Interceptor", "Highway", "Sheriff", "Pursuit", "Supercar" };
        // Only the first vehicle's object starts active.
        shop.Vehicels = Many(6, i => Obj(shop.vehicalName[i], garage, i == 0));
        shop.Vpower = new[] { .4f, .5f, .6f, .7f, .8f, 1f };
        shop.Vspeed = new[] { .5f, .6f, .6f, .7f, .9f, 1f };
        shop.Vacceleration = new[] { .3f, .5f, .6f, .8f, .8f, .9f };
        shop.Vhandling = new[] { .6f, .5f, .7f, .7f, .8f, 1f };
        shop.VP = new[] { 0, 3000, 6000, 9000, 12000, 15000 };

        var levels = Ui("LevelSelection", canvas, false);
        var select = levels.AddComponent<LevelSelection>();
        select.Next = loading;
        select.Back = main;
        select.current = levels;
        select.BlackScreen = black;
        // Builds nine buttons named Level2 to Level10. Locks[i] is the inactive Lock child of
        // button Level(i+2), so level 1 has no lock here.
        select.Locks = Many(9, i =>
        {
            var button = Ui("Level" + (i + 2), levels);
            button.AddComponent<Button>();
            return Ui("Lock", button, false);
        });

        // Built as a root object, outside the Canvas.
        var sound = Obj("SoundManager");
        sound.AddComponent<SoundManager>();
        sound.AddComponent<AudioSource>();
    }

    static void Police()
    {
        var gc = Obj("GameController").AddComponent<GameController>();
        gc.MainCamera = Obj("Main Camera", tag: "MainCamera");
        gc.MainCamera.AddComponent<RCC_Camera>();
        // Builds six police car prefabs, each with an Arrow child 2 units ahead on z and two
        // children tagged RoofLights. Prefab removes the children too, so
        // FindGameObjectsWithTag("RoofLights") finds only the lights of cloned cars.
        gc.policeCars = Many(6, i =>
        {
            var car = Obj("PoliceCar" + i);
            Obj("Arrow", car, z: 2);
            Obj("RoofLightRed", car, tag: "RoofLights");
            Obj("RoofLightBlue", car, tag: "RoofLights");
            return Engine.Prefab(car);
        });
        // Car gives the Van, the limo and police cars 7 and 8 an RCC_AICarController, while
        // PoliceCar6 gets none.
        gc.Van = Car("Van", true);
        gc.policecar6 = Car("PoliceCar6", false);
        gc.limo = Car("Limo", true);
        gc.police7 = Car("PoliceCar7", true);
        gc.police8 = Car("PoliceCar8", true);
        gc.Containers = Many(2, i => Obj("Waypoints" + i).AddComponent<RCC_AIWaypointsContainer>());
        // Places ten markers at x = 0, 10, ... 90 and z = 20. MissionTime below has one entry per
        // marker, index-aligned.
        gc.Missions = Many(10, i => Obj("MissionMarker" + (i + 1), x: i * 10, z: 20));
        // Places fourteen inactive objects at x = 0, 5, ... 65 and z = 100.
        gc.MissionsData = Many(14, i => Obj("MissionData" + i, active: false, x: i * 5, z: 100));
        gc.RandomPositions = Many(5, i => Obj("SpawnPoint" + i, x: i * 10));
        gc.MissionTime = new[] { 60, 90, 120, 90, 60, 120, 120, 60, 60, 120 };
        gc.SirenSound = new AudioClip { name = "Siren" };
        gc.SirenSource = gc.gameObject.AddComponent<AudioSource>();

        var canvas = Ui("Canvas", null);
        var hud = gc.gameplay = Ui("Gameplay", canvas);
        gc.GameTimeTxt = Label("Time", hud);
        gc.SirenOn = Ui("SirenOn", hud);
        gc.SirenOf = Ui("SirenOff", hud, false);
        gc.Instructions = Many(10, i => Ui("Instructions" + (i + 1), canvas, false));
        gc.Pause = Ui("Pause", canvas, false);
        gc.LevelFailed = Ui("LevelFailed", canvas, false);
        gc.Levelcomplete = Ui("LevelComplete", canvas, false);
        gc.Loading = Ui("Loading", canvas, false);
    }

    static void Bus()
    {
        var gp = Obj("GamePlayController").AddComponent<GamePlayController>();
        Obj("Main Camera", tag: "MainCamera").AddComponent<RCC_Camera>();
        gp.Bus = Many(6, i => Engine.Prefab(Obj("Bus" + i, tag: "Bus")));
        // Places ten start points at x = -20 and z = 0, 100, ... 900, level on z with the first
        // ten stops.
        gp.StartP = Many(10, i => Obj("StartPoint" + i, x: -20, z: i * 100));
        // Each level ends at the stop after its own, so level 10 needs an eleventh stop.
        gp.Missions = Many(11, i =>
        {
            // Stop i is inactive at z = i*100, so its passengers' scripts get no Start or Update
            // until the stop is turned on.
            var stop = Obj("BusStop" + i, active: false, z: i * 100);
            // The marker sits at the stop's own position, and each passenger's p points at it. For
            // stop 3 the marker is at (0, 0, 300) and the two passengers at (5, 0, 300) and (7, 0,
            // 300), 5 and 7 units away.
            var marker = Obj("StopMarker", stop, z: i * 100);
            for (int k = 0; k < 2; k++)
            {
                var passenger = Obj("Passenger" + k, stop, x: 5 + k * 2, z: i * 100);
                passenger.AddComponent<Animator>();
                passenger.AddComponent<passangerController>().p = marker;
            }
            return stop;
        });

        var canvas = Ui("Canvas", null);
        gp.gameplay = Ui("Gameplay", canvas);
        gp.TimeTxt = Label("Time", gp.gameplay);
        gp.Pause = Ui("Pause", canvas, false);
        gp.LevelFailed = Ui("LevelFailed", canvas, false);
        gp.Levelcomplete = Ui("LevelComplete", canvas, false);
        // Earning, the time-left label and Next are active children of the inactive LevelComplete
        // panel, so they show as soon as the panel is turned on.
        gp.Earning = Label("Earning", gp.Levelcomplete);
        gp.timecost = Label("TimeLeft", gp.Levelcomplete);
        gp.next = Ui("Next", gp.Levelcomplete);
    }
}
