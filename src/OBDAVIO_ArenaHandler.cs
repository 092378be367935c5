/*
 * Runs one arena match: it picks the level layout from saved preferences, plays an intro
 * countdown, then hands control to the player and counts the enemy cars left each frame. Awake
 * reads "CurrentMode" and "CurrentLevel" and, in mode 1, selects the waypoint container, spawn
 * point and level object. Start thins the staged enemy groups in mode 0, points every waypoint
 * container at the player, and launches the CountDown coroutine. Either CountDown or SkipIntro
 * switches from the intro camera to the vehicle camera, with _skipped making sure that switch runs
 * once. Update turns an empty enemy count into a scene reload (mode 0) or a level-complete reward
 * (mode 1).
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class OBDAVIO_ArenaHandler : MonoBehaviour
{
    private static OBDAVIO_ArenaHandler _Instance;

    /// <summary>
    /// Found lazily on first access and cached, so the search over the scene runs only while the
    /// cached reference is null.
    /// </summary>
    public static OBDAVIO_ArenaHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<OBDAVIO_ArenaHandler>();
            }
            return _Instance;
        }
    }


    public GameObject playerVehicle;
    public Camera introCamera;
    public OBDAVIO_VehicleCamera vehicleCamera;
    public GameObject gameplayCanvas;
    public GameObject skipUIButton;
    /// <summary>
    /// Set by whichever of CountDown or SkipIntro finishes the intro first, so the other does not
    /// repeat the camera and UI switch.
    /// </summary>
    private bool _skipped;

    public int diedAICars;
    /// <summary>
    /// Seconds CountDown waits before gameplay starts; Awake sets it to 0 when the "SkipInro"
    /// preference is 1.
    /// </summary>
    public int countDownTimer = 5;

    [HideInInspector]
    public bool _canShoot;
    public Button btnShoot;

    [HideInInspector]
    public int Cars1Count;

    [HideInInspector]
    public int Cars2Count;

    [HideInInspector]
    public int Cars3Count;

    [HideInInspector]
    public int Cars4Count;

    public int TotalAICars;
    /// <summary>
    /// Recomputed every frame in Update from live child counts, so a destroyed enemy object lowers
    /// it by one.
    /// </summary>
    public int RemainingAICars;
    /// <summary>
    /// Latches the end-of-match branch in Update so its reward, ad and level step run once.
    /// </summary>
    public bool gameOver;
    public GameObject FinalPlatform;

    public RCC_AIWaypointsContainer wp1;
    public RCC_AIWaypointsContainer wp2;
    public RCC_AIWaypointsContainer wp3;
    public RCC_AIWaypointsContainer wp4;
    /// <summary>
    /// The container chosen for the current level in Awake; it is activated there and again when
    /// the intro ends.
    /// </summary>
    public RCC_AIWaypointsContainer wp;
    public RCC_AIWaypointsContainer wpB;
    public GameObject CarsStage1;
    public GameObject CarsStage2;
    public GameObject CarsStage3;
    public GameObject CarsStage4;
    /// <summary>
    /// In mode 1 this is the first child of the active level object, and its children are the
    /// enemies counted in Update.
    /// </summary>
    public GameObject AICars;
    [Header("Am Levels Settings")]
    public bool LevelsCheck;
    public GameObject Levels;
    public int currentLevel;
    public GameObject CLGameObject;

    private List<GameObject> allAiCars = new List<GameObject>();

    [Header("Am Player SP")]
    public Transform Arena1;
    public Transform Arena2;
    public Transform Arena3;
    public Transform Arena4;
    public Transform ITracks;
    public Transform Am_SpawnPoint;
    public Text GOText;
    public Text GCText;
    public GameObject HUDManagerAM;


    // Use this for initialization
    void Awake()
    {
        vehicleCamera = FindObjectOfType<OBDAVIO_VehicleCamera>();
        // A stored 1 means an intro was already played, so the vehicle camera is shown at once and
        // the countdown wait drops to zero.
        if (PlayerPrefs.GetInt("SkipInro") == 1)
        {
            vehicleCamera.gameObject.SetActive(true);
            introCamera.gameObject.SetActive(false);
            skipUIButton.SetActive(false);
            countDownTimer = 0;
        }
        else
        {
            vehicleCamera.gameObject.SetActive(false);
            introCamera.gameObject.SetActive(true);
        }
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        print(currentLevel);
        // Mode 1 maps each level index 0 to 14 to one waypoint container and one spawn point; for
        // example level 3 uses wp2 and Arena3, level 4 uses wp1 and Arena2. The level object is
        // the child of Levels at the same index.
        if (PlayerPrefs.GetInt("CurrentMode")==1)
        {
            if (currentLevel == 0)
            {
                wp= wp3;
                wp.gameObject.SetActive(true);
                // Activating the level's child object before reading it makes its enemy group live
                // for the counts in CountDown and Update.
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena1;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
                
            }  
            else if (currentLevel == 1)
            {
                wp = wp4;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = ITracks;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 2)
            {
                wp = wp3;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena4;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 3)
            {
                wp = wp2;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena3;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 4)
            {
                wp = wp1;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena2;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 5)
            {
                wp = wp3;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena1;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 6)
            {
                wp = wp4;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena3;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 7)
            {
                wp = wp2;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = ITracks;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 8)
            {
                wp = wp1;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena4;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 9)
            {
                wp = wp4;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena1;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 10)
            {
                wp = wp3;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena1;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 11)
            {
                wp = wp4;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena3;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 12)
            {
                wp = wp2;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = ITracks;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 13)
            {
                wp = wp1;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena4;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
            else if (currentLevel == 14)
            {
                wp = wp4;
                wp.gameObject.SetActive(true);
                Levels.gameObject.transform.GetChild(currentLevel).gameObject.SetActive(true);
                CLGameObject = Levels.gameObject.transform.GetChild(currentLevel).gameObject;
                Am_SpawnPoint = Arena1;
                AICars = CLGameObject.transform.GetChild(0).gameObject;
            }
        }
        // Reset here so the win branch in Update shows at most one ad per scene load.
        winAdShown = false;
        AdsManagerAM.instance.ShowBanner();
    }

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("CurrentMode") == 0)
        {
            // The number of children removed from each stage is drawn from Random.Range with
            // bounds 5 minus MinEnemies and 5 minus MaxEnemies. Destroy takes effect only after
            // the current frame's updates, so GetChild(i) still indexes the original children
            // while the loop runs.
            for (int i = 0, n = UnityEngine.Random.Range((5 - OBDAVIO_GameplayHandler.Instance.MinEnemies), (5 - OBDAVIO_GameplayHandler.Instance.MaxEnemies)); i < n; i++)
            {
                Destroy(CarsStage1.transform.GetChild(i).gameObject);
            }
            for (int i = 0, n = UnityEngine.Random.Range((5 - OBDAVIO_GameplayHandler.Instance.MinEnemies), (5 - OBDAVIO_GameplayHandler.Instance.MaxEnemies)); i < n; i++)
            {
                Destroy(CarsStage2.transform.GetChild(i).gameObject);
            }
            for (int i = 0, n = UnityEngine.Random.Range((5 - OBDAVIO_GameplayHandler.Instance.MinEnemies), (5 - OBDAVIO_GameplayHandler.Instance.MaxEnemies)); i < n; i++)
            {
                Destroy(CarsStage3.transform.GetChild(i).gameObject);
            }
            for (int i = 0, n = UnityEngine.Random.Range((5 - OBDAVIO_GameplayHandler.Instance.MinEnemies), (5 - OBDAVIO_GameplayHandler.Instance.MaxEnemies)); i < n; i++)
            {
                Destroy(CarsStage4.transform.GetChild(i).gameObject);
            }
        }
        _canShoot = true;
        
            // Every waypoint container targets the player, whichever one the level selected.
            SpawnAI();
       

        // CountDown must start after the removals above; it waits to the end of the frame, so its
        // child counts reflect the destroyed cars.
        StartCoroutine("CountDown");

        // Copies the player's damage value into the gameplay handler as the amount subtracted from
        // enemy health.
        OBDAVIO_GameplayHandler.Instance.EnemyHealthDecreaseAmount = playerVehicle.GetComponent<PlayerManager>().DamageValue;
    }

    public void SpawnAI()
    {
        
            wp1.target = playerVehicle.transform;
            wp2.target = playerVehicle.transform;
            wp3.target = playerVehicle.transform;
            wp4.target = playerVehicle.transform;
        
    }

    public void btnMissile()
    {
        // Disables the shoot button on the next Update until something sets _canShoot back to
        // true.
        _canShoot = false;
        playerVehicle.GetComponent<PlayerManager>().btnMissile();
    }

    /// <summary>
    /// Fisher-Yates shuffle in place: the integer Random.Range excludes its upper bound, so r falls
    /// in t..Length-1. With three transforms, t=0 swaps with any index from 0 to 2, t=1 with 1 or
    /// 2, and t=2 only with itself.
    /// </summary>
    void ReShuffle(Transform[] trans)
    {
        // Knuth shuffle algorithm
        for (int t = 0; t < trans.Length; t++)
        {
            Transform tmp = trans[t];
            int r = UnityEngine.Random.Range(t, trans.Length);
            trans[t] = trans[r];
            trans[r] = tmp;
        }
    }

    public void LevelsIncrement()
    {
        print("levels Update");
        // Level 14 is the last index handled in Awake, so the saved level stops there instead of
        // moving past the table.
        if (PlayerPrefs.GetInt("CurrentLevel")!=14)
        {
            PlayerPrefs.SetInt("CurrentLevel", (PlayerPrefs.GetInt("CurrentLevel")+1));
            print(PlayerPrefs.GetInt("CurrentLevel"));
            // LockLevels only grows: going from level 3 to 4 with LockLevels at 2 stores 4, while
            // a replay of an earlier level leaves a higher value alone.
            if (PlayerPrefs.GetInt("LockLevels")< PlayerPrefs.GetInt("CurrentLevel"))
            {
                PlayerPrefs.SetInt("LockLevels", PlayerPrefs.GetInt("CurrentLevel"));
            }
        }
    }
    // Update is called once per frame
    bool winAdShown,rateUsShown;
    void Update()
    {
        if (PlayerPrefs.GetInt("CurrentMode") == 0)
        {
            // Mode 0 counts the enemies left across all four stage groups; mode 1 counts the
            // children of the level's first child, the same object Awake stored in AICars.
            RemainingAICars = CarsStage1.transform.childCount + CarsStage2.transform.childCount + CarsStage3.transform.childCount + CarsStage4.transform.childCount;
        }
        else
        {
            RemainingAICars = Levels.gameObject.transform.GetChild(currentLevel).gameObject.transform.GetChild(0).gameObject.transform.childCount;
        }

        if (!gameOver && RemainingAICars == 0)
        {
            if (PlayerPrefs.GetInt("CurrentMode") == 0)
            {
                // In mode 0 clearing every stage reloads the same scene at once.
                Application.LoadLevel(Application.loadedLevel);
                gameOver = true;
            }
            else
            {
                
                    if (!winAdShown)
                    {
                        AdsManagerAM.instance.ShowAd();
                        winAdShown = true;
                    }


                
                OBDAVIO_MenuHandlerGameplay.Instance.gamecompleteCanvas.SetActive(true);
                LevelsIncrement();
                print("gamecomplete");
                print(PlayerPrefs.GetInt("PlayerCoins"));
                // Adds a flat 1000 coins per completed level, read back just below for the
                // completion text.
                PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins")+1000);
                // Freezing time pauses the game behind the completion canvas; any WaitForSeconds
                // still pending does not advance while the scale is 0.
                Time.timeScale = 0;
                GCText.text = PlayerPrefs.GetInt("PlayerCoins").ToString();
                gameOver = true;
                
                    // The panel opens only if the player has not rated (RateUs 0) and the shared
                    // counter is 0. The counter is then raised, and it wraps back to 0 once it
                    // reaches 3.
                    if (!rateUsShown && PlayerPrefs.GetInt("RateUs")==0 && OBDAVIO_MenuHandlerGameplay.Instance.rateusCounter==0)
                {
                    OBDAVIO_MenuHandlerGameplay.Instance.RatusPanel.SetActive(true);
                    OBDAVIO_MenuHandlerGameplay.Instance.rateusCounter++;
                    if (OBDAVIO_MenuHandlerGameplay.Instance.rateusCounter>=3)
                    {
                        OBDAVIO_MenuHandlerGameplay.Instance.rateusCounter = 0;
                    }
                    rateUsShown = true;
                }
            }
       
        }

        // Calls the pre-game-over handler, then resets the slider to 1 so the same zero health
        // does not call it again on the next frame.
        if (OBDAVIO_MenuHandlerGameplay.Instance.HealthSlider.value <= 0)
        {
            print("Game Over by Damge");
            OBDAVIO_GameplayHandler.Instance.btnPreGameover();
            OBDAVIO_MenuHandlerGameplay.Instance.HealthSlider.value = 1;
        }


        // Sets the button state every frame, so any change to _canShoot shows up without a
        // separate refresh.
        if (_canShoot)
        {
            btnShoot.interactable = true;
        }
        else
        {
            btnShoot.interactable = false;
        }

    }



    IEnumerator CountDown()
    {
        // Waiting for the end of the frame lets the Destroy calls from Start finish before the
        // totals below are read.
        yield return new WaitForEndOfFrame();
        gameplayCanvas.SetActive(false);
        if (PlayerPrefs.GetInt("CurrentMode") == 0)
        {
            Cars1Count = CarsStage1.transform.childCount;
            Cars2Count = CarsStage2.transform.childCount;
            Cars3Count = CarsStage3.transform.childCount;
            Cars4Count = CarsStage4.transform.childCount;
            TotalAICars = Cars1Count + Cars2Count + Cars3Count + Cars4Count;
        }
        else
        {
            // Mode 1 total comes from the same child group that Update counts, so RemainingAICars
            // starts equal to TotalAICars.
            TotalAICars = Levels.gameObject.transform.GetChild(currentLevel).gameObject.transform.GetChild(0).gameObject.transform.childCount;
        }
        yield return new WaitForSeconds(countDownTimer);
        introCamera.gameObject.SetActive(false);
        vehicleCamera.gameObject.SetActive(true);
        // Only cars in allAiCars are released here; the list is a private field declared empty.
        foreach (GameObject item in allAiCars)
        {
            item.GetComponent<RCC_CarControllerV3>().canControl = true;
        }
        // The player controller is enabled here even if SkipIntro already ran, unlike the camera
        // and UI switch below.
        playerVehicle.SendMessage("EnableController");
        if (!_skipped)
        {
            vehicleCamera.gameObject.SetActive(true);
            vehicleCamera.SetPlayerCar(playerVehicle);
            introCamera.gameObject.SetActive(false);
            gameplayCanvas.SetActive(true);
            skipUIButton.gameObject.SetActive(false);
            wp.gameObject.SetActive(true);
            AICars.SetActive(true);
            _skipped = true;
        }
        // Stored so the next load of this scene starts without the intro and with a zero
        // countdown.
        PlayerPrefs.SetInt("SkipInro", 1);
    }

    /// <summary>
    /// Holds the player still by making its rigidbody kinematic for 3.5 seconds while the final
    /// platform animates and the intro camera plays its "Win" state. It then restores physics and
    /// the vehicle camera and disables this component, which stops Update.
    /// </summary>
    IEnumerator GameWin()
    {
        playerVehicle.GetComponent<Rigidbody>().isKinematic = true;
        FinalPlatform.GetComponent<Animator>().enabled = true;
        vehicleCamera.gameObject.SetActive(false);
        introCamera.gameObject.SetActive(true);
        introCamera.GetComponent<Animator>().SetBool("Win", true);
        yield return new WaitForSeconds(3.5f);
        playerVehicle.GetComponent<Rigidbody>().isKinematic = false;
        introCamera.gameObject.SetActive(false);
        vehicleCamera.gameObject.SetActive(true);
        this.enabled = false;
    }

    /// <summary>
    /// Does at once what CountDown does at the end of its wait; setting _skipped makes the later
    /// CountDown skip its own camera and UI switch.
    /// </summary>
    public void SkipIntro()
    {
        PlayerPrefs.SetInt("SkipInro", 1);
        introCamera.gameObject.SetActive(false);
        vehicleCamera.gameObject.SetActive(true);
        // AI control is released on every call, outside the _skipped guard, just as CountDown does
        // after its wait.
        foreach (GameObject item in allAiCars)
        {
            item.GetComponent<RCC_CarControllerV3>().canControl = true;
        }
        if (!_skipped)
        {
            playerVehicle.SendMessage("EnableController");
            // Enables the vehicle camera component itself, a step the CountDown path does not
            // take.
            vehicleCamera.enabled = true;
            vehicleCamera.SetPlayerCar(playerVehicle);
            introCamera.gameObject.SetActive(false);
            gameplayCanvas.SetActive(true);
            skipUIButton.gameObject.SetActive(false);
            wp.gameObject.SetActive(true);
            AICars.SetActive(true);
            _skipped = true;
        }
    }
}
