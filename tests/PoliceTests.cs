// The police missions: GameController in the GamePlay scene.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the police missions of the GamePlay scene's GameController. A mission starts with one of
/// the ActivateMission methods and waits until its instruction panel is closed through
/// DisableGameObject. Closing the panel starts the timer and the arrow and spawns the AI cars at
/// once. Outcomes are forced through static flags that scene triggers would set (MissionIsComplete,
/// MissionIsFailed and EnemyCounter), followed by a Step or Run so that the controller reads them.
/// OnclickCloseMissionComplete returns the game to play, which lets one test chain several
/// missions.
/// </summary>
public class PoliceTests : GameTest
{
    static GameController Police()
    {
        Load("GamePlay");
        return Find<GameController>();
    }

    static Transform Player => Find<RCC_Camera>().playerCar;

    /// <summary>
    /// Collects every AI car present. The list empties when a chase mission completes or fails.
    /// </summary>
    static RCC_AICarController[] SpawnedCars => Engine.Find<RCC_AICarController>();

    static void AssertPointsAt(Transform arrow, Transform target)
    {
        var r = arrow.rotation;
        // The arrow's forward vector is unit Z rotated by its rotation. For example, 90° about Y
        // gives (1, 0, 0), which passes for a target lying straight along +x.
        var forward = System.Numerics.Vector3.Transform(System.Numerics.Vector3.UnitZ, new System.Numerics.Quaternion(r.x, r.y, r.z, r.w));
        var to = System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(
            target.position.x - arrow.position.x, target.position.y - arrow.position.y, target.position.z - arrow.position.z));
        // Both vectors have unit length, so a distance under 1e-3 means the arrow and the target's
        // direction almost coincide.
        Assert.True(System.Numerics.Vector3.Distance(to, forward) < 1e-3, forward + " is not " + to);
    }

    [Fact]
    public void StartSpawnsTheChosenCarAtASpawnPointAndTheCameraFollowsIt()
    {
        var police = Police();
        Assert.Equal("PoliceCar0(Clone)", Player.name);
        // The car spawns at one of the RandomPositions, never at index 0. Its arrow stays hidden
        // until a mission is running.
        Assert.Contains(Player.position, police.RandomPositions.Skip(1).Select(p => p.transform.position));
        Assert.False(Player.Find("Arrow").gameObject.activeSelf);
    }

    [Fact]
    public void ReachTargetMissionsWaitForTheInstructionsPointTheArrowAndComplete()
    {
        var police = Police();
        var arrow = Player.Find("Arrow");
        police.ActivateMission(1);
        // Starting mission 1 hides every mission button, shows its target MissionsData[0] and
        // shows the SirenOf button.
        Assert.All(police.Missions, m => Assert.False(m.activeSelf));
        Assert.True(police.MissionsData[0].activeSelf);
        Assert.True(police.SirenOf.activeSelf);
        Run(2);
        // While the instructions are open, the timer stays at 60. It counts down only after they
        // close: 58 after 2 more seconds.
        Assert.Equal("60", police.GameTimeTxt.text);
        police.DisableGameObject(police.Instructions[0]);
        Assert.False(police.Instructions[0].activeSelf);
        Run(2);
        Assert.Equal("58", police.GameTimeTxt.text);
        Assert.True(arrow.gameObject.activeSelf);
        AssertPointsAt(arrow, police.MissionsData[0].transform);
        GameController.MissionIsComplete = true;
        Engine.Step();
        Assert.True(police.Levelcomplete.activeSelf);
        Assert.False(arrow.gameObject.activeSelf);
        // Completing a mission shows the panel, hides the arrow and brings every mission button
        // back.
        Assert.All(police.Missions, m => Assert.True(m.activeSelf));

        police.OnclickCloseMissionComplete();
        police.ActivateMission9(9);
        police.DisableGameObject(police.Instructions[8]);
        Engine.Step();
        // Mission 9 shows two targets: MissionsData[10] is active while the arrow points at
        // MissionsData[9]. Completing it hides both.
        Assert.True(police.MissionsData[10].activeSelf);
        AssertPointsAt(arrow, police.MissionsData[9].transform);
        GameController.MissionIsComplete = true;
        Engine.Step();
        Assert.False(police.MissionsData[9].activeSelf || police.MissionsData[10].activeSelf);
    }

    [Fact]
    public void ChaseMissionsCompleteOneSecondAfterTheLastVanIsCaught()
    {
        var police = Police();
        police.ActivateMission2(2);
        police.DisableGameObject(police.Instructions[1]);
        // Mission 2 spawns one van on Containers[0] as soon as the instructions close, and
        // Containers[1] stays hidden.
        Assert.Same(police.Containers[0], SpawnedCars.Single().waypointsContainer);
        Assert.False(police.Containers[1].gameObject.activeSelf);
        Run(3);
        Assert.False(police.Levelcomplete.activeSelf);
        GameController.EnemyCounter = 0; // the van's capture trigger
        Run(0.9f);
        Assert.False(police.Levelcomplete.activeSelf);
        Run(0.2f);
        // Completion comes between 0.9 s and 1.1 s after EnemyCounter reaches 0, and the vans are
        // removed.
        Assert.True(police.Levelcomplete.activeSelf);
        Assert.Empty(SpawnedCars);

        police.OnclickCloseMissionComplete();
        police.ActivateMission3(3);
        police.DisableGameObject(police.Instructions[2]);
        // Mission 3 spawns two vans, both on Containers[0]. With one still counted, nothing
        // completes within 3 s.
        Assert.All(SpawnedCars, van => Assert.Same(police.Containers[0], van.waypointsContainer));
        Assert.Equal(2, SpawnedCars.Length);
        GameController.EnemyCounter = 1;
        Run(3);
        Assert.False(police.Levelcomplete.activeSelf);
        GameController.EnemyCounter = 0;
        Run(1.1f);
        Assert.True(police.Levelcomplete.activeSelf);
    }

    [Fact]
    public void FollowMissionsFailPast150AndCompleteAfter75Seconds()
    {
        var police = Police();
        police.ActivateMission7(7);
        police.DisableGameObject(police.Instructions[6]);
        var limo = SpawnedCars.Single();
        Assert.Same(police.Containers[1], limo.waypointsContainer);
        var at = limo.transform.position;
        // At exactly 150 units behind the limo the mission keeps running for a second. At 151
        // units it fails within one frame.
        Player.position = new Vector3(at.x, at.y, at.z - 150);
        Run(1);
        Assert.False(police.LevelFailed.activeSelf);
        Player.position = new Vector3(at.x, at.y, at.z - 151);
        Engine.Step();
        Assert.True(police.LevelFailed.activeSelf);

        police.OnclickCloseMissionComplete();
        Player.position = at;
        police.ActivateMission6(6);
        police.DisableGameObject(police.Instructions[5]);
        // Mission 6 is still running at 75.5 s and has completed by 76.5 s.
        Run(75.5f);
        Assert.False(police.Levelcomplete.activeSelf);
        Run(1);
        Assert.True(police.Levelcomplete.activeSelf);
    }

    [Fact]
    public void MissionFailsWhenTimeRunsOutOrWhenFailedIsRaised()
    {
        var police = Police();
        police.ActivateMission(1);
        police.DisableGameObject(police.Instructions[0]);
        // Mission 1's 60-second timer has not failed at 59 s but has by 60.5 s.
        Run(59);
        Assert.False(police.LevelFailed.activeSelf);
        Run(1.5f);
        Assert.True(police.LevelFailed.activeSelf);
        Assert.False(police.gameplay.activeSelf);
        Assert.Equal("00", police.GameTimeTxt.text);
        Assert.Equal(new[] { 0 }, Ads);
        Assert.True(police.SirenOn.activeSelf);
        Assert.False(police.SirenSource.isPlaying);
        // Failing hides the gameplay UI, shows "00", records interstitial 0, turns the siren off
        // and brings the mission buttons back.
        Assert.All(police.Missions, m => Assert.True(m.activeSelf));

        police.OnclickCloseMissionComplete();
        police.ActivateMission3(3);
        police.DisableGameObject(police.Instructions[2]);
        GameController.MissionIsFailed = true; // a scene trigger, e.g. the vans escaping
        Engine.Step();
        Assert.True(police.LevelFailed.activeSelf);
        // Raising MissionIsFailed fails the mission within one step and removes the spawned vans.
        Assert.Empty(SpawnedCars);
    }

    [Fact]
    public void CompletionPaysCoinsAndClosingItReturnsToPlay()
    {
        var police = Police();
        police.ActivateMission5(5);
        police.DisableGameObject(police.Instructions[4]);
        Engine.Step();
        // Mission 5's arrow points at MissionsData[5], while mission 1 uses MissionsData[0].
        AssertPointsAt(Player.Find("Arrow"), police.MissionsData[5].transform);
        GameController.MissionIsComplete = true;
        Engine.Step();
        Assert.True(police.Levelcomplete.activeSelf);
        Assert.False(police.gameplay.activeSelf);
        // A completed mission pays 3500 coins. Closing the panel restores the time scale and the
        // volume, and mission 8 adds another 3500 for 7000 in total.
        Assert.Equal(3500, PlayerPrefs.GetInt("PlayerCoin"));
        police.OnclickCloseMissionComplete();
        Assert.False(police.Levelcomplete.activeSelf);
        Assert.True(police.gameplay.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);

        police.ActivateMission8(8);
        police.DisableGameObject(police.Instructions[7]);
        GameController.MissionIsComplete = true;
        Engine.Step();
        Assert.Equal(7000, PlayerPrefs.GetInt("PlayerCoin"));
    }

    [Fact]
    public void PauseResumeRestartAndMainMenu()
    {
        var police = Police();
        police.OnclickPause();
        Assert.True(police.Pause.activeSelf);
        Assert.True(Time.timeScale < 0.001f);
        // Pausing also mutes the game, and resuming sets the volume back to 1.
        Assert.Equal(0f, AudioListener.volume);
        police.OnClickResume();
        Assert.False(police.Pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);

        police.OnClickRestart();
        // Restart shows the Loading panel at once and reloads scene 1 on the next step.
        Assert.True(police.Loading.activeSelf);
        Engine.Step();
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotSame(police, Find<GameController>());
        Find<GameController>().OnClickMainMenu();
        Engine.Step();
        Assert.Equal(0, Application.loadedLevel);
        // Across these calls, three interstitials are recorded in this order.
        Assert.Equal(new[] { 1, 0, 2 }, Ads);
    }

    [Fact]
    public void SirenTogglesAndRoofLightsBlinkEachSecond()
    {
        var police = Police();
        police.OnClickSirenOn();
        Assert.False(police.SirenOn.activeSelf);
        Assert.True(police.SirenOf.activeSelf);
        Assert.Same(police.SirenSound, police.SirenSource.clip);
        // Switching the siren on swaps the two buttons and plays SirenSound. Switching it off
        // swaps them back and stops the sound.
        Assert.True(police.SirenSource.isPlaying);
        police.OnClickSirenOf();
        Assert.True(police.SirenOn.activeSelf);
        Assert.False(police.SirenOf.activeSelf);
        Assert.False(police.SirenSource.isPlaying);

        police.BtnLightBlinking();
        var lights = police.lights;
        Assert.All(lights, light => Assert.Same(Player, light.transform.parent));
        for (int second = 0; second < 4; second++)
        {
            // The checks fall at 0.5 s, 1.5 s, 2.5 s and 3.5 s, between the one-second switches.
            // lights[1] is on at the first check, and the two lights alternate after that.
            Run(second == 0 ? 0.5f : 1);
            Assert.Equal(second % 2 == 1, lights[0].activeSelf);
            Assert.Equal(second % 2 == 0, lights[1].activeSelf);
        }
    }
}
