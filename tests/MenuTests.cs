/*
 * Drives the main menu through scripted commands and checks the prefs, UI state and log output
 * that result. Each test calls Start with a command script and optional seeded pref values, then
 * goes on with Then, or with Restart for a new start, and reads state back through the helpers
 * below and those inherited from Play. Commands are waits, clicks that name an object, a method
 * and an optional argument, key presses, collisions and a prefs dump. The tests cover coins,
 * sound, graphics, controller type, the showroom and car purchases, modes, levels, the store's
 * paid and unpaid answers, and when banner, interstitial and rewarded ads appear.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs and the rules they rest on.</summary>
public class MenuTests : Play
{
    static string Sprite(string name) => Get<Image>(name).sprite.name;
    static bool Interactable(string name) => Get<Button>(name).interactable;
    /// <summary>
    /// Throws a NullReferenceException if the parent is missing or has no direct child with that
    /// name, because Transform.Find gives null and .gameObject is then read on it.
    /// </summary>
    static GameObject Child(string parent, string name) => Find(parent).transform.Find(name).gameObject;
    /// <summary>
    /// Counts non-overlapping literal occurrences; Regex.Escape keeps characters such as '(', '.'
    /// or quotes in part from acting as pattern syntax.
    /// </summary>
    static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;
    /// <summary>
    /// Cars 1 and 2 are the ones the tests expect locked until bought; car 0 is never checked.
    /// </summary>
    static bool Unlocked(int car) => Object.FindObjectOfType<OBDAVIO_PlayerVehicles>().vehicles[car].unlocked;

    [Fact]
    public void MenuStart()
    {
        // The last command clicks IAP Manager's IsInitialized, and its printed answer must be the
        // end of the output, hence the EndsWith "True" below.
        string o = Start(@"wait 0.1
click IAP Manager IsInitialized", ("PlayerCoins", 750), ("PlayerVolume", 1), ("LockLevels", 3));
        Assert.Equal("750", Text("Coins Text"));
        // A stored PlayerVolume of 1 means muted: volume 0 and the Sound Off sprite, as
        // SoundKeptAndAppliedAtNextStart also shows.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound Off", Sprite("Sound Button"));
        foreach (string car in new[] { "Car A(Clone)", "Car B(Clone)", "Car C(Clone)" })
        {
            Assert.False(Active(car));
            Assert.False(Get<RCC_CarControllerV3>(car).canControl);
        }
        Assert.True(Interactable("Arena Button"));
        Assert.False(Active("Arena Lock"));
        // LockLevels 3 opens the Arena button and stores Endless = 1, while
        // EndlessButtonLockedUpToLockLevels2 expects 2 to leave it locked and the key unset.
        Assert.Equal(1, Pref("Endless"));
        // Ads must be initialised exactly once per start, and no banner may appear on the menu
        // itself.
        Assert.Equal(1, Count(o, "Ads initialised, game id '1000001'"));
        Assert.NotNull(Find("Ad Services(Clone)"));
        Assert.DoesNotContain("Banner shown", o);
        Assert.EndsWith("True", o.Trim());
    }

    [Fact]
    public void EndlessButtonLockedUpToLockLevels2()
    {
        Start("wait 0.1", ("LockLevels", 2));
        Assert.False(Interactable("Arena Button"));
        Assert.True(Active("Arena Lock"));
        Assert.False(PlayerPrefs.HasKey("Endless"));
    }

    [Fact]
    public void StoreInitialisedAtEachStart()
    {
        Assert.Contains("OnInitialized: PASS", Start("wait 0.1"));
        Assert.Contains("OnInitialized: PASS", Restart("wait 0.1"));
    }

    [Fact]
    public void AllCarsUnlockAppliedAgainAtNextStart()
    {
        Start("wait 0.1");
        // From here on the store answers purchases as paid; the Restart then checks that the
        // unlock is read back at start, so car 1 shows Select and not Buy.
        UnityEngine.Purchasing.UnityPurchasing.AnswerPaidForTests(true);
        Then("click Main Menu buyAllCars");
        Restart(@"click Main Menu ShowroomMenu
click Main Menu positiveCarIndex");
        Assert.True(Unlocked(1) && Unlocked(2));
        Assert.False(Active("Unlock All Cars Button"));
        Assert.True(Active("Select Button"));
        Assert.False(Active("Buy Button"));
    }

    [Fact]
    public void BannerHiddenBackFromRound()
    {
        string o = Start(@"click Main Menu ModeSelection 1
click Main Menu SelectScene Arena
click Main Menu StartScene
wait 3.1
click HUD MainMenu
wait 0.1");
        // Only output from the first "Banner shown" onward is counted, so hides logged before the
        // round do not count; exactly two must follow it. The wait of 3.1 lets the scene load,
        // which ModeSceneStart places between 2.9 and 3.1 seconds.
        string after = o.Substring(o.IndexOf("Banner shown"));
        Assert.Equal(2, Count(after, "Banner hidden"));
    }

    [Fact]
    public void Menus()
    {
        Start("click Main Menu EnableMenu Select Vehicle Menu");
        Assert.True(Active("Select Vehicle Menu"));
        Assert.False(Active("Entrance Menu"));
        Then("click Main Menu OptionsMenu");
        Assert.True(Active("Options Menu"));
        Then("click Main Menu GraphicsMenu");
        Assert.True(Active("Graphics Menu"));
        Assert.False(Active("Options Menu"));
        // A second GraphicsMenu click closes the menu it opened.
        Then("click Main Menu GraphicsMenu");
        Assert.False(Active("Graphics Menu"));
        Then("click Main Menu DisableBackground");
        Assert.False(Active("Background Menu"));
        Then("click Main Menu EnableBackground");
        Assert.True(Active("Background Menu"));
    }

    [Fact]
    public void SoundKeptAndAppliedAtNextStart()
    {
        Start("click Main Menu EnableSound");
        Assert.Equal(1, Pref("PlayerVolume"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound Off", Sprite("Sound Button"));
        Restart("wait 0.1");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound Off", Sprite("Sound Button"));
        Then("click Main Menu EnableSound");
        Assert.Equal(0, Pref("PlayerVolume"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("Sound On", Sprite("Sound Button"));
    }

    [Fact]
    public void GraphicsQualityAndLensFlares()
    {
        Start(@"click Main Menu GraphicsMenu
click Main Menu LowGraphics
wait 0.02");
        // Low stores quality level 0 and High stores 2, and only the chosen button shows its On
        // sprite.
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(new[] { "Low On", "Medium Off", "High Off" }, new[] { Sprite("Low Button"), Sprite("Medium Button"), Sprite("High Button") });
        Then("click Main Menu HighGraphics\nwait 0.02");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(new[] { "Low Off", "Medium Off", "High On" }, new[] { Sprite("Low Button"), Sprite("Medium Button"), Sprite("High Button") });
        Then("click Main Menu MedGraphics\nwait 0.02");
        Assert.Equal(new[] { "Low Off", "Medium On", "High Off" }, new[] { Sprite("Low Button"), Sprite("Medium Button"), Sprite("High Button") });
        Assert.Equal("Flares On", Sprite("Lens Flares Button"));
        // Lens flares start on, and each Check click flips them, storing 0 for off and 1 for on.
        Then("click Lens Flares Button Check\nwait 0.02");
        Assert.Equal(0, Pref("LensFlares"));
        Assert.Equal("Flares Off", Sprite("Lens Flares Button"));
        Then("click Lens Flares Button Check\nwait 0.02");
        Assert.Equal(1, Pref("LensFlares"));
        Assert.Equal("Flares On", Sprite("Lens Flares Button"));
    }

    [Fact]
    public void ControllerType()
    {
        Start("click Main Menu OptionsMenu\nwait 0.02");
        Assert.Equal(("Touch On", "Tilt Off"), (Sprite("Touch Button"), Sprite("Tilt Button")));
        Then("click Tilt Button Check\nwait 0.02");
        // ControllerType 1 means tilt and 0 means touch, and the two buttons' sprites always show
        // opposite states.
        Assert.Equal(1, Pref("ControllerType"));
        Assert.Equal(("Touch Off", "Tilt On"), (Sprite("Touch Button"), Sprite("Tilt Button")));
        Then("click Touch Button Check\nwait 0.02");
        Assert.Equal(0, Pref("ControllerType"));
        Assert.Equal(("Touch On", "Tilt Off"), (Sprite("Touch Button"), Sprite("Tilt Button")));
    }

    [Fact]
    public void Showroom()
    {
        // OwnedCarIndex2 = 1 marks car index 2 (Car C) as owned. One positiveCarIndex moves from
        // car 0 to car 1 (Car B), which is not owned, so Buy shows with its price of 999.5.
        Start(@"wait 0.1
click Main Menu ShowroomMenu
click Main Menu positiveCarIndex", ("OwnedCarIndex2", 1));
        Assert.True(Active("Car B(Clone)"));
        Assert.False(Active("Car A(Clone)"));
        Assert.True(Active("Buy Button"));
        Assert.Equal("999.5", Text("Price Text"));
        Assert.True(Active("Specs Car B"));
        Assert.False(Active("Specs Car A"));
        // A second step reaches Car C, which is owned, so Select shows and SelectCar stores 2;
        // after Restart the showroom opens on that stored car.
        Then(@"click Main Menu positiveCarIndex
click Main Menu SelectCar");
        Assert.True(Active("Select Button"));
        Assert.Equal(2, Pref("SelectedVehicleIndex"));
        Restart("wait 0.1\nclick Main Menu ShowroomMenu");
        Assert.True(Active("Car C(Clone)"));
    }

    [Fact]
    public void ShowroomAtOnceAfterStart()
    {
        // Opening the showroom before any wait must not throw and shows car 0.
        Assert.DoesNotContain("Exception", Start("click Main Menu ShowroomMenu"));
        Assert.True(Active("Car A(Clone)"));
    }

    [Fact]
    public void BuyVehicleWithCoins()
    {
        // negativeCarIndex from car 0 wraps to car 2. 6000 coins minus its price of 5000 leaves
        // the asserted 1000.
        Start(@"wait 0.1
click Main Menu ShowroomMenu
click Main Menu negativeCarIndex
click Main Menu BuyVehicle", ("PlayerCoins", 6000));
        Assert.Equal(1, Pref("OwnedCarIndex2"));
        Assert.Equal(1000, Pref("PlayerCoins"));
        Assert.Equal("1000", Text("Coins Text"));
        Assert.True(Active("Select Button"));
        Assert.False(Active("Buy Button"));
    }

    [Fact]
    public void ModeSceneStart()
    {
        // ModeSelection 1 is stored as CurrentMode, SelectMode 2 as ModeIndex, and the scene name
        // as the string SceneIndex. The load is expected between 2.9 and 3.1 seconds: still scene
        // 0 at 2.9 and scene 1 after 0.2 more.
        Start(@"click Main Menu ModeSelection 1
click Main Menu SelectMode 2
click Main Menu SelectScene Arena
click Main Menu StartScene
wait 2.9");
        Assert.Equal(1, Pref("CurrentMode"));
        Assert.Equal(2, Pref("ModeIndex"));
        Assert.Equal("Arena", PlayerPrefs.GetString("SceneIndex"));
        Assert.Equal(0, EngineHost.ActiveSceneIndex);
        Then("wait 0.2");
        Assert.Equal(1, EngineHost.ActiveSceneIndex);
        Assert.NotNull(Find("Arena Handler"));
    }

    [Fact]
    public void FreeCoins()
    {
        // btnShowFreeCoinsPanel toggles the panel open and closed.
        Start("click Main Menu btnShowFreeCoinsPanel", ("PlayerCoins", 100));
        Assert.True(Active("Free Coins Panel"));
        Then("click Main Menu btnShowFreeCoinsPanel");
        Assert.False(Active("Free Coins Panel"));
        // btnShowad closes the panel and plays a rewarded video worth 500 coins (100 to 600).
        // EarnVirtualItem true adds 1500 (600 to 2100), and false adds nothing.
        string o = Then(@"click Main Menu btnShowFreeCoinsPanel
click Main Menu btnShowad");
        Assert.False(Active("Free Coins Panel"));
        Assert.Contains("Ad shown: rewardedVideo", o);
        Assert.Equal(600, Pref("PlayerCoins"));
        Then("click Main Menu EarnVirtualItem true");
        Assert.Equal(2100, Pref("PlayerCoins"));
        Then("click Main Menu EarnVirtualItem false");
        Assert.Equal(2100, Pref("PlayerCoins"));
    }

    [Fact]
    public void StoreAnswersUnpaid()
    {
        // Without AnswerPaidForTests(true) every purchase fails, so neither car unlocks and no
        // UnlockAllCars key is written.
        string o = Start(@"wait 0.1
click Main Menu buyAllCars
click IAP Manager BuyAllLevels
click IAP Manager RestorePurchases
click IAP Manager GetProductPriceFromStore unlockcars");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'unlockcars'", o);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'unlocklevels'", o);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", o);
        Assert.Contains("\"no price (stand-in store has no price list)\"", o);
        Assert.False(Unlocked(1) || Unlocked(2));
        Assert.False(PlayerPrefs.HasKey("UnlockAllCars"));
    }

    [Fact]
    public void InterstitialOnSecondCall()
    {
        // The first LoadAdvertisement shows nothing and the second shows the ad panel. The
        // interstitial itself appears only after the 1.5-second wait, when the panel closes again.
        Start("click Main Menu LoadAdvertisement");
        Assert.False(Active("Ad Panel"));
        string o = Then("click Main Menu LoadAdvertisement");
        Assert.True(Active("Ad Panel"));
        Assert.DoesNotContain("Interstitial shown", o);
        o = Then("wait 1.5");
        Assert.Contains("Interstitial shown: interstitial-unit-placeholder", o);
        Assert.False(Active("Ad Panel"));
        // The scripted round from level 0 must also bring up an interstitial; back on the menu,
        // two more calls show one again, and no rewarded ad is shown.
        o = Then(@"click Main Menu ModeSelection 1
click Level Selection CurrentLevel 0
click Main Menu SelectScene Arena
click Main Menu StartScene
wait 3.1
click Arena Handler SkipIntro
key Z
collide Enemy L0-0 Missile(Clone)
wait 0.1");
        Assert.Contains("Interstitial shown", o);
        o = Then("click HUD MainMenu\nwait 0.1\nclick Main Menu LoadAdvertisement\nclick Main Menu LoadAdvertisement\nwait 1.6");
        Assert.Contains("Interstitial shown", o);
        Assert.DoesNotContain("Ad shown", o);
    }

    [Fact]
    public void LinksAndExit()
    {
        // Three links each log an OpenURL line. The closing prefs dump must list no PlayerCoins,
        // so none of these clicks stores coins.
        string o = Start(@"click Main Menu RateUS_Link
click Main Menu MoreGames_Link
click Main Menu PrivactPolicy
click Main Menu Exit
prefs");
        Assert.Equal(3, Count(o, "OpenURL: https://"));
        Assert.Contains("OpenURL: https://privacy-policy.example/arenagame", o);
        Assert.Contains("Application quit", o);
        Assert.DoesNotContain("PlayerCoins =", o);
    }

    [Fact]
    public void UnlockedTheLevel()
    {
        Start(@"click Main Menu OptionsMenu
click Main Menu UnlockedTheLevel", ("CurrentLevel", 4));
        Assert.Equal(5, Pref("CurrentLevel"));
        Assert.False(Active("Options Menu"));
    }

    [Fact]
    public void ModeOwnership()
    {
        // Modes 0 and 1 are owned from the start: no price label and an enabled collider. Modes 2
        // and 3 show a price and cannot be hit.
        Start("wait 0.1");
        Assert.Equal((1, 1), (Pref("OwnedModeIndex0"), Pref("OwnedModeIndex1")));
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i >= 2, Child("Mode " + i, "Price Label").activeSelf);
            Assert.Equal(i < 2, Get<BoxCollider>("Mode " + i).enabled);
        }
        // Buying mode 2 changes only that mode; mode 3 keeps its price label.
        Then("click Level Handler Purchase 2");
        Assert.Equal(1, Pref("OwnedModeIndex2"));
        Assert.False(Child("Mode 2", "Price Label").activeSelf);
        Assert.True(Get<BoxCollider>("Mode 2").enabled);
        Assert.True(Child("Mode 3", "Price Label").activeSelf);
    }

    [Fact]
    public void LevelSelection()
    {
        Start(@"click Level Selection CurrentLevel 3
click Level Selection ShowUnlockLevelsScreen", ("LockLevels", 5));
        Assert.Equal(3, Pref("CurrentLevel"));
        Assert.True(Active("Level 6 Next"));
        Assert.True(Active("Unlock Level Screen"));
        Then("click Level Selection Back_UnlockScreen");
        Assert.False(Active("Unlock Level Screen"));
        // unlockThisLevel plays a rewarded ad and raises LockLevels from 5 to 6, so Level 6 opens
        // and the Next marker moves to Level 7.
        string o = Then(@"click Level Selection ShowUnlockLevelsScreen
click Level Selection unlockThisLevel");
        Assert.Contains("Ad shown: rewardedVideo", o);
        Assert.Equal(6, Pref("LockLevels"));
        Assert.True(Interactable("Level 6"));
        Assert.False(Active("Level 6 Next"));
        Assert.True(Active("Level 7 Next"));
        Assert.False(Active("Unlock Level Screen"));
        // BckBtn shows the loading screen, which is still up at 2.9 seconds; by 3.1 it is gone and
        // scene 0 is active.
        Then("click Level Selection BckBtn\nwait 2.9");
        Assert.True(Active("Loading Screen"));
        Then("wait 0.2");
        Assert.False(Active("Loading Screen"));
        Assert.Equal(0, EngineHost.ActiveSceneIndex);
    }

    [Fact]
    public void TooFewCoins_ErrorWithAmountMissing_FractionalPriceTruncated()
    {
        // Car 2 costs 5000, so 1000 coins give an error naming the 4000 still missing, and nothing
        // is bought or charged.
        Start(@"wait 0.1
click Main Menu ShowroomMenu
click Main Menu negativeCarIndex
click Main Menu BuyVehicle", ("PlayerCoins", 1000));
        Assert.True(Active("Not Enough Coins"));
        Assert.True(Active("Error Panel"));
        Assert.StartsWith("You have to earn 4000 coins too.", Text("Error Text"));
        Assert.False(PlayerPrefs.HasKey("OwnedCarIndex2"));
        Assert.Equal(1000, Pref("PlayerCoins"));
        // Stepping back once more reaches car 1, priced 999.5. Buying it from 1000 leaves 1, so
        // only 999 is charged and the fraction is dropped.
        Then("click Main Menu negativeCarIndex\nclick Main Menu BuyVehicle");
        Assert.Equal(1, Pref("OwnedCarIndex1"));
        Assert.Equal(1, Pref("PlayerCoins"));
        // This second Start must begin from fresh prefs, since OwnedCarIndex1 from the purchase
        // above has to be absent. With 999 coins the same car is refused, and the error names the
        // missing 0.5 (999.5 - 999).
        Start(@"wait 0.1
click Main Menu ShowroomMenu
click Main Menu positiveCarIndex
click Main Menu BuyVehicle", ("PlayerCoins", 999));
        Assert.StartsWith("You have to earn 0.5 coins too.", Text("Error Text"));
        Assert.False(PlayerPrefs.HasKey("OwnedCarIndex1"));
    }

    [Fact]
    public void VehicleIndexWrapsBothWays()
    {
        // With three cars, negative from 0 wraps to 2 and positive from 2 wraps back to 0, each
        // stored by SelectCar.
        Start(@"wait 0.1
click Main Menu ShowroomMenu
click Main Menu negativeCarIndex
click Main Menu SelectCar");
        Assert.True(Active("Car C(Clone)"));
        Assert.Equal(2, Pref("SelectedVehicleIndex"));
        Then("click Main Menu positiveCarIndex\nclick Main Menu SelectCar");
        Assert.True(Active("Car A(Clone)"));
        Assert.False(Active("Car C(Clone)"));
        Assert.Equal(0, Pref("SelectedVehicleIndex"));
    }

    [Fact]
    public void LockedOwnedAndModeRestrictedVehicles()
    {
        static (bool select, bool buy, bool cant) Buttons() => (Active("Select Button"), Active("Buy Button"), Active("Cant Select"));
        // In mode 2, car 0 can be selected, car 1 is unowned and shows Buy, and car 2 is owned
        // (seeded) yet shows Cant Select. After switching to mode 1, stepping to car 0 and back to
        // car 2 makes it selectable.
        Start(@"click Main Menu SelectMode 2
click Main Menu ShowroomMenu", ("OwnedCarIndex2", 1));
        Assert.Equal((true, false, false), Buttons());
        Then("click Main Menu positiveCarIndex");
        Assert.Equal((false, true, false), Buttons());
        Then("click Main Menu positiveCarIndex");
        Assert.Equal((false, false, true), Buttons());
        Then("click Main Menu SelectMode 1\nclick Main Menu positiveCarIndex\nclick Main Menu negativeCarIndex");
        Assert.Equal((true, false, false), Buttons());
    }

    [Theory]
    [InlineData(7)]
    [InlineData(14)]
    public void LevelButtonsUnlockedUpToLockLevels(int lockLevels)
    {
        // For lockLevels L, levels 0..L are open, the rest are locked, and only L + 1 is marked
        // Next. With L = 7, levels 0 to 7 are open, 8 to 14 are locked and Level 8 is Next. With L
        // = 14, no Next marker exists among the 15 levels, and no exception may be logged.
        string o = Start("wait 0.1", ("LockLevels", lockLevels));
        for (int i = 0; i < 15; i++)
        {
            Assert.Equal(i <= lockLevels, Interactable("Level " + i));
            Assert.Equal(i > lockLevels, Active("Level " + i + " Lock"));
            Assert.Equal(i == lockLevels + 1, Active("Level " + i + " Next"));
        }
        Assert.DoesNotContain("Exception", o);
    }

    [Fact]
    public void AllCarsPurchase_UnpaidThenPaid()
    {
        // The first buyAllCars is answered unpaid and changes nothing; the shown car 1 keeps its
        // Buy button.
        string o = Start(@"wait 0.1
click Main Menu ShowroomMenu
click Main Menu positiveCarIndex
click Main Menu buyAllCars");
        Assert.True(Active("Buy Button"));
        Assert.True(Active("Unlock All Cars Button"));
        Assert.DoesNotContain("is unlocked", o);
        UnityEngine.Purchasing.UnityPurchasing.AnswerPaidForTests(true);
        // Once paid, the cars unlock with a log line, UnlockAllCars = 1 is stored, and the shown
        // car switches from Buy to Select.
        o = Then("click Main Menu buyAllCars");
        Assert.Contains("Car number 2 is unlocked", o);
        Assert.True(Unlocked(1) && Unlocked(2));
        Assert.Equal(1, Pref("UnlockAllCars"));
        Assert.False(Active("Buy Button"));
        Assert.True(Active("Select Button"));
        Assert.False(Active("Unlock All Cars Button"));
    }

    [Fact]
    public void InterstitialCounterAlternates()
    {
        // ADS_Counter alternates, so an interstitial shows on every second call. Three calls give
        // one interstitial and leave the counter at 1; the fourth call shows another and sets it
        // back to 0.
        string o = Start(@"click Main Menu LoadAdvertisement
click Main Menu LoadAdvertisement
wait 1.6
click Main Menu LoadAdvertisement
wait 1.6");
        Assert.Equal(1, Count(o, "Interstitial shown"));
        Assert.Equal(1, AdsManagerAM.instance.ADS_Counter);
        o = Then("click Main Menu LoadAdvertisement\nwait 1.6");
        Assert.Equal(1, Count(o, "Interstitial shown"));
        Assert.Equal(0, AdsManagerAM.instance.ADS_Counter);
    }

    [Fact]
    public void AdNotReady_ShowsNotEnoughCashPanel()
    {
        Start("wait 0.1", ("PlayerCoins", 100), ("LockLevels", 5));
        UnityEngine.Advertisements.Advertisement.Initialize("", false);
        // With no rewarded ad available, both rewarded paths show the Dont Have Enough Cash panel
        // and leave PlayerCoins and LockLevels unchanged.
        string o = Then("click Main Menu btnShowad");
        Assert.True(Active("Dont Have Enough Cash"));
        Assert.Equal(100, Pref("PlayerCoins"));
        o += Then("click Level Selection ShowUnlockLevelsScreen_Back\nclick Level Selection unlockThisLevel");
        Assert.True(Active("Dont Have Enough Cash"));
        Assert.Equal(5, Pref("LockLevels"));
        Assert.DoesNotContain("Ad shown", o);
    }
}
