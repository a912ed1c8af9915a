namespace GoogleMobileAds.Api
{
    /// Describes the location of an ad placed on the screen.
    public enum AdPosition
    {
        /// Positions an ad at the top of the screen.
        Top,

        /// Positions an ad at the bottom of the screen.
        Bottom
    };
}
