// The bus levels: GamePlayController and passangerController in scene "2".
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the bus levels from the menu's level selection, stepping the engine frame by frame and
/// checking the GamePlayController's panels, the bus that the RCC_Camera follows, the waiting
/// passengers and the saved PlayerPrefs. Boarding is simulated by raising the static
/// passangerController.MoveToward flag and then colliding a passenger with the bus, so the flag has
/// to be up before the collision. Static flags such as MissionComplete stand in for the scene
/// triggers that would set them, and each Run advances in 1/60-second frames.
/// </summary>
public class BusTests : GameTest
{
    /// <summary>Chooses level n on the menu's level selection and runs the level's first frame.</summary>
    static GamePlayController Level(string n)
    {
        Levels().OnClickLevel(n);
        // The menu tests only see Application.loadedLevel change after a step following
        // OnClickLevel, so the controller is looked up after this frame.
        Engine.Step();
        return Find<GamePlayController>();
    }

    /// <summary>
    /// The player's bus is whatever transform the camera follows, which the level sets when it
    /// spawns the bus.
    /// </summary>
    static Transform Bus => Find<RCC_Camera>().playerCar;

    /// <summary>
    /// A passenger that boards deactivates itself, as the walking test checks, so index 0 moves on
    /// to the next passenger still at a stop.
    /// </summary>
    static passangerController[] Waiting => Engine.Find<passangerController>().Where(p => p.gameObject.activeInHierarchy).ToArray();

    /// <summary>The passengers at the shown stop walk to the bus and one of them touches it.</summary>
    static void Board()
    {
        Run(0.35f);
        passangerController.MoveToward = true; // the stop's trigger, as the bus arrives
        Engine.Step();
        // The collision does the boarding, and the following step lets the controller switch to
        // the next stop.
        Engine.Collide(Waiting[0].gameObject, Bus.gameObject);
        Engine.Step();
    }

    [Fact]
    public void LevelStartSpawnsTheChosenBusAtItsStartPointAndShowsItsStop()
    {
        PlayerPrefs.SetInt("lock", 2);
        Load("mainmenu");
        // Sound 1 gives a volume of 0, as the menu tests also show. It is set after the menu has
        // loaded, so only the level's start can have applied it.
        PlayerPrefs.SetInt("Sound", 1); // as the settings panel would
        var level = Level("3");
        // Level "3" is saved as SM 2, which puts the bus at StartP[2], shows only Missions[2] and
        // loads the same scene index as level 1.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("Bus0(Clone)", Bus.name);
        Assert.Equal(level.StartP[2].transform.position, Bus.position);
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 11).Where(i => level.Missions[i].activeSelf));
        Assert.Same(level.MainCamera, Find<RCC_Camera>());
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void PassengersWalkToTheBusBoardAndTheNextStopShows()
    {
        var level = Level("1");
        var rider = Waiting[0];
        Run(0.35f);
        passangerController.MoveToward = true;
        var from = rider.transform.position;
        Engine.Step();
        Assert.True(rider.GetComponent<Animator>().GetBool("Walk"));
        // One frame of 1/60 s moves the rider 2/60 units, a walking speed of 2 units per second.
        Assert.Equal(2f / 60, Vector3.Distance(from, rider.transform.position), 4);
        Run(20);
        Assert.Equal(Bus.position, rider.transform.position);

        // Boarding happens inside the collision itself: the flag, the walk animation, the rider
        // and its p object all change before any step.
        Engine.Collide(rider.gameObject, Bus.gameObject);
        Assert.False(passangerController.MoveToward);
        Assert.False(rider.GetComponent<Animator>().GetBool("Walk"));
        Assert.False(rider.gameObject.activeSelf);
        Assert.False(rider.p.activeSelf);
        Engine.Step();
        // The switch from stop 0 to stop 1 waits for the frame after the collision.
        Assert.False(level.Missions[0].activeSelf);
        Assert.True(level.Missions[1].activeSelf);
    }

    [Fact]
    public void CountdownFailsTheLevelOnce()
    {
        var level = Level("1");
        // The countdown expires after 64 s of play but within 65.5 s. The extra second afterwards
        // checks that failing ran only once, so a single interstitial with index 0 is recorded.
        Run(64);
        Assert.False(level.LevelFailed.activeSelf);
        Run(1.5f);
        Assert.True(level.LevelFailed.activeSelf);
        Run(1);
        Assert.Equal(new[] { 0 }, Ads);
    }

    [Fact]
    public void CompletionPaysUnlocksTheNextLevelAndNextGoesOn()
    {
        PlayerPrefs.SetInt("lock", 9);
        var level = Level("10");
        Board();
        // Level "10" starts on Missions[9], so after one boarding Missions[10] is shown.
        Assert.True(level.Missions[10].activeSelf);
        GamePlayController.MissionComplete = true; // the last stop's trigger
        Engine.Step();
        Assert.True(level.Levelcomplete.activeSelf);
        // Next stays hidden after level 10 but is shown after level 1.
        Assert.False(level.next.activeSelf);
        Assert.Equal("5000", level.Earning.text);
        Assert.Equal("65", level.timecost.text);
        Assert.Equal(5000, PlayerPrefs.GetInt("PlayerCoin"));
        // Completing level 10 raises lock from 9 to 11. Completing level 1 afterwards leaves it at
        // 11 rather than lowering it, and coins add up to 5000 + 5000 = 10000.
        Assert.Equal(11, PlayerPrefs.GetInt("lock"));

        level = Level("1");
        GamePlayController.MissionComplete = true;
        Engine.Step();
        Assert.Equal(11, PlayerPrefs.GetInt("lock"));
        Assert.Equal(10000, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.True(level.next.activeSelf);
        level.OnClickNext();
        Assert.False(level.Levelcomplete.activeSelf);
        Assert.False(level.Missions[0].activeSelf);
        Assert.True(level.Missions[1].activeSelf);
        Run(0.9f);
        // After 0.9 s, which is 54 frames, the timer of the stop that Next started reads 69.
        Assert.Equal("69", level.TimeTxt.text);
        level.OnClickRestart(); // replays the stop that Next went on to
        Engine.Step();
        Assert.True(Find<GamePlayController>().Missions[1].activeSelf);
    }

    [Fact]
    public void PauseResumeRestartAndMainMenu()
    {
        var level = Level("1");
        level.OnclickPause();
        Assert.True(level.Pause.activeSelf);
        // The check allows timeScale to sit just above zero instead of being exactly 0.
        Assert.True(Time.timeScale < 0.001f);
        level.OnClickResume();
        Assert.False(level.Pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        var camera = level.MainCamera;
        level.OnClickRestart();
        Assert.Equal(new[] { 0 }, Ads);
        // The old camera is already gone straight after OnClickRestart, before the reload's frame.
        Assert.DoesNotContain(camera, Engine.Find<RCC_Camera>());
        Engine.Step();
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotSame(level, Find<GamePlayController>());
        Find<GamePlayController>().OnClickMainMenu();
        Engine.Step();
        Assert.Equal(0, Application.loadedLevel);
    }
}
