/*
 * Contract for platform setup: initialize with an app id, then set app-wide ad volume or muting.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

    }
}
