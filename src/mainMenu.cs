/*
 * Runs the main menu. On first launch it seeds PlayerPrefs defaults for coins, vehicle flags,
 * selected vehicle, controls and sound. It initialises ConsoliAds from the stored consent, or
 * shows a privacy popup to ask for it, and applies the sound setting to AudioListener. Buttons
 * fade the overlay in and swap to the vehicle-selection panel, open store pages, or show an exit
 * popup scaled in and out with LeanTween. Keys such as "PlayerCoin", "SV" and "V0L" to "V5L" are
 * the ones VehicalSelection reads and updates.
 */
using UnityEngine;


public class mainmenu : MonoBehaviour
{

    public GameObject MainMenu;
    public GameObject VehicalSelection;
    public GameObject Exit;
    public GameObject BlackScreen;
    public GameObject play;
    public GameObject rateus;
    public GameObject moregames;

    public GameObject Setting;
    public GameObject privacyPopup;

    void OnEnable()
    {
        // Same fade-out pattern as the selection panel. The button shakes replay every time the
        // menu is enabled.
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0f, 0.2f);
        Invoke("disableblackScreen", .3f);

        iTween.ShakePosition(play, new Vector3(10, 10, 10), 1.5f);
        iTween.ShakePosition(rateus, new Vector3(5f, 5f, 5f), 1f);
        iTween.ShakePosition(moregames, new Vector3(5f, 5f, 5f), 1f);

    }
    void disableblackScreen()
    {
        BlackScreen.SetActive(false);
    }

    void Start()
    {
        // Restores normal time flow in case the menu is reached with Time.timeScale changed.
        Time.timeScale = 1;
        MainMenu.SetActive(true);
        VehicalSelection.SetActive(false);


        if (PlayerPrefs.HasKey("UserConsent"))
        {
            int i = PlayerPrefs.GetInt("UserConsent");
            // A stored 0 passes true to initialize, and any other stored value passes false;
            // SetUserContent uses the same mapping.
            if (i == 0)
            {
                ConsoliAds.Instance.initialize(true);
            }
            else
            {
                ConsoliAds.Instance.initialize(false);
            }

        }
        else
        {
            // With no stored choice, ads are not initialised here. That happens once the player
            // answers through SetUserContent.
            privacyPopup.SetActive(true);

        }





        // Each block below writes its default only when the key is absent, so saved progress
        // survives later launches.
        if (PlayerPrefs.HasKey("PlayerCoin"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("PlayerCoin", 0);
        }

        if (PlayerPrefs.HasKey("V1M"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V1M", 1);
        }
        if (PlayerPrefs.HasKey("V2M"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V2M", 0);
        }
        if (PlayerPrefs.HasKey("V3M"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V3M", 0);
        }
        if (PlayerPrefs.HasKey("V4M"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V4M", 0);
        }
        if (PlayerPrefs.HasKey("V5M"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V5M", 0);
        }
        if (PlayerPrefs.HasKey("V6M"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V6M", 0);
        }






        if (PlayerPrefs.HasKey("lock"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("lock", 0);
        }





        // Vehicle 0 starts owned and the rest start locked; VehicalSelection reads these flags as
        // "V" plus index plus "L".
        if (PlayerPrefs.HasKey("V0L"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V0L", 1);
        }
        if (PlayerPrefs.HasKey("V1L"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V1L", 0);
        }
        if (PlayerPrefs.HasKey("V2L"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V2L", 0);
        }
        if (PlayerPrefs.HasKey("V3L"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V3L", 0);
        }
        if (PlayerPrefs.HasKey("V4L"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V4L", 0);
        }
        if (PlayerPrefs.HasKey("V5L"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("V5L", 0);
        }




        if (PlayerPrefs.HasKey("SM"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("SM", 0);
        }




        // Default selected vehicle index, read back by whatever uses "SV" after the selection
        // screen.
        if (PlayerPrefs.HasKey("SV"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("SV", 0);
        }




        if (PlayerPrefs.HasKey("Control"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("Control", 0);
        }

        if (PlayerPrefs.HasKey("Sound"))
        {
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
        }

        // Sound 0 means audible and 1 means muted. Any other stored value leaves the global volume
        // unchanged.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.volume = 1f;

        }
        else if (PlayerPrefs.GetInt("Sound") == 1)
        {
            AudioListener.volume = 0;
        }

    }





    public void OnClickPlay()
    {
        BlackScreen.SetActive(true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1f, 0.1f);
        Invoke("ShowNext", .2f);


    }

    public void ShowNext()
    {
        MainMenu.SetActive(false);
        VehicalSelection.SetActive(true);
    }
    public void OnCLickExit()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        Exit.SetActive(true);
        // Exit is scaled up to full size to appear. OnClickNo scales it back to zero without
        // deactivating it.
        LeanTween.scale(Exit, new Vector3(1, 1, 1), 0.2f);
        print("Yes");
    }

    public void OnCLickRateUs() {


        Application.OpenURL("market://details?id=com.evteno.policecargangsterchase");
    }

    public void OnClickMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sydevio+Studio");
    }

    public void OnClickYes()
    {


        Application.Quit();

    }
    public void OnClickNo()
    {

        LeanTween.scale(Exit, new Vector3(0, 0, 0), 0.2f);
    }

    public void OnClickSetting()
    {
        Setting.SetActive(true);
    }


    /// <summary>
    /// Called from the privacy popup with the player's choice. It stores the choice so Start skips
    /// the popup on later launches, initialises ads with the same 0-to-true mapping, and closes the
    /// popup.
    /// </summary>
    public void SetUserContent(int i)
    {

        PlayerPrefs.SetInt("UserConsent", i);
        if (i == 0)
        {
            ConsoliAds.Instance.initialize(true);
        }
        else
        {
            ConsoliAds.Instance.initialize(false);
        }

        privacyPopup.SetActive(false);
    }

}
