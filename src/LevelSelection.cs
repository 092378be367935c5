/*
 * Drives the level-selection screen. On wake it reads the saved LockLevels count and unlocks
 * buttons 0 through that count, clamped to the button array. It hides both child overlays on those
 * buttons and shows the second child on the next locked button. A completed rewarded ad calls
 * RevertSettings, which raises LockLevels by one and repeats the same unlock pass. Scene changes
 * run through coroutines that wait three seconds before loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
    public static LevelSelection instance;
    public GameObject UnlockLevelScreen;
    public GameObject DonthaveEnoughCash;
    public GameObject Levels;
    private int unlockLevels;
    public GameObject[] Buttons_Levels;

    public Sprite Empty;
    AsyncOperation ao;


    public GameObject loadingScreenBG;
    public Image fillImage;

    private void Awake()
    {
        instance = this;
        Time.timeScale = 1;
        // Example: LockLevels 3 with 15 buttons unlocks indices 0 to 3 and marks index 4. A value
        // of 20 is clamped to 14 so the loop stays inside the array.
        unlockLevels = PlayerPrefs.GetInt("LockLevels");
        if (unlockLevels >= Buttons_Levels.Length)
        {
            unlockLevels = Buttons_Levels.Length - 1;
        }

        for (int i = 0; i <= unlockLevels; i++)
        {
            Buttons_Levels[i].gameObject.GetComponent<Button>().interactable = true;
            Buttons_Levels[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
            Buttons_Levels[i].gameObject.transform.GetChild(1).gameObject.SetActive(false);

        }
        if (PlayerPrefs.GetInt("LockLevels") < 14)
        {
            // This uses the raw saved value rather than the clamped one, and it marks the button
            // just after the last unlocked one.
            Buttons_Levels[PlayerPrefs.GetInt("LockLevels") + 1].gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }
        // Once the count passes 2, the Endless flag is set, and nothing here clears it.
        if (PlayerPrefs.GetInt("LockLevels") > 2)
        {
            PlayerPrefs.SetInt("Endless", 1);
        }
    }
    void Start()
    {

    }

    public void BckBtn()
    {

        // The loading screen appears at once and stays up during the three-second wait before the
        // scene load starts.
        loadingScreenBG.SetActive(true);

        StartCoroutine(back_Button());
    }
    IEnumerator back_Button()
    {

        yield return new WaitForSeconds(3f);

        yield return SceneManager.LoadSceneAsync("Gun_Selection");

    }


    IEnumerator Play_Button()
    {
        yield return new WaitForSeconds(3f);

        yield return SceneManager.LoadSceneAsync("Levels");

    }

    IEnumerator LoadLevelWithRealProgressBar(int sceneIndex)
    {
        ao = SceneManager.LoadSceneAsync(sceneIndex);
        ao.allowSceneActivation = true;


        while (!ao.isDone)
        {

            // Load progress is copied straight into the fill, and when progress equals exactly 0.9
            // the bar is forced to full.
            fillImage.fillAmount = (ao.progress);

            if (ao.progress == 0.9f)
            {
                fillImage.fillAmount = 1;

            }
            yield return null;
        }
    }

    public void CurrentLevel(int level)
    {
        // Only saves the chosen level index, without loading any scene.
        PlayerPrefs.SetInt("CurrentLevel", level);
    }
    public void ShowUnlockLevelsScreen_Back()
    {
        UnlockLevelScreen.SetActive(false);
        DonthaveEnoughCash.SetActive(false);
    }
    public void ShowUnlockLevelsScreen()
    {
        UnlockLevelScreen.SetActive(true);
    }

    public void unlockThisLevel()
    {
        AdvertismentManager.instance.ShowVideoForUnlockLevel();
    }

    public void Back_UnlockScreen()
    {
        UnlockLevelScreen.SetActive(false);
    }

    public void RevertSettings()
    {
        ShowUnlockLevelsScreen_Back();
        // Each successful unlock adds one to the saved count before the buttons are refreshed from
        // it.
        PlayerPrefs.SetInt("LockLevels", PlayerPrefs.GetInt("LockLevels") + 1);

        unlockLevels = PlayerPrefs.GetInt("LockLevels");
        if (unlockLevels >= Buttons_Levels.Length)
        {
            unlockLevels = Buttons_Levels.Length - 1;
        }

        for (int i = 0; i <= unlockLevels; i++)
        {
            Buttons_Levels[i].gameObject.GetComponent<Button>().interactable = true;
            Buttons_Levels[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
            Buttons_Levels[i].gameObject.transform.GetChild(1).gameObject.SetActive(false);

        }

        if (PlayerPrefs.GetInt("LockLevels") < 14)
        {
            Buttons_Levels[PlayerPrefs.GetInt("LockLevels") + 1].gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }

    }

}
