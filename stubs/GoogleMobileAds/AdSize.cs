// Stand-in for the Google Mobile Ads SDK for Unity (ads), which no package registry serves:
// AdSize, the size of a banner in density-independent pixels.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);

        public AdSize(int width, int height)
        {
            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException("width", width, "A banner's width must be positive.");
            }
            if (height <= 0)
            {
                throw new ArgumentOutOfRangeException("height", height, "A banner's height must be positive.");
            }
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}
