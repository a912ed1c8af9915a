// Stand-in for the Google Mobile Ads SDK for Unity (ads), which no package registry serves:
// AdRequest and its Builder, keeping what they are given.
using System;
using System.Collections.Generic;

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

        public List<string> TestDevices = new List<string>();
        public List<string> Keywords = new List<string>();
        public Gender Gender;
        public DateTime? Birthday;
        public bool? TagForChildDirectedTreatment;
        public Dictionary<string, string> Extras = new Dictionary<string, string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.TestDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                request.Keywords.Add(keyword);
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                request.Gender = gender;
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                request.Birthday = birthday;
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                request.TagForChildDirectedTreatment = tagForChildDirectedTreatment;
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                request.Extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }
}
