/*
 * Runs the in-game HUD and pause menu. While enabled it listens to the gameplay handler's spawn
 * and death events and keeps the spawned player and its car controller. A coroutine uses those
 * references and the arena singleton to refresh energy, boost, coins, enemy count and the
 * over-speed bar every 0.04 s. Sound on/off lives in the PlayerPrefs key "PlayerVolume", where 0
 * means sound on, and the main menu uses the same meaning.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections;

public class OBDAVIO_MenuHandlerGameplay : MonoBehaviour {
    #region Variables

    //Singleton
    private static OBDAVIO_MenuHandlerGameplay _Instance;
    /// <summary>
    /// Finds the first instance in the scene on first access and caches it.
    /// </summary>
    public static OBDAVIO_MenuHandlerGameplay Instance { get { if (_Instance == null) { _Instance = FindObjectOfType<OBDAVIO_MenuHandlerGameplay>(); } return _Instance; } }

    //Script Handlers
    internal OBDAVIO_PlayerHandler playerHandler;
    RCC_CarControllerV3 playerCar;

    //UI Sliders
    public Slider totalEnergyBar;
    public Slider nosBar;
    public Image nosSliderImage;

    public Slider HealthSlider;
    public Image healthSliderImage;

    //UI Labels
    public Text totalPointsLabel;

    public Text enemiesLeftLabel;

    //UI Objects
    public Animator overSpeedBarAnimator;
    public Text overSpeedBarText;

    //Canvases
    public GameObject gameplayCanvas;
    public GameObject gameoverCanvas;
    public GameObject gamecompleteCanvas;

    //UI Menus
    public GameObject optionsMenu;
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    //Bools
    public bool optionsMenuOn;
    public bool soundsOn;
    public GameObject tiltInfo;
    public int rateusCounter;
    #endregion

    #region Unity Functions
    public GameObject RatusPanel;
    public GameObject ObejctivePanel;
    public Text ObjText;
    private bool objectiveToShow;
    void Start() {
        // A missing key and a stored 0 both mean sound on; any other value mutes the listener.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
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
        // AudioListener.pause is static, so a pause set by the options menu is cleared here.
        AudioListener.pause = false;
        StartCoroutine("LateDisplay");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        objectiveToShow = true;
    }


    void Update() {
        // Copies slider values into Image fill amounts every frame; fillAmount is clamped to 0..1.
        nosSliderImage.fillAmount = nosBar.value;
        healthSliderImage.fillAmount = HealthSlider.value;
    }


    #endregion

    #region Custom Functions
    public void RestartLevelCurrent()
    {
        // Lowers the stored CurrentLevel by one; with no key the read gives 0 and the stored
        // result is -1.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") - 1);
    }
    private void OnEnable() {
        // Handlers are attached here and detached in OnDisable. The refresh coroutine restarts
        // after any running coroutines are stopped.
        OBDAVIO_GameplayHandler.OnPlayerSpawned += GameplayHandler_OnPlayerSpawned;
        OBDAVIO_GameplayHandler.OnPlayerDied += GameplayHandler_OnPlayerDied;
        StopAllCoroutines();
        StartCoroutine("LateDisplay");
    }

    void GameplayHandler_OnPlayerSpawned(OBDAVIO_PlayerHandler player) {
        playerHandler = player;

        // A player without RCC_CarControllerV3 leaves playerCar unset, and LateDisplay then writes
        // 0 to the boost bar.
        if (player.GetComponent<RCC_CarControllerV3>()) {
            playerCar = player.GetComponent<RCC_CarControllerV3>();
        }

        if (player.GetComponent<ChopperController>())
        {
            if (tiltInfo)
                tiltInfo.SetActive(true);
            // GameObject.Find returns only active objects, so once hidden the platform is not
            // found again.
            if (GameObject.Find("platform02"))
            {
                GameObject.Find("platform02").SetActive(false);
            }
            
       }
    }

    void GameplayHandler_OnPlayerDied() {
        // Swaps the HUD canvas for the game-over canvas.
        gameplayCanvas.SetActive(false);
        gameoverCanvas.SetActive(true);
    }
    IEnumerator LateDisplay() {
        while (true) {
            // WaitForSeconds uses scaled time, so the HUD stops refreshing while the options menu
            // holds Time.timeScale at 0.
            yield return new WaitForSeconds(0.04f);



            // Nothing is updated until a player has spawned.
            if (playerHandler) {
                totalEnergyBar.value = playerHandler.totalEnergy / 100;

                if (playerCar)
                {
                    // Divides by 100, so a NoS of 100 fills the bar.
                    nosBar.value = playerCar.NoS / 100;
                }
                else
                {
                    nosBar.value = 0;
                }
                totalPointsLabel.text = playerHandler.totalCoins.ToString();



                if (OBDAVIO_ArenaHandler.Instance)
                {
                    // CurrentMode is written by the main menu's ModeSelection. Mode 0 shows killed
                    // / total for the active stage: Cars1Count 10 with 7 children left under
                    // CarsStage1 gives "3 / 10". If several stages are active, the last one
                    // checked sets the label.
                    if (PlayerPrefs.GetInt("CurrentMode")==0)
                    {
                        if (OBDAVIO_ArenaHandler.Instance.CarsStage1.active)
                        {
                            enemiesLeftLabel.text = (OBDAVIO_ArenaHandler.Instance.Cars1Count - OBDAVIO_ArenaHandler.Instance.CarsStage1.transform.childCount).ToString() + " / " + OBDAVIO_ArenaHandler.Instance.Cars1Count;
                        }
                        if (OBDAVIO_ArenaHandler.Instance.CarsStage2.active)
                        {
                            enemiesLeftLabel.text = (OBDAVIO_ArenaHandler.Instance.Cars2Count - OBDAVIO_ArenaHandler.Instance.CarsStage2.transform.childCount).ToString() + " / " + OBDAVIO_ArenaHandler.Instance.Cars2Count;
                        }

                        if (OBDAVIO_ArenaHandler.Instance.CarsStage3.active)
                        {
                            enemiesLeftLabel.text = (OBDAVIO_ArenaHandler.Instance.Cars3Count - OBDAVIO_ArenaHandler.Instance.CarsStage3.transform.childCount).ToString() + " / " + OBDAVIO_ArenaHandler.Instance.Cars3Count;
                        }

                        if (OBDAVIO_ArenaHandler.Instance.CarsStage4.active)
                        {
                            enemiesLeftLabel.text = (OBDAVIO_ArenaHandler.Instance.Cars4Count - OBDAVIO_ArenaHandler.Instance.CarsStage4.transform.childCount).ToString() + " / " + OBDAVIO_ArenaHandler.Instance.Cars4Count;
                        }
                    }
                    else
                    {
                        // Other modes show the arena handler's remaining count directly.
                        enemiesLeftLabel.text = OBDAVIO_ArenaHandler.Instance.RemainingAICars.ToString();
                    }
                    
                    // The panel opens once, on the first refresh with an arena present, using the
                    // label text just set. showObjective then clears the flag.
                    if (objectiveToShow)
                    {
                        showObjective();
                    }
                }

                // The animator bool is set on every refresh; the coin text updates only while the
                // bar is enabled.
                if (playerHandler.speed >= OBDAVIO_Properties.Instance.minimumSpeedForOverSpeed) {
                    overSpeedBarAnimator.SetBool("BarEnabled", true);
                    overSpeedBarText.text = playerHandler.overSpeedCoins.ToString();
                } else {
                    overSpeedBarAnimator.SetBool("BarEnabled", false);
                }
            }
        }
    }
    public void showObjective()
    {
        ObejctivePanel.SetActive(true);

        ObjText.text = "Find and kill " + enemiesLeftLabel.text + " Enemies to win this level and earn 1000 coins.";
        // Panel hides itself after 5 s; objectiveToShow stops it reopening.
        Invoke("hideObjectivePanel", 5f);
        objectiveToShow = false;
    }
    public void hideObjectivePanel()
    {
        ObejctivePanel.SetActive(false);
    }
    public void EnableMenu(GameObject activeMenu)
    {
        // Null only closes the options menu. Otherwise options is hidden first, so passing
        // optionsMenu itself leaves it shown.
        if (activeMenu == null)
        {
            optionsMenu.SetActive(false);
            return;
        }
        optionsMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    public void OptionsMenu() {
        if (!optionsMenuOn) {
            EnableMenu(optionsMenu);
            // Pausing sets timeScale to 0 and pauses all audio. Resuming restores the
            // OBDAVIO_Properties time scale rather than 1.
            Time.timeScale = 0;
            optionsMenuOn = true;
            AudioListener.pause = true;
        } else {
            EnableMenu(null);
            Time.timeScale = OBDAVIO_Properties.Instance.timeScale;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
            AudioListener.pause = false;
        }
    }

    public void EnableSound()
    {
        // Flips the stored flag: 0 (sound on) becomes 1 and mutes; any other value becomes 0 and
        // restores volume 1, matching Start.
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
    }

    public void ResetCar() {
        // Each line searches the scene again and acts on the first OBDAVIO_PlayerHandler found.
        // Zeroing both velocities stops it carrying momentum out of the reset.
        FindObjectOfType<OBDAVIO_PlayerHandler>().transform.position = OBDAVIO_GameplayHandler.Instance.spawnPoint.transform.position;
        FindObjectOfType<OBDAVIO_PlayerHandler>().transform.rotation = OBDAVIO_GameplayHandler.Instance.spawnPoint.transform.rotation;
        FindObjectOfType<OBDAVIO_PlayerHandler>().GetComponent<Rigidbody>().velocity = Vector3.zero;
        FindObjectOfType<OBDAVIO_PlayerHandler>().GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    public void RestartScene() {
        // LoadScene finishes on the next frame, so the banner call after it still runs.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        AdsManagerAM.instance.HideBanner();
    }

    public void MainMenu() {
        // Loads the scene at build index 0.
        Application.LoadLevel(0);
        AdsManagerAM.instance.HideBanner();
    }


    void OnDisable() {
        // Detaching from the static events keeps them from calling into a disabled or destroyed
        // menu.
        OBDAVIO_GameplayHandler.OnPlayerSpawned -= GameplayHandler_OnPlayerSpawned;
        OBDAVIO_GameplayHandler.OnPlayerDied -= GameplayHandler_OnPlayerDied;
    }
    #endregion
}
