/*
 * Drives the level-select screen. Start locks the level buttons beyond the saved "lock" progress.
 * A black overlay is faded with LeanTween when the screen is enabled or disabled and when the
 * player navigates. Clicking a level saves the matching zero-based mission index to "SM", which
 * GamePlayController reads, and loads a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
    public GameObject Next;
    public GameObject Back;
    public GameObject current;
    public GameObject BlackScreen;
    public GameObject[] Locks=new GameObject[0];
    int VehicalSelected;

    void Start()
    {
        VehicalSelected = PlayerPrefs.GetInt("SV");
        VehicalSelected++;
        int PreviousLevelPlayed = PlayerPrefs.GetInt("lock");
        // Locks buttons from index 8 down to the saved lock value. For example, lock 3 locks
        // indices 3 to 8, and an unset lock (0) locks all nine. Locks needs at least nine entries.
        for (int i = 8; i >= PreviousLevelPlayed; i--)
        {
            Locks[i].SetActive(true);
            // Disabling the parent's Button component blocks clicks on that level.
            Locks[i].transform.parent.GetComponent<Button>().enabled = false;
        }
    }

    void Update() {
    }

    void OnEnable()
    {
        // Fades the overlay to transparent over 0.2 s, then deactivates it after 0.3 s so it stops
        // blocking input.
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0f, 0.2f);
        Invoke("disableblackScreen", 0.3f);

    }
    void disableblackScreen()
    {
        BlackScreen.SetActive(false);
    }

    public void OnClickPlay()
    {
        BlackScreen.SetActive(true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1f, 0.1f);
        Invoke("showNext", 0.2f);
        Application.LoadLevel("gameplay");
    }
    public void showNext()
    {
        Next.SetActive(true);
        current.SetActive (false);
        Back.SetActive(false);
    }
    public void OnClickBack()
    {
        BlackScreen.SetActive(true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1f, 0.1f);
        // Invoke matches method names case-sensitively. This schedules ShowNext, which shows Back,
        // not showNext, which shows Next.
        Invoke("ShowNext", 0.2f);
    }
    public void ShowNext()
    {
        Next.SetActive(false);
        current.SetActive(false);
        Back.SetActive(true);
    }
    void OnDisable()
    {
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0f, 0.2f);
        Invoke("disableblackScreen", 0.3f);
    }
    /// <summary>
    /// Labels "1" to "10" map to SM values 0 to 9. Label "5" loads scene "1" and the rest load
    /// scene "2". Any other string does nothing.
    /// </summary>
    public void OnClickLevel(string S)
    {
        if(S=="1")
        {
            PlayerPrefs.SetInt("SM",0);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
        else if (S == "2")
        {
            PlayerPrefs.SetInt("SM", 1);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
        else if (S == "3")
        {
            PlayerPrefs.SetInt("SM", 2);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
        else if (S == "4")
        {
            PlayerPrefs.SetInt("SM", 3);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
        else if (S == "5")
        {
            PlayerPrefs.SetInt("SM", 4);
            Next.SetActive(true);
            Application.LoadLevel("1");
        }
        else if (S == "6")
        {
            PlayerPrefs.SetInt("SM", 5);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
        else if (S == "7")
        {
            PlayerPrefs.SetInt("SM", 6);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
        else if (S == "8")
        {
            PlayerPrefs.SetInt("SM", 7);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
        else if (S == "9")
        {
            PlayerPrefs.SetInt("SM", 8);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
        else if (S == "10")
        {
            PlayerPrefs.SetInt("SM", 9);
            Next.SetActive(true);
            Application.LoadLevel("2");
        }
    }
}
