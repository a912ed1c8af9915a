// Stand-in for the Google Mobile Ads SDK for Unity (ads), which no package registry serves:
// InterstitialAd and AdFailedToLoadEventArgs. There is no ad network here, so a load fails.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// A full-screen ad for one ad unit. No ad network is reachable from this machine: LoadAd
    /// raises AdFailedToLoad synchronously, so no ad is ever loaded, opened or closed.
    /// </summary>
    public class InterstitialAd
    {
        readonly string adUnitId;
        bool destroyed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        // Raised only when an ad loads or is shown, which never happens here; they exist because
        // the project subscribes to them.
#pragma warning disable 0067
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore 0067

        /// <summary>
        /// Asks for an ad: with no ad network to ask, AdFailedToLoad is raised with the reason.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            string message = destroyed
                ? "The interstitial for ad unit '" + adUnitId + "' was destroyed."
                : "No ad network is reachable: no interstitial for ad unit '" + adUnitId + "'.";
            EventHandler<AdFailedToLoadEventArgs> handler = AdFailedToLoad;
            if (handler != null)
            {
                handler(this, new AdFailedToLoadEventArgs { Message = message });
            }
        }

        /// <summary>
        /// Whether an ad has loaded and can be shown: never, as no load succeeds.
        /// </summary>
        public bool IsLoaded()
        {
            return false;
        }

        /// <summary>
        /// Shows a loaded ad; with none loaded there is nothing to show.
        /// </summary>
        public void Show()
        {
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }
}
