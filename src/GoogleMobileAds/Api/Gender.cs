namespace GoogleMobileAds.Api
{
    // Gender used when requesting ads.
    public enum Gender
    {
        /// <summary>
        /// Being first (0), this is also the default of an unset field.
        /// </summary>
        Unknown, /** Value used if gender is not specified **/
        Male,    /** Value used for male **/
        Female  /** Value used for female **/
    }
}
