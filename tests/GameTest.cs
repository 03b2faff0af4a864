// What every test shares: a fresh start of the game with the example's scenes, and the host's
// frame loop.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest() => Scenes.Start();

    protected static List<int> Ads => ConsoliAds.Instance.Interstitials;

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 60) Engine.Step();
    }

    protected static T Find<T>() => Engine.Find<T>().First();

    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Step();
    }

    /// <summary>Opens the menu's level selection, as the bus mode button's onClick does.</summary>
    protected static LevelSelection Levels()
    {
        Load("mainmenu");
        var levels = Find<LevelSelection>();
        levels.gameObject.SetActive(true);
        Engine.Step();
        return levels;
    }

    /// <summary>Earns coins the one way the game pays them: completing a police mission.</summary>
    protected static void EarnCoins()
    {
        Load("GamePlay");
        var police = Find<GameController>();
        police.ActivateMission(1);
        police.DisableGameObject(police.Instructions[0]);
        GameController.MissionIsComplete = true;
        Engine.Step();
    }
}
