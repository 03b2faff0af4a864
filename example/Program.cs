// The start: plays the engine's part. It starts the game on the menu and walks through it as a
// player would, pressing buttons (calling what their onClick calls) and raising the flags that the
// scenes' triggers raise, and prints what happens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Steps frames of 1/60 s each, the default of Engine.Step, until their sum reaches seconds.
    /// Run(0.5f) gives about 30 frames, and Time.timeScale scales each one into Time.deltaTime.
    /// </summary>
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 60) Engine.Step();
    }

    /// <summary>
    /// Returns the first component of type T on any scene object, inactive ones included. LINQ's
    /// First throws if the loaded scene holds none.
    /// </summary>
    static T Find<T>() => Engine.Find<T>().First();

    static void Say(string line) => Console.WriteLine("> " + line);

    static void Main()
    {
        Scenes.Start();
        Application.LoadLevel("mainmenu");
        // LoadLevel only marks the scene as pending, and Engine.Step builds it on the next frame,
        // so frames must run before any Find on its objects.
        Run(0.5f);
        var menu = Find<mainmenu>();
        Say("consent popup shown: " + menu.privacyPopup.activeSelf);
        menu.SetUserContent(0);
        // Each tile is built with its Image disabled, so a tile whose Image is still disabled
        // after the frames above is reported as hidden.
        foreach (var tile in Engine.Find<JSONDemo>())
            Say("more-games tile " + tile.num + ": " + (tile.GetComponent<Image>().enabled ? tile.data.name + ", " + tile.data.description : "no icon, hidden"));
        // Anything this opens through Application.OpenURL is kept in Application.OpenedURLs and
        // printed at the end.
        Find<JSONDemo>().ButtonClick();

        menu.OnClickPlay();
        Run(0.5f);
        var shop = Find<VehicalSelection>();
        // Scenes.Start emptied PlayerPrefs, so a coin count read with PlayerPrefs.GetInt starts at
        // 0, the value GetInt returns for a missing key.
        Say("vehicle screen shown: " + shop.gameObject.activeSelf + ", coins " + shop.PLayerCoins.text);
        shop.OnClickRight();
        Say("vehicle " + shop.vehicalName[1] + ": price " + shop.PriceText.text + ", locked " + shop.Lock.activeSelf);
        shop.OnClickUnLock();
        Say("buying it without coins: insufficient popup shown " + shop.INSUFFIECIENT.activeSelf);
        shop.OnClickInClose();
        shop.OnClickLeft();
        shop.OnClickPlay();
        Run(0.5f);

        var police = Find<GameController>();
        // Find takes the first RCC_Camera, and of the scenes built so far only GamePlay creates
        // one.
        Say("police car " + Find<RCC_Camera>().playerCar.name + " spawned at " + Find<RCC_Camera>().playerCar.position);
        police.ActivateMission(1);
        police.DisableGameObject(police.Instructions[0]);
        Run(3);
        Say("mission 1 under way, time left " + police.GameTimeTxt.text + " s");
        GameController.MissionIsComplete = true; // the mission target's trigger
        // A single Step runs the Update of every active script once, after the flag has been
        // raised.
        Engine.Step();
        Say("mission complete: " + police.Levelcomplete.activeSelf + ", coins " + PlayerPrefs.GetInt("PlayerCoin"));
        police.OnclickCloseMissionComplete();
        police.OnClickMainMenu();
        Run(0.5f);

        Find<mainmenu>().OnClickPlay();
        Run(0.5f);
        // The menu reload destroyed the objects found earlier, so the vehicle screen is looked up
        // again in the new scene.
        shop = Find<VehicalSelection>();
        shop.OnClickRight();
        shop.OnClickUnLock();
        // Ownership is read straight from the PlayerPrefs key V1L, which counts as owned only when
        // it is exactly 1.
        Say(shop.vehicalName[1] + " owned: " + (PlayerPrefs.GetInt("V1L") == 1) + ", coins left " + shop.PLayerCoins.text);
        shop.OnClickBack();
        Run(0.5f);
        var levels = Find<LevelSelection>();
        levels.gameObject.SetActive(true); // the bus mode button's onClick
        Run(0.5f);
        // Locks holds nine objects that are built inactive, and the count shows how many are
        // active after the selection screen's frames.
        Say("levels locked: " + levels.Locks.Count(l => l.activeSelf) + " of " + levels.Locks.Length);
        // "1" is a scene name. It matches the fourth registered scene (index 3), which builds the
        // bus level.
        levels.OnClickLevel("1");
        Run(0.5f);

        var bus = Find<GamePlayController>();
        var busCar = Find<RCC_Camera>().playerCar;
        Say("bus level 1: " + busCar.name + " at " + busCar.position + ", stop 0 shown " + bus.Missions[0].activeSelf);
        passangerController.MoveToward = true; // the stop's trigger, as the bus arrives
        // Each stop's passengers sit under an inactive BusStop object, so the rider is taken from
        // whichever stop is active now.
        var rider = Engine.Find<passangerController>().First(p => p.gameObject.activeInHierarchy);
        while (Vector3.Distance(rider.transform.position, busCar.position) > 1) Engine.Step();
        Say("passenger walked to " + rider.transform.position + ", time left " + bus.TimeTxt.text + " s");
        // Collide sends OnCollisionEnter to both objects, and each receives a Collision that names
        // the other.
        Engine.Collide(rider.gameObject, busCar.gameObject);
        Engine.Step();
        Say("passengers boarded: stop 0 shown " + bus.Missions[0].activeSelf + ", next stop shown " + bus.Missions[1].activeSelf);
        GamePlayController.MissionComplete = true; // the next stop's trigger
        Engine.Step();
        Say("level complete: " + bus.Levelcomplete.activeSelf + ", earned " + bus.Earning.text + ", coins " + PlayerPrefs.GetInt("PlayerCoin") + ", lock raised to " + PlayerPrefs.GetInt("lock"));
        bus.OnClickMainMenu();
        Run(0.5f);
        // Scenes.Start emptied Interstitials and OpenedURLs, so they list only what this run asked
        // for.
        Say("back on the menu; ads asked for: " + ConsoliAds.Instance.Interstitials.Count + "; URLs opened: " + string.Join(", ", Application.OpenedURLs));
    }
}
