// Stand-in for the Google Mobile Ads service: no ads can be had here, so banners and
// interstitials print what they show or hide. (Gender and NativeAdType live in src/.)
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        /// <summary>
        /// Only logs: no ad is fetched and no load or failure event is raised, unlike the Google
        /// Mobile Ads SDK.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            UnityEngine.Debug.Log("Banner loaded: " + adUnitId);
        }

        public void Show()
        {
            UnityEngine.Debug.Log("Banner shown (" + position + ")");
        }

        public void Hide()
        {
            UnityEngine.Debug.Log("Banner hidden");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Counts as loaded at once, with no request made; the SDK loads in the background.
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                UnityEngine.Debug.Log("Interstitial not loaded: " + adUnitId);
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("Interstitial shown: " + adUnitId);
        }
    }
}
