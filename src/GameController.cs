/*
 * Runs a police-mission level. Start spawns the saved player car at a random spawn point and
 * points the camera at it. Each ActivateMission variant hides the mission markers, loads that
 * mission's data and countdown by MissionNo, picks a mode (drive to a marker with the arrow, chase
 * spawned vans, or follow a spawned car), starts the siren and nearly freezes time until an
 * overlay is closed. Update then watches the timer, the static complete and failed flags, the
 * chase EnemyCounter and the follow distance and time, and routes to MissionCompletedFun or
 * MissionFailedFun. Both of those destroy the spawned vehicles, restore the markers and show a
 * result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Waypoint routes for AI cars. ActivateMission2 to 4 enable index 0 and disable index 1, and
    /// ActivateMission7 to 10 do the reverse, so both entries must be assigned.
    /// </summary>
    public RCC_AIWaypointsContainer[] Containers=new RCC_AIWaypointsContainer[0];
	/// <summary>
	/// Player car prefabs, indexed by the saved "SV" value read in Start.
	/// </summary>
	public GameObject[] policeCars=new GameObject[0];
    public GameObject[] Missions = new GameObject [0];
    /// <summary>
    /// Per-mission markers and spawn points. Variants index this differently: MissionNo-1,
    /// MissionNo, MissionNo+1 or MissionNo+3. MissionCompletedFun hides entries 9 and 10, so the
    /// array needs at least 11 entries.
    /// </summary>
    public GameObject[] MissionsData = new GameObject [0];
    /// <summary>
    /// Start picks from indices 1 to 4 only, because the int overload of Random.Range excludes its
    /// upper bound. Index 0 is never chosen, and the array needs at least five entries.
    /// </summary>
    public GameObject[] RandomPositions = new GameObject [0];

    private GameObject PlayerCar;
    /// <summary>
    /// Countdown seconds per mission, read at MissionNo-1 by every ActivateMission variant.
    /// </summary>
    public int[] MissionTime=new int[0];
    /// <summary>
    /// Replaced in Start by every object tagged "RoofLights". The blink coroutine toggles only the
    /// first two, so at least two must exist.
    /// </summary>
    public GameObject[] lights;
    /// <summary>
    /// Stops BtnLightBlinking from starting a second coroutine. The blink loop runs for as long as
    /// this stays true.
    /// </summary>
    bool lightsStatus;
    public GameObject MainCamera;
    /// <summary>
    /// Remaining seconds. It is decremented only while MissionStarted is set and GameOver is not.
    /// </summary>
    float GameTime;
    private int CurrentMission = 1;
    private int CurrentVehical=1;
    bool MissionStarted;
    bool GameOver;
    public Text GameTimeTxt;
    /// <summary>
    /// Static flags that other scripts can raise. Update resets each one before calling its
    /// handler, so the handler runs once per raise.
    /// </summary>
    public static bool MissionIsComplete=false;
    public static bool MissionIsFailed=false;
    public GameObject[] Instructions=new GameObject[0];
    public GameObject Van;
    public GameObject policecar6;
    public GameObject limo;
    public GameObject police7;
    public GameObject police8;
    public Text TimeTxt;
    public Text Earning;
    public Text timecost;
    public GameObject Pause;
    public GameObject LevelFailed;
    public GameObject Levelcomplete;
    public GameObject gameplay;
    public GameObject Loading;
    public AudioClip SirenSound;
    public AudioSource SirenSource;
    public GameObject SirenOn;
    public GameObject SirenOf;

    /// <summary>
    /// Child named "Arrow" on the spawned player car. While showArrow is set, it is turned toward
    /// ArrowTarget every frame.
    /// </summary>
    private GameObject arrow;
    /// <summary>
    /// Temp, Temp2 and Temp3 hold the vehicles spawned for the current mission. Both end functions
    /// destroy whichever of them still exist.
    /// </summary>
    private GameObject Temp;
    private GameObject Temp2;
    private GameObject Temp3;
    private Transform ArrowTarget;
    private bool showArrow;
    /// <summary>
    /// Chase targets left. ActivateMission2 and 4 set it to 1 and ActivateMission3 sets it to 2.
    /// Update completes the chase once it reads 0.
    /// </summary>
    public static int EnemyCounter;
    bool MissionTypeChase;
    bool MissionTypeFollow;
    /// <summary>
    /// Seconds spent within range during a follow mission. Passing 75 completes the mission.
    /// </summary>
    float TimeCounter;
    float distance;

    void Start()
    {
        GameOver = false;
        AudioListener.volume = 1f;
        
        // "SV" defaults to 0 when it has never been saved, which selects the first prefab.
        CurrentVehical = PlayerPrefs.GetInt("SV");
        // Time.timeScale is global and survives scene loads. Without this reset, a restart from a
        // paused or ended state would begin nearly frozen.
        Time.timeScale = 1;
        PlayerCar = GameObject.Instantiate(policeCars[CurrentVehical], RandomPositions[Random.Range(1, 5)].transform.position, Quaternion.identity);
        // Transform.Find returns null when no child named "Arrow" exists, and reading .gameObject
        // on that null throws.
        arrow = PlayerCar.transform.Find("Arrow").gameObject;
        arrow.SetActive(false);
        lights = GameObject.FindGameObjectsWithTag("RoofLights");
        MainCamera.GetComponent<RCC_Camera>().playerCar = PlayerCar.transform;
        GameOver = false;
        
    }

    void Update()
    {
        if (MissionStarted && GameOver == false)
        {
            // Scaled delta time nearly stops the countdown while timeScale is 0.00001. For
            // example, a 60 s timer loses only about 0.00001 s per real second while an
            // instruction overlay is up.
            GameTime -= Time.deltaTime;
            GameTimeTxt.text = GameTime.ToString("00");

            // On timeout, clearing chase mode and MissionIsComplete stops the checks below from
            // also completing the mission in this frame. GameOver stays true until
            // OnclickCloseMissionComplete clears it.
            if (GameTime < 0)
            {
                MissionTypeChase = false;
                MissionIsComplete =false;
                MissionFailedFun();
                GameOver = true;
                GameTimeTxt.text = "00";
               

            }
        }
        if(showArrow)
        {
          
            arrow.transform.LookAt(ArrowTarget);
        }

        if(MissionIsComplete==true)
        {
            MissionIsComplete = false;
            MissionCompletedFun();
        }
        if(MissionIsFailed==true)
        {
            MissionIsFailed = false;
            MissionFailedFun();
        }
        // Clearing the mode before Invoke keeps the completion from being scheduled again every
        // frame. The 1 s Invoke runs on scaled time, and MissionFailedFun cancels it, so a failure
        // within that second takes priority.
        if(MissionTypeChase==true)
        {
            if(GameController.EnemyCounter==0)
            {
                MissionTypeChase = false;
                Invoke("MissionCompletedFun",1f);
            }
        }
        if(MissionTypeFollow)
        {
            // Temp must hold the followed vehicle. ActivateMission6, 7 and 10 set it.
            distance = Vector3.Distance(PlayerCar.transform.position, Temp.transform.position);

            // Going more than 150 units away fails at once. Because of that, TimeCounter only
            // builds up during unbroken time in range.
            if (distance > 150f)
            {
                MissionFailedFun();
                MissionTypeFollow = false;
            }
            else
            {
                TimeCounter += Time.deltaTime;
                if(TimeCounter>75)
                {
                    MissionTypeFollow = false;
                    Invoke("MissionCompletedFun", 1f);
                }
            }
        }

    }


    /// <summary>
    /// Swaps lights[0] and lights[1] once per second. WaitForSeconds uses scaled time, so the
    /// blinking slows almost to a stop while time is nearly frozen.
    /// </summary>
    IEnumerator StartLightBlinking()
    {
        while (lightsStatus)
        {
           
               
            print("Light 1");
            lights[0].SetActive(false);
            lights[1].SetActive(true);
               
            yield return new WaitForSeconds(1);
            lights[1].SetActive(false);
            lights[0].SetActive(true);
            print("Light 2");
            yield return new WaitForSeconds(1);

        }

    }

    /// <summary>
    /// Ends a mission as failed. It shows an interstitial, cancels any pending completion, mutes
    /// audio, shows the failure panel, clears every mode flag, hides the arrow and gameplay UI, and
    /// nearly freezes time. It then destroys the spawned vehicles, re-enables all mission markers
    /// and turns the siren off.
    /// </summary>
    public void MissionFailedFun()
    {
        
        ConsoliAds.Instance.ShowInterstitial(0);
        CancelInvoke("MissionCompletedFun");
        TimeCounter = 0f;
        AudioListener.volume = 0f;
        LevelFailed.SetActive(true);
        MissionTypeChase = false;
        MissionTypeFollow = false;
        showArrow = false;
        arrow.SetActive(false);
        gameplay.SetActive(false);
        // A near-zero scale stalls scaled timers, Invoke calls and physics until DisableGameObject
        // or OnclickCloseMissionComplete sets it back to 1.
        Time.timeScale = 0.00001f;
        MissionStarted = false;
        GameTimeTxt.text = "00";
        // The references are not cleared after Destroy. Unity's overloaded null check reports
        // destroyed objects as null, so a later call skips them.
        if(Temp==null)
        {
          
        }
        else
        {
            Destroy(Temp);
        }
        if (Temp2 == null)
        {

        }
        else
        {
            Destroy(Temp2);
        }
        if (Temp3 == null)
        {

        }
        else
        {
            Destroy(Temp3);
        }
        // Shows again the markers that ActivateMission hid, so the next mission can be chosen.
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(true);
        }
       
        OnClickSirenOf();
    }
    /// <summary>
    /// Ends a mission as completed. It runs the same teardown as MissionFailedFun, except that it
    /// does not cancel pending Invokes. It then awards coins and hides markers 9 and 10.
    /// </summary>
    public void MissionCompletedFun()
    {
        ConsoliAds.Instance.ShowInterstitial(0);
        AudioListener.volume = 0f;
        MissionStarted = false;
        MissionTypeChase = false;
        MissionTypeFollow = false;
        showArrow = false;
        arrow.SetActive(false);
        gameplay.SetActive(false);
        Time.timeScale = 0.00001f;
        Levelcomplete.SetActive(true);
        GameTimeTxt.text = "00";
        TimeCounter = 0f;
        if (Temp == null)
        {

        }
        else
        {
            Destroy(Temp);
        }
        if (Temp2 == null)
        {

        }
        else
        {
            Destroy(Temp2);
        }
        if (Temp3 == null)
        {

        }
        else
        {
            Destroy(Temp3);
        }
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(true);
        }
        int CoinsAmount = PlayerPrefs.GetInt("PlayerCoin");
        // Adds a fixed 3500 coins, so a saved 1000 becomes 4500.
        CoinsAmount = CoinsAmount + 3500;
        PlayerPrefs.SetInt("PlayerCoin", CoinsAmount);
        MissionsData[9].SetActive(false);
        MissionsData[10].SetActive(false);
    }

    public void BtnLightBlinking()
    {
        if (lightsStatus) return;
        lightsStatus = true;
        StartCoroutine (StartLightBlinking());

    }
    /// <summary>
    /// Drive-to-marker mission. The arrow always points at MissionsData[0], while the marker
    /// enabled is MissionsData[MissionNo-1]. For MissionNo 1, both are index 0, with instruction 0
    /// and time MissionTime[0].
    /// </summary>
    public void ActivateMission(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        arrow.SetActive(true);
        ArrowTarget = MissionsData[0].transform;
        showArrow = true;
        MissionsData[MissionNo-1].SetActive(true);
        Instructions[MissionNo - 1].SetActive(true);
        GameTime = MissionTime[MissionNo - 1];
        MissionStarted = true;
        // Shows the raw whole number until the next Update reformats it as "00".
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        // Holds the scene nearly still while the instruction panel is up. DisableGameObject
        // restores normal speed when that panel is closed.
        Time.timeScale = 0.00001f;
        OnClickSirenOn();
    }
    /// <summary>
    /// Chase of one van, spawned at MissionsData[MissionNo-1] and driven along Containers[0]. It
    /// completes when EnemyCounter reaches 0.
    /// </summary>
    public void ActivateMission2(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        Temp = Instantiate(Van, MissionsData[MissionNo - 1].transform.position, MissionsData[MissionNo - 1].transform.rotation);
        MissionsData[MissionNo-1].SetActive(true);
        Instructions[MissionNo - 1].SetActive(true);
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        showArrow = true;
        EnemyCounter = 1;
        MissionTypeChase = true;
        Containers[0].gameObject.SetActive(true);
        Containers[1].gameObject.SetActive(false);
        Temp.GetComponent<RCC_AICarController>().waypointsContainer = Containers[0];
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        Time.timeScale = 0.00001f;
        OnClickSirenOn();

    }
    /// <summary>
    /// Chase of two vans, spawned at MissionsData[MissionNo-1] and MissionsData[MissionNo]. Both
    /// share route 0 and EnemyCounter starts at 2. No arrow is shown.
    /// </summary>
    public void ActivateMission3(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        Temp = Instantiate(Van, MissionsData[MissionNo - 1].transform.position, MissionsData[MissionNo - 1].transform.rotation);
        Temp2 = Instantiate(Van, MissionsData[MissionNo].transform.position, MissionsData[MissionNo].transform.rotation);
        MissionsData[MissionNo - 1].SetActive(true);
        MissionsData[MissionNo].SetActive(true);
        Instructions[MissionNo - 1].SetActive(true);
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        Containers[0].gameObject.SetActive(true);
        Containers[1].gameObject.SetActive(false);

        Temp.GetComponent<RCC_AICarController>().waypointsContainer = Containers[0];
        Temp2.GetComponent<RCC_AICarController>().waypointsContainer = Containers[0];
        EnemyCounter = 2;
        MissionTypeChase = true;
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        OnClickSirenOn();
        Time.timeScale = 0.00001f;

    }

    /// <summary>
    /// Single-van chase like ActivateMission2, but the van and its marker use
    /// MissionsData[MissionNo] while the instructions and time use MissionNo-1.
    /// </summary>
    public void ActivateMission4(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        Temp = Instantiate(Van, MissionsData[MissionNo].transform.position, MissionsData[MissionNo].transform.rotation);
        MissionsData[MissionNo].SetActive(true);
        Instructions[MissionNo - 1].SetActive(true);
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        Containers[0].gameObject.SetActive(true);
        Containers[1].gameObject.SetActive(false);
        Temp.GetComponent<RCC_AICarController>().waypointsContainer = Containers[0];
        EnemyCounter = 1;
        MissionTypeChase = true;
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        OnClickSirenOn();
        Time.timeScale = 0.00001f;

    }

    /// <summary>
    /// Drive-to-marker mission with the arrow aimed at MissionsData[MissionNo].
    /// </summary>
    public void ActivateMission5(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        arrow.SetActive(true);
        ArrowTarget = MissionsData[MissionNo].transform;
        showArrow = true;
        MissionsData[MissionNo].SetActive(true);
        Instructions[MissionNo - 1].SetActive(true);
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        OnClickSirenOn();
        Time.timeScale = 0.00001f;
    }
    /// <summary>
    /// Follow mission behind a spawned policecar6. No waypoint container is assigned here, and
    /// Update judges distance against Temp.
    /// </summary>
    public void ActivateMission6(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        Temp = Instantiate(policecar6, MissionsData[MissionNo].transform.position, MissionsData[MissionNo].transform.rotation);
        MissionsData[MissionNo].SetActive(true);
        Instructions[MissionNo - 1].SetActive(true);
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        MissionTypeFollow = true;
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        OnClickSirenOn();
        Time.timeScale = 0.00001f;
    }

    /// <summary>
    /// Follow mission behind a limo that drives along Containers[1].
    /// </summary>
    public void ActivateMission7(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        Temp = Instantiate(limo, MissionsData[MissionNo].transform.position, MissionsData[MissionNo].transform.rotation);
        MissionsData[MissionNo].SetActive(true);
        Containers[0].gameObject.SetActive(false);
        Instructions[MissionNo - 1].SetActive(true);
        Containers[1].gameObject.SetActive(true);
        Temp.GetComponent<RCC_AICarController>().waypointsContainer = Containers[1];
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        MissionTypeFollow = true;
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        OnClickSirenOn();
        Time.timeScale = 0.00001f;
    }
    /// <summary>
    /// Drive-to-marker mission like ActivateMission5, with route 1 active instead of route 0.
    /// </summary>
    public void ActivateMission8(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        arrow.SetActive(true);
        ArrowTarget = MissionsData[MissionNo].transform;
        showArrow = true;
        MissionsData[MissionNo].SetActive(true);
        Containers[0].gameObject.SetActive(false);
        Instructions[MissionNo - 1].SetActive(true);
        Containers[1].gameObject.SetActive(true);
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        OnClickSirenOn();
        Time.timeScale = 0.00001f;
    }
    /// <summary>
    /// Enables two adjacent markers, MissionsData[MissionNo] and MissionsData[MissionNo+1], with
    /// the arrow on the first.
    /// </summary>
    public void ActivateMission9(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        arrow.SetActive(true);
        ArrowTarget = MissionsData[MissionNo].transform;
        showArrow = true;
        MissionsData[MissionNo].SetActive(true);
        MissionsData[MissionNo+1].SetActive(true);
        Containers[0].gameObject.SetActive(false);
        Instructions[MissionNo - 1].SetActive(true);
        Containers[1].gameObject.SetActive(true);
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        GameTimeTxt.text = MissionTime[MissionNo-1].ToString();
        OnClickSirenOn();
        Time.timeScale = 0.00001f;
    }
    /// <summary>
    /// Follow mission behind police8. Its position comes from MissionsData[MissionNo+3] and its
    /// rotation from MissionsData[MissionNo]. For example, MissionNo 10 uses index 13 for position
    /// and index 10 for rotation. No marker is enabled.
    /// </summary>
    public void ActivateMission10(int MissionNo)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].SetActive(false);
        }
        Temp = Instantiate(police8, MissionsData[MissionNo + 3].transform.position, MissionsData[MissionNo].transform.rotation);
        Containers[0].gameObject.SetActive(false);
        Instructions[MissionNo - 1].SetActive(true);
        Containers[1].gameObject.SetActive(true);
        Temp.GetComponent<RCC_AICarController>().waypointsContainer = Containers[1];
        GameTime = MissionTime[MissionNo-1];
        MissionStarted = true;
        MissionTypeFollow = true;
        GameTimeTxt.text = MissionTime[MissionNo - 1].ToString();
        OnClickSirenOn();
        Time.timeScale = 0.00001f;
    }

    /// <summary>
    /// Closes any given panel and returns time to normal speed. This is how the near freeze set by
    /// each ActivateMission variant is lifted.
    /// </summary>
    public void DisableGameObject(GameObject Target)
    {
        Time.timeScale = 1f;
        Target.SetActive(false);
    }
    public void OnclickPause()
    {
        Pause.SetActive(true);
        ConsoliAds.Instance.ShowInterstitial(1);
        Time.timeScale = 0.0001f;
        AudioListener.volume = 0f;
    }
    public void OnClickResume()
    {
        Pause.SetActive(false);
        Time.timeScale = 1f;
        AudioListener.volume = 1f;

    }
    public void OnClickRestart()
    {
        ConsoliAds.Instance.ShowInterstitial(0);
        Loading.SetActive(true);
        // Reloads the current scene by index. Start then restores the time scale and volume.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void OnClickMainMenu()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        Loading.SetActive(true);
        Application.LoadLevel("mainmenu");
    }
    /// <summary>
    /// Dismisses either result panel and resumes play. Clearing GameOver lets the countdown in
    /// Update run for the next mission.
    /// </summary>
    public void OnclickCloseMissionComplete()
    {
        Time.timeScale = 1f;
        Levelcomplete.SetActive(false);
        MissionTypeChase = false;
        LevelFailed.SetActive(false);
        gameplay.SetActive(true);
        GameOver = false;
        OnClickSirenOf();
        AudioListener.volume = 1f;
    }
    /// <summary>
    /// Swaps the siren buttons so only the "off" button shows, then plays the siren clip.
    /// </summary>
    public void OnClickSirenOn()
    {
        SirenOn.SetActive(false);
        SirenOf.SetActive(true);
        SirenSource.clip = SirenSound;
        SirenSource.Play();
    }
    public void OnClickSirenOf()
    {
        SirenOn.SetActive(true);
        SirenOf.SetActive(false);

        SirenSource.Stop();
    }
    

}
