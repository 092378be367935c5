/*
 * Requests a top banner and an interstitial through the Google Mobile Ads API and keeps the object
 * alive across scene loads. ShowAd hands over to AdvertismentManager's Unity ad when no
 * interstitial is loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Banner and interstitial ads; sits beside AdvertismentManager on the ads prefab and is kept
/// across scenes.
/// </summary>
public class AdsManagerAM : MonoBehaviour {

    public static AdsManagerAM instance;

    public string bannerAdUnitId;
    public string interstitialAdUnitId;

    public int ADS_Counter;
    public bool Req_AdMOB;    // An interstitial request is outstanding.

    BannerView bannerView;
    InterstitialAd interstitial;

    void Awake()
    {
        // Each Awake replaces instance, so callers reach the most recently woken copy.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Only the banner is guarded; an interstitial is requested on every Start.
        if (bannerView == null)
        {
            RequestBanner();
        }
        RequestInterstitial();
    }

    void RequestBanner()
    {
        bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Top);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
        Req_AdMOB = true;
    }

    public void ShowBanner()
    {
        if (bannerView == null)
        {
            RequestBanner();
        }
        bannerView.Show();
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void ShowAd()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            ShowInterstitial();
        }
        else
        {
            AdvertismentManager.instance.ShowUnityAd();
        }
    }

    public void ShowInterstitial()
    {
        // Both branches end by requesting a new interstitial, so the next ad starts loading right
        // after a show, and one not yet loaded is replaced.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
        else
        {
            RequestInterstitial();
        }
    }
}
