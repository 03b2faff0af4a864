/*
 * Runs a bus-route level. Start spawns the saved bus at the saved mission's start point and
 * activates that mission's object. Update counts down a timer and reacts to static flags from
 * other scripts, either stepping to the next stop or finishing the mission. Completing a mission
 * pays coins and raises the saved "lock" progress that LevelSelection reads.
 */
using UnityEngine;
using UnityEngine.UI;


public class GamePlayController : MonoBehaviour {

    public RCC_Camera MainCamera;
    public GameObject[] Missions=new GameObject[0];
    public GameObject[] BusStops=new GameObject[0];
    public GameObject CurrentBus;
    public GameObject[] Bus=new GameObject[0];
    public GameObject[] StartP=new GameObject[0];
    public GameObject next;
    public GameObject ITSSpawner;
    /// <summary>
    /// Seconds left. The first mission gets 65, and OnClickNext resets it to 70.
    /// </summary>
    float MissionTime = 65f;
    private int CurrentMission=1;
    private int CurrentVehical = 1;
    public Text TimeTxt;
    public Text Earning;
    public Text timecost;
    public GameObject Pause;
    public GameObject LevelFailed;
    public GameObject Levelcomplete;
    public GameObject gameplay;
    /// <summary>
    /// Static flags set by other scripts. Update clears each one after acting on it.
    /// </summary>
    public static bool ShowNextStop=false;
    public static bool MissionComplete;
    public static bool MissionFailed;
    void OnEnable()
    {
        // OnEnable runs before Start, so the camera is found before Start assigns playerCar. It
        // needs an object tagged MainCamera that carries RCC_Camera.
        MainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RCC_Camera>();
       

    }


    void Start()
    {

        // "Sound" 0 unmutes and 1 mutes. Any other value leaves the volume unchanged.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.volume = 1;
        }else if (PlayerPrefs.GetInt("Sound") == 1)
        {
            AudioListener.volume = 0;
        }
        MissionFailed = false;
        CurrentMission = PlayerPrefs.GetInt("SM");
        CurrentVehical = PlayerPrefs.GetInt("SV");

        Time.timeScale = 1f;
        // Both branches spawn the same way, from StartP[CurrentMission].
        if (CurrentMission == 0)
        {
            CurrentBus = Instantiate(Bus[CurrentVehical], StartP[CurrentMission].transform.position,StartP[CurrentMission].transform.rotation);
        }
        else
        {
            CurrentBus = Instantiate(Bus[CurrentVehical], StartP[CurrentMission].transform.position, StartP[CurrentMission].transform.rotation);
        }
       Missions[CurrentMission].SetActive(true);
        MainCamera.playerCar = CurrentBus.transform;
    }

    void Update()
    {
        if(MissionTime>0)
        {
            MissionTime = MissionTime - Time.deltaTime;
            TimeTxt.text = MissionTime.ToString("00");
        }
        else if(!MissionFailed)
        {
            MissionFailedfun();
            TimeTxt.text = "0";
            MissionFailed=true;
        }
       if(ShowNextStop==true)
        {
            ShowNextStop = false;
            // At mission 10 the flag is consumed without moving to a new stop. Otherwise the
            // active mission object is swapped, so Missions needs an entry at CurrentMission+1.
            if(CurrentMission==10)
            {

            }
            else
            {
                Missions[CurrentMission].SetActive(false);
                CurrentMission++;
                Missions[CurrentMission].SetActive(true);
            }
            
        }
       if(MissionComplete)
        {
            MissionComplete = false;
            MissionCompleteFun();
        }
        
    }


    public void MissionFailedfun()
    {
        ConsoliAds.Instance.ShowInterstitial(0);
        LevelFailed.SetActive(true);
        Time.timeScale = 0.0001f;
    }
    public void MissionCompleteFun()
    {
        if (CurrentMission == 10)
        {
            next.SetActive(false);
        }
        ConsoliAds.Instance.ShowInterstitial(0);
        Earning.text = "5000";
        int CoinsAmount = PlayerPrefs.GetInt("PlayerCoin");
        CoinsAmount = CoinsAmount + 5000;
        PlayerPrefs.SetInt("PlayerCoin", CoinsAmount);
        timecost.text = MissionTime.ToString("00");
        Levelcomplete.SetActive(true);
        Time.timeScale = 0.0001f;
        // Raises progress only. For example, with CurrentMission 3 and a saved lock of 2, lock
        // becomes 4, while a saved 6 stays 6.
        if(PlayerPrefs.GetInt("lock")<CurrentMission+1)
        {
            PlayerPrefs.SetInt("lock",CurrentMission + 1);
        }

    }

    /// <summary>
    /// Saves the next index as "SM" and moves on within the same scene, without reloading.
    /// </summary>
    public void OnClickNext()
    {
        MissionTime = 70f;
        PlayerPrefs.SetInt("SM",CurrentMission + 1);
        Levelcomplete.SetActive(false);
        Missions[CurrentMission].SetActive(false);
        CurrentMission++;
        Missions[CurrentMission].SetActive(true);
        Time.timeScale = 1f;
    }

    public void OnclickPause()
    {
        Pause.SetActive(true);
        Time.timeScale = 0.0001f;
    }
    public void OnClickResume()
    {
        Pause.SetActive(false);
        Time.timeScale = 1f;

    }
    public void OnClickRestart()
    {
        ConsoliAds.Instance.ShowInterstitial(0);
        MainCamera.gameObject.SetActive(false);
        // The camera is destroyed before the scene reloads.
        Destroy(MainCamera.gameObject);
        Application.LoadLevel(Application.loadedLevel);
    }
    public void OnClickMainMenu()
    {
        Application.LoadLevel("mainmenu");
    }
}
