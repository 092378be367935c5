namespace GoogleMobileAds.Api
{
    /// Corresponds to the Google NativeAdType.
    public enum NativeAdType
    {
        /// Corresponds to the Google CUSTOM_TEMPLATE AD.
        CustomTemplate,
    };
}
