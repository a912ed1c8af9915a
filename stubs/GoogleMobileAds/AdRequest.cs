// Stand-in for the Google Mobile Ads SDK for Unity (ads), which no package registry serves:
// AdRequest and its Builder. No ad network reads a request here, so the builder keeps nothing.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// What an ad is asked for with: test devices, keywords, targeting and extras.
    /// </summary>
    public class AdRequest
    {
        /// <summary>
        /// The device id that stands for a simulator in AddTestDevice.
        /// </summary>
        public const string SimulatorID = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
