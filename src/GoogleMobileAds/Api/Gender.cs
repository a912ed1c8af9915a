namespace GoogleMobileAds.Api
{
    /// <summary>
    /// User's gender.
    /// </summary>
    public enum Gender
    {
        /// User's gender is not specified.
        Unknown,

        /// User is male.
        Male,

        /// User is female.
        Female,
    }
}
