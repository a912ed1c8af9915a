// Stand-in for the Google Mobile Ads SDK for Unity (ads), which no package registry serves:
// AdSize, the size of a banner; only its name is used, by the banner client's interface.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }
}
