/*
 * Loads and shows an AdMob interstitial ad and reports how it ended to one caller-supplied
 * callback. RequestInterstitial stores the callback, replaces any earlier ad, subscribes the
 * handlers and starts a load. A successful load goes through SetInterstitialVisible(true), which
 * shows the ad straight away. The stored callback fires with false when loading fails or with true
 * when the ad closes, and it is cleared before it runs. All logging depends on DebuggerLog.Admob.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdvertisementManager : MonoBehaviour
{
    /// <summary>
    /// Holds the callback until the load fails or the ad closes; a new request overwrites a pending
    /// callback without invoking it.
    /// </summary>
    System.Action<bool> interstitialCallback = null;
    InterstitialAd interstitial = null;

    void Start()
    {
        if (DebuggerLog.Admob)
        {
            Debug.Log("Admob started");
        }
    }

    public void RequestInterstitial(System.Action<bool> callback = null)
    {
        if (DebuggerLog.Admob)
            Debug.Log("RequestInterstitial");
        interstitialCallback = callback;
        string adUnitId = "AD_UNIT_ID_PLACEHOLDER";

        // Each call releases the previous ad object, builds a new one and wires every handler
        // before LoadAd, so no event is missed.
        DestroyInterstitial();
        interstitial = new InterstitialAd(adUnitId);
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad
        interstitial.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Builds the request used for every load; devices listed through AddTestDevice receive test
    /// ads rather than live ones.
    /// </summary>
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.SimulatorID)                       // Simulator.
                .AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER")                // My test device.
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .SetBirthday(new System.DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }

    /// <summary>
    /// Shows the ad only when the SDK reports it loaded; otherwise it only logs, and the stored
    /// callback stays pending.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            if (DebuggerLog.Admob)
                Debug.Log("Interstitial is not ready yet.");
        }
    }

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        if (DebuggerLog.Admob)
            Debug.Log("HandleInterstitialLoadedevent received");
        // Showing happens as soon as the load completes, not on a later call from the game.
        SetInterstitialVisible(true);
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (DebuggerLog.Admob)
            Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        // A failed load reports false, so the caller can continue without the ad.
        MakeInterstitialCallback(false);
    }

    /// <summary>
    /// The field is copied and cleared before the callback runs, so each request reports at most
    /// once, and a callback that calls RequestInterstitial again keeps the new callback it stores.
    /// </summary>
    private void MakeInterstitialCallback(bool state = true)
    {
        System.Action<bool> callback = interstitialCallback;
        interstitialCallback = null;
        if (callback != null)
            callback(state);
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        if (DebuggerLog.Admob)
            Debug.Log("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        if (DebuggerLog.Admob)
            Debug.Log("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        if (DebuggerLog.Admob)
            Debug.Log("HandleInterstitialClosed event received");
        // Closing the ad reports true to the caller.
        MakeInterstitialCallback(true);
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        if (DebuggerLog.Admob)
            Debug.Log("HandleInterstitialLeftApplication event received");
    }

    /// <summary>
    /// Handlers are removed before Destroy so the released ad no longer reaches this component;
    /// when no ad exists, nothing happens.
    /// </summary>
    public void DestroyInterstitial()
    {
        if (interstitial != null)
        {
            // Unregister from events.
            interstitial.AdLoaded -= HandleInterstitialLoaded;
            interstitial.AdFailedToLoad -= HandleInterstitialFailedToLoad;
            interstitial.AdOpened -= HandleInterstitialOpened;
            interstitial.AdClosing -= HandleInterstitialClosing;
            interstitial.AdClosed -= HandleInterstitialClosed;
            interstitial.AdLeftApplication -= HandleInterstitialLeftApplication;

            interstitial.Destroy();
            interstitial = null;
        }
    }

    /// <summary>
    /// True shows the current ad; false destroys it and clears the field; without an ad, both cases
    /// do nothing.
    /// </summary>
    public void SetInterstitialVisible(bool state)
    {
        if (interstitial != null)
        {
            if (state)
            {
                ShowInterstitial();
            }
            else
            {
                interstitial.Destroy();
                interstitial = null;
            }
        }        
    }
}
