/*
 * Drives a vehicle-selection screen. Left and right buttons step an index through six vehicles,
 * show the matching model, tween four stat bars to that vehicle's values, and show the lock,
 * unlock and price UI from a per-vehicle PlayerPrefs flag. Coins are read from PlayerPrefs when
 * the panel is enabled and kept in playercoins. OnClickUnLock spends them and writes the new
 * balance and the unlock flag back. Play and Back both fade a black overlay in, then switch panels
 * through a delayed Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicalSelection : MonoBehaviour {


    /// <summary>
    /// Stat bar objects. Each one's x scale is tweened to the current vehicle's value from the
    /// matching V-array, so those values act directly as x-scale factors.
    /// </summary>
    public GameObject power;
    public GameObject speed;
    public GameObject acceleration;
    public GameObject handling;

    public Text PLayerCoins;
    public Text PriceText;

    /// <summary>
    /// Panels swapped by the delayed handlers: showNext activates Next, while ShowNext activates
    /// Back. Both hide current.
    /// </summary>
    public GameObject Next;
    public GameObject Back;

    public GameObject current;

    /// <summary>
    /// Popup shown when an unlock costs more than playercoins; OnClickInClose hides it again.
    /// </summary>
    public GameObject INSUFFIECIENT;
    public GameObject BlackScreen;

    /// <summary>
    /// Lock and Unlocked are always toggled together. Both are shown while the displayed vehicle's
    /// flag is 0 and hidden once it is owned.
    /// </summary>
    public GameObject Lock;
    public GameObject Unlocked;

    public GameObject LeftBtn;
    public GameObject RightBtn;



    /// <summary>
    /// Index of the displayed vehicle, shared by every array below. It starts at 0, and the arrow
    /// handlers keep it within 0 to 5.
    /// </summary>
    private int vehicalNumber;

    /// <summary>
    /// Parallel per-vehicle data, where index i in each array describes the same vehicle. They
    /// start empty, so they must be filled in the Inspector before Start reads index 0.
    /// </summary>
    public string[] vehicalName = new string[0];
    public GameObject[] Vehicels = new GameObject[0];
    public float[] Vpower = new float[0];
    public float[] Vspeed = new float[0];
    public float[] Vacceleration = new float[0];
    public float[] Vhandling = new float[0];

    /// <summary>
    /// Unlock price per vehicle. It is shown in PriceText and deducted by OnClickUnLock.
    /// </summary>
    public int[] VP = new int[0];

    /// <summary>
    /// Cached coin balance. It is re-read on every OnEnable, so a balance changed elsewhere shows
    /// up when the panel is reopened.
    /// </summary>
    private int playercoins;

 
    private void OnEnable()
    {
        // Fades the overlay out over 0.2 s. The 0.3 s Invoke deactivates it only after it is fully
        // transparent.
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0f, 0.2f);
        Invoke("disableblackScreen", .3f);


        playercoins = PlayerPrefs.GetInt("PlayerCoin");
        PLayerCoins.text = playercoins.ToString();
    }
    void disableblackScreen()
    {
        BlackScreen.SetActive(false);
    }
    void Start()
    {

        // Sets the bars for the first vehicle, since vehicalNumber still holds its default 0 here.
        LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
        LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
        LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
        LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);
    }


    // Update is called once per frame
    void Update () {
       
	}

    public void OnClickPlay()
    {
        // Reactivates the overlay before fading it in over 0.1 s, because the delayed call from
        // OnEnable had deactivated it.
        BlackScreen.SetActive(true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1f, 0.1f);
        // Saves the chosen index under "SV"; mainmenu seeds this key with 0.
        PlayerPrefs.SetInt("SV", vehicalNumber);
        // Invoke finds the method by its exact name. So "showNext" (lower-case s, which loads
        // GamePlay) is a different method from ShowNext, which OnClickBack uses.
        Invoke("showNext", .2f);
        ConsoliAds.Instance.ShowInterstitial(2);
    }


    public void OnClickUnLock()
    {
        // Example: with 500 coins and VP[2] = 300, the balance drops to 200 and "V2L" becomes 1.
        // With 100 coins the else branch shows the popup and nothing is saved.
        if (playercoins >= VP[vehicalNumber]) {
            playercoins -= VP[vehicalNumber];

            // Same key format as the navigation handlers and the defaults in mainmenu: index 3
            // gives "V3L", and a stored 1 means owned.
            string vehical = "V" + vehicalNumber + "L";

            PlayerPrefs.SetInt(vehical, 1);
            // The new balance is persisted right away, together with the flag, so the purchase is
            // kept even if the scene changes before anything else runs.
            PlayerPrefs.SetInt("PlayerCoin", playercoins);

            PLayerCoins.text = playercoins.ToString();
            Lock.SetActive(false);
            Unlocked.SetActive(false);


        }

        else
        {
            // Coins stay unchanged; the player closes this popup through OnClickInClose.
            INSUFFIECIENT.SetActive(true);
        }
    }
    public void showNext()
    {
        Next.SetActive(true);
        current.SetActive(false);
        Back.SetActive(false);
        // Loads the scene named "GamePlay" by name, so that scene must be included in the build
        // settings.
        Application.LoadLevel("GamePlay");
    }
    public void OnClickInClose()
    {
        INSUFFIECIENT.SetActive(false);
    }

    /// <summary>
    /// Steps one vehicle back. RightBtn is re-shown first because a later vehicle always exists
    /// after a left step. Index 0 does nothing, since no earlier vehicle exists. Each other branch
    /// repeats the same sequence for its own index.
    /// </summary>
    public void OnClickLeft()
    {
        RightBtn.SetActive(true);
        if (vehicalNumber == 0)
        {
           

        }
        else if (vehicalNumber == 1)
        {
            // The old model is hidden before the index changes, because both SetActive calls read
            // vehicalNumber.
            Vehicels[vehicalNumber].SetActive(false);
            // Moving from 1 to 0 reaches the first vehicle, so the left arrow is hidden.
            LeftBtn.SetActive(false);
            vehicalNumber--;
            Vehicels[vehicalNumber].SetActive(true);


            // Bars animate to the new vehicle's stats over 0.2 s. Starting a tween mid-way through
            // the previous one continues from the bar's current scale.
            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            // Price is always refreshed, even though its container is hidden below when the
            // vehicle is already owned.
            PriceText.text = VP[vehicalNumber].ToString();
            string vehical = "V" + vehicalNumber + "L";

            // GetInt returns 0 for a missing key, so a vehicle with no saved flag is treated as
            // locked.
            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                // The price label's parent holds the whole price display, which is visible only
                // while the vehicle is locked.
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }
        else if (vehicalNumber == 2)
        {

            Vehicels[vehicalNumber].SetActive(false);

            vehicalNumber--;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();
            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }
        else if (vehicalNumber == 3)
        {

            Vehicels[vehicalNumber].SetActive(false);

            vehicalNumber--;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();
            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }
        else if (vehicalNumber == 4)
        {

            Vehicels[vehicalNumber].SetActive(false);

            vehicalNumber--;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();
            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (vehicalNumber == 5)
        {

            Vehicels[vehicalNumber].SetActive(false);

            vehicalNumber--;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();
            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }

    }

    /// <summary>
    /// Mirror of OnClickLeft. It re-shows LeftBtn, hides the old model, advances the index, and
    /// refreshes the bars, price and lock UI. Index 5 does nothing, so each array needs at least
    /// six entries.
    /// </summary>
    public void OnClickRight()
    {
        LeftBtn.SetActive(true);
        if (vehicalNumber == 0)
        {
            Vehicels[vehicalNumber].SetActive(false);
            vehicalNumber++;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();
            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }
        else if (vehicalNumber == 1)
        {

            Vehicels[vehicalNumber].SetActive(false);

            vehicalNumber++;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();

            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }
        else if (vehicalNumber == 2)
        {

            Vehicels[vehicalNumber].SetActive(false);

            vehicalNumber++;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();
            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }
        else if (vehicalNumber == 3)
        {

            Vehicels[vehicalNumber].SetActive(false);

            vehicalNumber++;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();
            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }
        else if (vehicalNumber == 4)
        {

            Vehicels[vehicalNumber].SetActive(false);

            vehicalNumber++;
            Vehicels[vehicalNumber].SetActive(true);

            LeanTween.scaleX(power, Vpower[vehicalNumber], .2f);
            LeanTween.scaleX(speed, Vspeed[vehicalNumber], .2f);
            LeanTween.scaleX(acceleration, Vacceleration[vehicalNumber], .2f);
            LeanTween.scaleX(handling, Vhandling[vehicalNumber], .2f);

            PriceText.text = VP[vehicalNumber].ToString();
            // Moving from 4 to 5 reaches the last vehicle, so the right arrow is hidden.
            RightBtn.SetActive(false);
            string vehical = "V" + vehicalNumber + "L";

            if (PlayerPrefs.GetInt(vehical) == 0)
            {
                Lock.SetActive(true);
                Unlocked.SetActive(true);
                PriceText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                Unlocked.SetActive(false);
                PriceText.transform.parent.gameObject.SetActive(false);
            }

        }
        else if (vehicalNumber == 5)
        {

        }
    }


    public void OnClickNext()
    {

    }

    /// <summary>
    /// Fades the overlay in over 0.1 s. After 0.2 s it calls ShowNext, which swaps to the Back
    /// panel instead of loading a scene.
    /// </summary>
    public void OnClickBack()
    {
        BlackScreen.SetActive(true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1f, 0.1f);
        Invoke("ShowNext", .2f);
    }
    /// <summary>
    /// Hides Next and current and shows Back. Unlike showNext it loads no scene, and it leaves the
    /// black overlay active and opaque.
    /// </summary>
    public void ShowNext()
    {
        Next.SetActive(false);
        current.SetActive(false);
        Back.SetActive(true);
    }
    void OnDisable()
    {

    }
}
