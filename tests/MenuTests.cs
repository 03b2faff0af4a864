// The menu: mainmenu, VehicalSelection, LevelSelection, JSONDemo, SoundManager.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises the menu scene's mainmenu, VehicalSelection, LevelSelection, JSONDemo and
/// SoundManager, reloading "mainmenu" and stepping frames until fades, scalings and shakes have
/// finished. Progress kept in PlayerPrefs survives reloads within a test. Because of that, earning
/// coins through a police mission with EarnCoins before the shop reopens changes what can be
/// bought. The shop and the level selection are reached the way a player reaches them, through
/// their buttons and the time their transitions take.
/// </summary>
public class MenuTests : GameTest
{
    static mainmenu Menu()
    {
        // Load steps one frame, so the scene's start code has run before the checks.
        Load("mainmenu");
        return Find<mainmenu>();
    }

    static VehicalSelection Shop()
    {
        Menu().OnClickPlay();
        // The fade test shows the panels swapping between 0.15 s and 0.25 s after Play, so 0.3 s
        // is enough to reach the vehicle screen.
        Run(0.3f);
        return Find<VehicalSelection>();
    }

    [Fact]
    public void StartSeedsDefaultsOnceKeepsProgressAndAppliesSound()
    {
        Menu();
        // A first start seeds V0L and V1M as 1 and every other key listed below as 0. With Sound
        // at 0 the volume stays at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("V0L"));
        Assert.Equal(1, PlayerPrefs.GetInt("V1M"));
        foreach (var key in new[] { "PlayerCoin", "V2M", "V6M", "lock", "V1L", "V5L", "SM", "SV", "Control", "Sound" })
            Assert.True(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0, key);
        Assert.Equal(1f, AudioListener.volume);

        EarnCoins();
        PlayerPrefs.SetInt("Sound", 1); // as the settings panel would
        Menu();
        // A reload keeps the 3500 coins earned rather than seeding them again, and it applies
        // Sound 1 as a volume of 0.
        Assert.Equal(3500, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void ConsentPopupAsksOnceAndInitializesAdsFromTheChoice()
    {
        var menu = Menu();
        Assert.True(menu.privacyPopup.activeSelf);
        Assert.Empty(ConsoliAds.Instance.Initialized);
        // Either choice hides the popup. The second choice overwrites the saved consent, so
        // UserConsent ends at 0.
        menu.SetUserContent(1);
        Assert.False(menu.privacyPopup.activeSelf);
        menu.SetUserContent(0);
        Assert.Equal(0, PlayerPrefs.GetInt("UserConsent"));

        Assert.False(Menu().privacyPopup.activeSelf);
        // Once consent is saved, the popup stays hidden on later loads. Across the two choices and
        // the reload, three initializations are recorded with these flags, in this order.
        Assert.Equal(new[] { false, true, true }, ConsoliAds.Instance.Initialized);
    }

    [Fact]
    public void MenuFadesInShakesAndPlayOpensTheVehicleScreen()
    {
        var menu = Menu();
        var start = menu.play.transform.position;
        // After 0.1 s the play button has moved from its start, so the shake is running.
        Run(0.1f);
        Assert.NotEqual(start, menu.play.transform.position);
        // By 0.35 s the fade-in has brought the black screen's alpha to 0 and turned the screen
        // off. By 1.85 s the shake has ended and the button is back where it started.
        Run(0.25f);
        Assert.Equal(0f, menu.BlackScreen.GetComponent<Image>().color.a, 3);
        Assert.False(menu.BlackScreen.activeSelf);
        Run(1.5f);
        Assert.Equal(start, menu.play.transform.position);

        menu.OnClickPlay();
        Assert.True(menu.BlackScreen.activeSelf);
        // Play fades the black screen back up to alpha 1 within 0.15 s while the main menu is
        // still shown. Between 0.15 s and 0.25 s the vehicle screen replaces it.
        Run(0.15f);
        Assert.True(menu.MainMenu.activeSelf);
        Assert.Equal(1f, menu.BlackScreen.GetComponent<Image>().color.a, 3);
        Run(0.1f);
        Assert.False(menu.MainMenu.activeSelf);
        Assert.True(menu.VehicalSelection.activeSelf);
        menu.OnClickSetting();
        Assert.True(menu.Setting.activeSelf);
    }

    [Fact]
    public void ExitDialogScalesInNoScalesItOutYesQuits()
    {
        var menu = Menu();
        menu.OnCLickExit();
        // Opening the dialog records interstitial 2 and scales the dialog up to 1 within 0.3 s. No
        // scales it back to 0 without quitting, and Yes requests the quit at once.
        Run(0.3f);
        Assert.Equal(new[] { 2 }, Ads);
        Assert.Equal(1f, menu.Exit.transform.localScale.x, 3);
        menu.OnClickNo();
        Run(0.3f);
        Assert.Equal(0f, menu.Exit.transform.localScale.x, 3);
        Assert.False(Application.QuitRequested);
        menu.OnClickYes();
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void RateUsAndMoreGamesOpenTheirLinks()
    {
        var menu = Menu();
        menu.OnCLickRateUs();
        menu.OnClickMoreGames();
        // The two buttons open one link each, in the order they were clicked.
        Assert.Equal(new[] { "market://details?id=com.evteno.policecargangsterchase", "https://play.google.com/store/apps/developer?id=Sydevio+Studio" }, Application.OpenedURLs);
    }

    static void AssertShown(VehicalSelection shop, int i)
    {
        // Exactly one of the six vehicle models is active. The four stat bars are scaled to that
        // vehicle's entries in the Vpower, Vspeed, Vacceleration and Vhandling arrays.
        Assert.Equal(new[] { i }, Enumerable.Range(0, 6).Where(k => shop.Vehicels[k].activeSelf));
        Assert.Equal(shop.Vpower[i], shop.power.transform.localScale.x, 3);
        Assert.Equal(shop.Vspeed[i], shop.speed.transform.localScale.x, 3);
        Assert.Equal(shop.Vacceleration[i], shop.acceleration.transform.localScale.x, 3);
        Assert.Equal(shop.Vhandling[i], shop.handling.transform.localScale.x, 3);
        Assert.Equal(shop.VP[i].ToString(), shop.PriceText.text);
        // The rule i != 0 holds only with fresh progress, where V0L is the only vehicle seeded as
        // unlocked.
        Assert.Equal(i != 0, shop.Lock.activeSelf);
        Assert.Equal(i != 0, shop.PriceText.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void BrowsingShowsEachVehicleItsStatsPriceAndLockToBothEnds()
    {
        var shop = Shop();
        for (int i = 1; i < 6; i++)
        {
            shop.OnClickRight();
            Run(0.25f);
            AssertShown(shop, i);
        }
        // At index 5 the Right button hides itself. A further OnClickRight leaves vehicle 5 shown,
        // which is checked without waiting.
        Assert.False(shop.RightBtn.activeSelf);
        shop.OnClickRight();
        AssertShown(shop, 5);
        for (int i = 4; i >= 0; i--)
        {
            shop.OnClickLeft();
            Run(0.25f);
            AssertShown(shop, i);
        }
        Assert.False(shop.LeftBtn.activeSelf);
        Assert.True(shop.RightBtn.activeSelf);
    }

    [Fact]
    public void BuyingNeedsTheCoinsAndTheVehicleStaysBought()
    {
        var shop = Shop();
        shop.OnClickRight();
        // With no coins, buying vehicle 1 opens the INSUFFIECIENT panel and V1L stays 0.
        shop.OnClickUnLock();
        Assert.True(shop.INSUFFIECIENT.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("V1L"));
        shop.OnClickInClose();
        Assert.False(shop.INSUFFIECIENT.activeSelf);

        EarnCoins();
        shop = Shop();
        Assert.Equal("3500", shop.PLayerCoins.text);
        shop.OnClickRight();
        shop.OnClickUnLock();
        Assert.False(shop.INSUFFIECIENT.activeSelf);
        Assert.False(shop.Lock.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("V1L"));
        // Buying with 3500 coins leaves 500, so vehicle 1 costs 3500 - 500 = 3000.
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal("500", shop.PLayerCoins.text);
    }

    [Fact]
    public void BackShowsTheMenuAndPlayLoadsGamePlayWithTheShownVehicle()
    {
        // The coins are earned first so that buying vehicle 1 for 3000 later in this test
        // succeeds.
        EarnCoins();
        var shop = Shop();
        shop.OnClickBack();
        Run(0.3f);
        Assert.True(shop.Back.activeSelf);
        Assert.False(shop.gameObject.activeSelf);

        shop = Shop();
        shop.OnClickRight();
        shop.OnClickUnLock();
        shop.OnClickPlay();
        // Play saves the shown vehicle's index in SV. The police scene then spawns the car with
        // the matching number, here PoliceCar1.
        Assert.Equal(1, PlayerPrefs.GetInt("SV"));
        Assert.Equal(2, Ads.Last());
        Run(0.3f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("PoliceCar1(Clone)", Find<RCC_Camera>().playerCar.name);
    }

    [Fact]
    public void LevelsFollowTheLockAndEachLoadsItsScene()
    {
        PlayerPrefs.SetInt("lock", 3);
        var levels = Levels();
        for (int i = 0; i < 9; i++)
        {
            // With lock at 3, the first three levels are unlocked: their lock icons are hidden and
            // their buttons enabled. Levels 3 to 8 stay locked.
            Assert.Equal(i >= 3, levels.Locks[i].activeSelf);
            Assert.Equal(i < 3, levels.Locks[i].transform.parent.GetComponent<Button>().enabled);
        }
        levels.OnClickLevel("5");
        // Clicking a level shows Next at once, and the scene loads on the following step.
        Assert.True(levels.Next.activeSelf);
        Engine.Step();
        // The level number minus one is saved in SM: level 5 gives 4 and level 3 gives 2. Level 5
        // loads scene 3 and level 3 loads scene 2.
        Assert.Equal(4, PlayerPrefs.GetInt("SM"));
        Assert.Equal(3, Application.loadedLevel);
        Levels().OnClickLevel("3");
        Engine.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("SM"));
        Assert.Equal(2, Application.loadedLevel);

        Levels().OnClickPlay();
        Engine.Step();
        Assert.Equal(1, Application.loadedLevel);
        levels = Levels();
        levels.OnClickBack();
        Run(0.3f);
        Assert.True(levels.Back.activeSelf);
        Assert.False(levels.gameObject.activeSelf);
    }

    [Fact]
    public void MoreGamesTileShowsItsGameOpensItsLinkAndHidesWithoutIcon()
    {
        Menu();
        // After 0.1 s the first tile shows its 128-pixel-wide icon. Clicking it opens the link
        // from its data.
        Run(0.1f);
        var tiles = Engine.Find<JSONDemo>();
        var image = tiles[0].GetComponent<Image>();
        Assert.True(image.enabled);
        Assert.Equal(128, image.sprite.texture.width);
        Assert.Equal("Bus Simulator City Drive", tiles[0].data.name);
        tiles[0].ButtonClick();
        Assert.Equal(new[] { "https://play.example/store/apps/details?id=com.studio.bussimulator" }, Application.OpenedURLs);
        Assert.Equal("Cargo Truck Transport", tiles[2].data.name);
        // The third tile has its data but no icon, so its Image is disabled and keeps no sprite.
        Assert.False(tiles[2].GetComponent<Image>().enabled);
        Assert.Null(tiles[2].GetComponent<Image>().sprite);
    }

    [Fact]
    public void OneSoundManagerLastsAcrossSceneLoads()
    {
        Menu();
        var first = Find<SoundManager>();
        Load("GamePlay");
        Menu();
        // Loading GamePlay and then the menu again still leaves one SoundManager, the first one,
        // and the static instance points to it.
        Assert.Same(first, Engine.Find<SoundManager>().Single());
        Assert.Same(first, SoundManager.instance);
    }
}
