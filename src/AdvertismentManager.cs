/*
 * Wraps Unity Ads. Start initializes with GameID. A plain ad falls back to another manager's
 * interstitial. Rewarded videos have per-call result callbacks that grant 500 coins, revive the
 * player, or unlock a level. Only a Finished result triggers a reward, so skipped or failed videos
 * give nothing. When the rewarded placement is not ready, the coin and unlock paths show the level
 * screen's not-enough-cash panel, while revive silently does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertismentManager : MonoBehaviour {
    // NECESSARY VARIABLE  
    #region UNITY VARIABLE
    public static AdvertismentManager instance;
    public string GameID;
    #endregion


    #region FACEBOOK VARIABLE 
    private bool Req_Unity;
    #endregion

    private void Awake()
    {
        // Each Awake overwrites the static reference, so the most recently woken instance wins.
        instance = this;
    }

    // Use this for initialization
    void Start () {
        // GameID must already be assigned by the spawner, and false selects non-test mode.
        Advertisement.Initialize(GameID,false);
    }


    public void ShowUnityAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {

            AdsManagerAM.instance.ShowInterstitial();
        }
    }

    #region Video Advertisment
    public void ShowVideoAddCoins()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = ResultAddCoins; 

        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo",options);
        }
        else
        {
            LevelSelection.instance.DonthaveEnoughCash.SetActive(true);
        }
    }

    void ResultAddCoins(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Adds to the saved total rather than an in-memory value, so the reward persists
            // immediately.
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") + 500);
        }

    }


    public void ShowVideoRevive()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = ResultRevive;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void ResultRevive(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            OBDAVIO_GameplayHandler.Instance.btnRevive();
        }

    }
    public void ShowVideoForUnlockLevel()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = ResultUL;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            LevelSelection.instance.DonthaveEnoughCash.SetActive(true);
        }
    }
    void ResultUL(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Hands control back to the level screen, which raises the saved unlock count.
            LevelSelection.instance.RevertSettings();
        }

    } 


    #endregion




}
