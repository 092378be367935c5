/*
 * Runs the main menu: coin display, menu panels, sound and graphics options, mode and scene
 * choice, and a vehicle showroom. Start makes a hidden copy of every vehicle prefab at
 * spawnTransform. The showroom shows one copy at a time by vehicleIndex and decides from
 * PlayerPrefs and the vehicle entry whether it can be selected or must be bought. Coins, owned
 * cars, the selected vehicle, scene name, mode and unlock flags are all kept in PlayerPrefs, and
 * the gameplay HUD reads CurrentMode and PlayerVolume from there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class OBDAVIO_MenuHandlerMainMenu : MonoBehaviour
{
    #region Variables

    //Singleton
    private static OBDAVIO_MenuHandlerMainMenu _Instance;
    /// <summary>
    /// Finds the first instance in the scene on first access and caches it.
    /// </summary>
    public static OBDAVIO_MenuHandlerMainMenu Instance { get { if (_Instance == null) { _Instance = FindObjectOfType<OBDAVIO_MenuHandlerMainMenu>(); } return _Instance; } }

    public enum GameType { freeRoamMode = 0, highwayMode = 1,arenaMode = 2 };
    /// <summary>
    /// Stays freeRoamMode until SelectMode runs; only SpawnCar reads it, for the arena and highway
    /// restrictions.
    /// </summary>
    GameType _gameType;

    //UI Texts
    [Header("UI Texts")]
    public Text coinsText;
    public Text priceText;

    //UI Menus
    [Header("UI Menus")]
    public GameObject LevelSelectionMenu;
    public GameObject backgroundMenu;
    public GameObject entranceMenu;
    public GameObject optionsMenu;
    public GameObject graphicsMenu;
    public GameObject gameTypeMenu;
    public GameObject selectVehicleMenu;
    public GameObject freeRideStagesMenu;
    public GameObject parkingStagesMenu;
    public GameObject getCoinsMenu;
    public GameObject loadingMenu;
    //UI Buttons
    [Header("UI Buttons")]
    public GameObject selectButton;
    public GameObject cantSelectThisVehicle;
    public GameObject buyThisVehicle;
    public GameObject notEnoughCoins;

    //UI Bools
    [Header("UI Bools")]
    public bool optionsMenuOn;
    public bool graphicsMenuOn;
    public bool showroomMenuOn;
    public bool soundsOn;

    //UI Sprites
    [Header("UI Sprites")]
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    //Vehicle Spawning
    public Transform spawnTransform;
    internal int vehicleIndex;

    /// <summary>
    /// Read from PlayerPrefs on every access, so any write to "PlayerCoins" shows at once; a
    /// missing key reads 0.
    /// </summary>
    public int playerCoins {
        get {
            return PlayerPrefs.GetInt("PlayerCoins");
        }
    }

    /// <summary>
    /// Index i holds the copy of vehicles[i]; SpawnCar and the arrow buttons rely on this match.
    /// </summary>
    public List<GameObject> spawnedPlayerVehicles = new List<GameObject>();
    public GameObject FreCoinsPanel;

    [Header("AM Additions")]
    public GameObject[] CarSpecs;

    public GameObject AdPanel;
    public UnityEngine.UI.Button ArenaBtnEL;
    public GameObject Btn_UnlockAllCar;
    #endregion
    #region Unity Functions
    void Start()
    {
        // Time.timeScale is static and survives scene loads, and the gameplay pause menu sets it
        // to 0, so it is reapplied here.
        Time.timeScale = OBDAVIO_Properties.Instance.timeScale;
        vehicleIndex = PlayerPrefs.GetInt("SelectedVehicleIndex");

        // With the testing flag on, coins are overwritten with 100000 on every start.
        if (OBDAVIO_Properties.Instance._1MMoneyForTesting)
        {
            PlayerPrefs.SetInt("PlayerCoins", 100000);
        }
        if (!PlayerPrefs.HasKey("PlayerCoins"))
        {
            PlayerPrefs.SetInt("PlayerCoins", 0);
        }


        // A missing key is stored as 0 (sound on) without changing the listener volume or sprite.
        // Otherwise 0 means on and any other value mutes.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            soundsOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerVolume") == 0)
            {
                AudioListener.volume = 1;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }
            else
            {
                AudioListener.volume = 0;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
        }

        for (int i = 0; i < OBDAVIO_PlayerVehicles.Instance.vehicles.Length; i++)
        {

            // DisableController is sent without requiring a receiver, so prefabs lacking it raise
            // no error; each copy is then deactivated.
            GameObject spawnedVehicle = Instantiate(OBDAVIO_PlayerVehicles.Instance.vehicles[i].vehicle.gameObject, spawnTransform.position, spawnTransform.rotation);
            spawnedVehicle.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
            spawnedVehicle.SetActive(false);
            spawnedPlayerVehicles.Add(spawnedVehicle);
        }
        // Once LockLevels passes 2, Endless is stored as 1 and stays set.
        if (PlayerPrefs.GetInt("LockLevels") > 2)
            PlayerPrefs.SetInt("Endless", 1);

        if (PlayerPrefs.GetInt("Endless") == 1)
        {
            ArenaBtnEL.interactable = true;
            // Makes the arena button clickable and hides its child at index 2.
            ArenaBtnEL.gameObject.transform.GetChild(2).gameObject.SetActive(false);
            ArenaBtnEL.interactable = true;
            print("Endless mode unlock");

        }
        // The stored purchase is reapplied to every vehicle entry's unlocked flag on each start.
        if(PlayerPrefs.GetInt("UnlockAllCars") == 1)
        {
            Btn_UnlockAllCar.SetActive(false);
            for(int i=0; i < OBDAVIO_PlayerVehicles.Instance.vehicles.Length; i++)
            {
                OBDAVIO_PlayerVehicles.Instance.vehicles[i].unlocked = true;
            }
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AdsManagerAM.instance.HideBanner();
    }

    void Update()
    {
        // Polls every frame, so coin changes written elsewhere reach the label.
        DisplayingUI();
    }
    #endregion
    #region Custom Functions
    public void btnShowFreeCoinsPanel()
    {
        // Toggles the panel from its current active state.
        if (FreCoinsPanel.active)
        {
            FreCoinsPanel.SetActive(false);
        }
        else
        {
            FreCoinsPanel.SetActive(true);
        }
       
    }
    public void btnShowad()
	{
        FreCoinsPanel.SetActive(false);
        // Closes the panel before asking the ad manager for a coin video.
        AdvertismentManager.instance.ShowVideoAddCoins();
    }
    #region UI Functions

    public void EnableMenu(GameObject activeMenu)
    {
        // All ten panels are hidden before activeMenu is shown, so the target can be any of them;
        // backgroundMenu is left alone. The Endless state of the arena button is reapplied on each
        // switch.
        LevelSelectionMenu.SetActive(false);
        entranceMenu.SetActive(false);
        optionsMenu.SetActive(false);
        graphicsMenu.SetActive(false);
        gameTypeMenu.SetActive(false);
        selectVehicleMenu.SetActive(false);
        freeRideStagesMenu.SetActive(false);
        parkingStagesMenu.SetActive(false);
        getCoinsMenu.SetActive(false);
        loadingMenu.SetActive(false);

        activeMenu.SetActive(true);

        if (PlayerPrefs.GetInt("Endless") == 1)
        {
            ArenaBtnEL.interactable = true;
            ArenaBtnEL.gameObject.transform.GetChild(2).gameObject.SetActive(false);
            ArenaBtnEL.interactable = true;
            print("Endless mode unlock");

        }
    }

    public void OptionsMenu()
    {
        // The options and graphics panels exclude each other: opening one closes the other and
        // clears its flag.
        if (!optionsMenuOn)
        {
            optionsMenu.SetActive(true);
            optionsMenuOn = true;
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
        else {
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        }
    }

    public void GraphicsMenu()
    {
        if (!graphicsMenuOn)
        {
            graphicsMenu.SetActive(true);
            graphicsMenuOn = true;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        } else
        {
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
    }

    public void EnableSound()
    {
        // The same PlayerVolume toggle as the gameplay menu: 0 means sound on, 1 means muted.
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        } else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
    }

    public void EnableBackground()
    {
        backgroundMenu.SetActive(true);
    }

    public void DisableBackground()
    {
        backgroundMenu.SetActive(false);
    }

    public void ShowroomMenu()
    {
        // Only opening spawns a car; closing clears the flag and leaves the shown copy active.
        if (!showroomMenuOn)
        {
            showroomMenuOn = true;
            SpawnCar();
        } else
        {
            showroomMenuOn = false;
        }
    }

    public void SelectCar()
    {
        // Stores the browsed index, which Start reads back as the first vehicleIndex.
        PlayerPrefs.SetInt("SelectedVehicleIndex", vehicleIndex);
    }

    public void SelectScene(string sceneName)
    {
        // Stores a scene name under the key "SceneIndex"; LoadNextScene loads it by name.
        PlayerPrefs.SetString("SceneIndex", sceneName);
    }
    public void SelectMode(int selectedModeIndex)
    {
        // Stores the raw index; values outside 0..2 leave _gameType unchanged.
        PlayerPrefs.SetInt("ModeIndex", selectedModeIndex);
        switch (selectedModeIndex)
        {
            case 0:
                _gameType = GameType.freeRoamMode;
                break;
            case 1:
                _gameType = GameType.highwayMode;
                break;
            case 2:
                _gameType = GameType.arenaMode;
                break;
            default:
                break;
        }
    }



    public void StartScene()
    {
        // Invoke uses scaled time, so the 3 s delay depends on the time scale set in Start.
        Invoke("LoadNextScene", 3);
    }
    public void LoadNextScene()
	{
        string selectedScene = PlayerPrefs.GetString("SceneIndex");

        Application.LoadLevel(selectedScene);
    }
    public void DisplayingUI()
    {
        // Compares first, so the Text is reassigned only when the count changes.
        if (coinsText.text != playerCoins.ToString())
        {
            coinsText.text = playerCoins.ToString();
        }
    }

    public void LowGraphics()
    {
        // Levels 0, 1 and 2 are indexes into the project's quality settings list.
        QualitySettings.SetQualityLevel(0);
    }

    public void MedGraphics()
    {
        QualitySettings.SetQualityLevel(1);
    }

    public void HighGraphics()
    {
        QualitySettings.SetQualityLevel(2);
    }

    public void EarnVirtualItem(bool successful)
    {
        if (successful)
        {
            // A successful result adds 1500 coins; a failed one changes nothing.
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
        } else
        {
        }
    }

    #endregion

    #region Vehicle Showroom

    public void HideCarSpecs()
    {
        for (int i = 0; i < CarSpecs.Length; i++)
        {
            CarSpecs[i].gameObject.SetActive(false);
        }
    }
    public void SpawnCar() {
        // Hides all copies and shows the current one. Buttons are reset to the selectable state
        // before the ownership checks.
        for (int i = 0; i < spawnedPlayerVehicles.Count; i++) {
            spawnedPlayerVehicles[i].SetActive(false);
        }

        spawnedPlayerVehicles[vehicleIndex].SetActive(true);

        buyThisVehicle.SetActive(false);
        selectButton.SetActive(true);
        cantSelectThisVehicle.SetActive(false);

        // A car counts as owned when an OwnedCarIndex<n> key exists with any value, or when its
        // entry is unlocked. An owned car that is not allowed in arena or highway mode shows the
        // can't-select message instead of the select button.
        if (PlayerPrefs.HasKey("OwnedCarIndex" + vehicleIndex.ToString()) || OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].unlocked) {
            if(_gameType == GameType.arenaMode && !OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForArena)
            {
                cantSelectThisVehicle.SetActive(true);
                selectButton.SetActive(false);
            }
            if (_gameType == GameType.highwayMode && !OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForHighway)
            {
                cantSelectThisVehicle.SetActive(true);
                selectButton.SetActive(false);
            }
            buyThisVehicle.SetActive(false);
            // Show Class | Energy | Speed
            HideCarSpecs();
            // CarSpecs is indexed like the vehicles, so it needs an entry for each vehicle.
            CarSpecs[vehicleIndex].gameObject.SetActive(true);
        }
        else {
            // Not owned: only the buy button and the price are shown.
            buyThisVehicle.SetActive(true);
            selectButton.SetActive(false);
            cantSelectThisVehicle.SetActive(false);
            priceText.text = OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].price.ToString();
            //  Show Class | Energy | Speed

            HideCarSpecs();
            CarSpecs[vehicleIndex].gameObject.SetActive(true);
        }
           
    }

    public void positiveCarIndex() {
        // Wraps around: with 5 vehicles, index 4 goes to 0, and negativeCarIndex takes 0 to 4.
        if (vehicleIndex < spawnedPlayerVehicles.Count - 1)
        {
            vehicleIndex += 1;
        }
        else {
            vehicleIndex = 0;
        }
        SpawnCar();
    }

    public void negativeCarIndex() {
        if (vehicleIndex > 0)
        {
            vehicleIndex -= 1;
        }
        else {
            vehicleIndex = spawnedPlayerVehicles.Count - 1;
        }

        SpawnCar();
    }

    public void BuyVehicle() {
        // With 3000 coins and a price of 2500, ownership is stored and 500 coins remain; with 1000
        // coins, the error asks for 1500 more. The price is cast to int when subtracted.
        if(playerCoins >= OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].price){
            PlayerPrefs.SetInt("OwnedCarIndex" + vehicleIndex.ToString(), 1);
            PlayerPrefs.SetInt("PlayerCoins", playerCoins - (int)OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].price);
            // The refresh shows the select button now that the ownership key exists.
            SpawnCar();
        }
        else {
            notEnoughCoins.SetActive(true);
            OBDAVIO_Error.Instance.ShowError("You have to earn " + (OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].price - playerCoins).ToString() + " coins too. Or you can buy free coins from here!", OBDAVIO_Error.ErrorType.NotEnoughCoins);
        }
    }
    #endregion
    #region Other Functions
    public void Exit()
    {
        Application.Quit();
    }

    public void buyAllCars()
    {
        IAPManager.instance.BuyAllCars();
    }
    public void IAP_unlockAllCars()
    {
        // Marks every entry unlocked, hides the buy buttons, stores UnlockAllCars so Start
        // reapplies it, and refreshes the showroom.
        for (int i = 0; i < OBDAVIO_PlayerVehicles.Instance.vehicles.Length; i++)
        {
            OBDAVIO_PlayerVehicles.Instance.vehicles[i].unlocked = true;
            print("Car number " + i + " is unlocked");
            buyThisVehicle.SetActive(false);
            Btn_UnlockAllCar.SetActive(false);
        }
        PlayerPrefs.SetInt("UnlockAllCars", 1);
        SpawnCar();
    }
    public void IAP_unlockAllCars_Failed()
    {
        print("IAP failed");
    }

    #endregion
    public void ModeSelection(int mode)
    {
        // The gameplay HUD reads CurrentMode, and mode 0 shows per-stage kill counts. It is a
        // separate key from the ModeIndex that SelectMode sets.
        PlayerPrefs.SetInt("CurrentMode", mode);
    }
    public void LoadAdvertisement()
    {
        // The counter alternates between 0 and 1, so only every second call shows an ad. That call
        // opens AdPanel, clears Req_AdMOB, resets the counter and calls showAdvertisement 1.5 s
        // later.
        if (AdsManagerAM.instance.ADS_Counter == 0)
            AdsManagerAM.instance.ADS_Counter = 1;
        else if (AdsManagerAM.instance.ADS_Counter == 1)
        {
            AdPanel.SetActive(true);
            AdsManagerAM.instance.Req_AdMOB = false;
            AdsManagerAM.instance.ADS_Counter = 0;
            Invoke("showAdvertisement", 1.5f);
        }
    }
    public void showAdvertisement()
    {
        AdsManagerAM.instance.ShowAd();
        AdPanel.SetActive(false);
    }
    public void UnlockedTheLevel()
    {
        // Raises CurrentLevel by one, then reloads the current scene so Start reads the stored
        // state again.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
        Application.LoadLevel(Application.loadedLevel);
    }
    public void RateUS_Link()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.arenagame");
    }

    public void MoreGames_Link()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
    public void PrivactPolicy()
    {
        Application.OpenURL("https://privacy-policy.example/arenagame");
    }
    #endregion
}
