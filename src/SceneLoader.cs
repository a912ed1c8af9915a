/*
 * Loader scene that switches on immersive mode once per app run, then optionally shows an
 * advertisement and, on the first pass only, a skippable splash movie. After that it loads the
 * scene named by Saver.Instance.sceneToLoad, while static flags carry state across scene loads.
 */
using UnityEngine;
using System.Collections;

public class SceneLoader : MonoBehaviour {

    private bool adFinished;
    public GameObject loading;
    public GameObject errorMsg;

    /// <summary>
    /// These are static, so they survive level loads: the splash plays, and immersive mode is
    /// registered, only once per process.
    /// </summary>
    static bool playSplash = true;
    static bool firstRun = true;

	// Use this for initialization
	void Awake()
	{
        if (firstRun)
        {
            ImmersiveMode.AddCurrentActivity();
            firstRun = false;
        }
	}

    IEnumerator Start() {
        Time.timeScale = 1.0f;
        
        Time.timeScale = 1.0f;
        yield return null;

        Saver.Instance.Init();
        yield return 0; // wait a frame until the static constructors of the Saver are done

        Time.timeScale = 1.0f;

        if (DebuggerLog.Admob)
            Debug.Log("AD REQ: " + Saver.advertisementRequest);

        // The request flag is cleared before the ad is shown so it shows once, and the coroutine
        // waits for the callback before going on.
        if (Saver.advertisementRequest)
        {
            Saver.advertisementRequest = false;
            adFinished = false;
            Saver.Instance.DisplayAdvertisement(onAavertisementFinished);

            while (!adFinished)
                yield return 0;

            // wait until the advertising plugin (OnLoadFinished) has called DisableNagscreen
            yield return 0;
        }


        if (SceneLoader.playSplash)
        {
            StartCoroutine(playMovie());
        }
        else
        {
            if (DebuggerLog.GlobalLog)
                Debug.Log("Loading scene " + Saver.Instance.sceneToLoad);

            Application.LoadLevel(Saver.Instance.sceneToLoad);
        }
    }

    /// <summary>
    /// Callback from DisplayAdvertisement; its state argument is not used, and any call ends the
    /// wait.
    /// </summary>
    void onAavertisementFinished(bool state)
    {
        adFinished = true;
    }

    /// <summary>
    /// Plays the splash only while playSplash is set, clearing the flag first; keys or touches can
    /// skip it only after one second. The two-second wait and the load follow whether or not the
    /// movie played.
    /// </summary>
    IEnumerator playMovie()
    {
        IMoviePlayback playback = Saver.Instance.MoviePlayback;

        yield return 0; // wait a frame until the static constructors of the MoviePlayback are done

        if (SceneLoader.playSplash)
        {
            SceneLoader.playSplash = false;

            if (DebuggerLog.GlobalLog)
                Debug.Log("Playing movie Splash");

            playback.PlayMovie("Splash", true, null);
            float skipTime = Time.time + 1.0f;
            while (Saver.Instance.MoviePlayback.IsPlaying)
            {
                if (Time.time > skipTime && (Input.anyKeyDown || Input.touchCount > 0))
                {
                    break;
                }
                yield return null;
            }

            Saver.Instance.MoviePlayback.Stop(true);
        }

        yield return new WaitForSeconds(2);

        Application.LoadLevel(Saver.Instance.sceneToLoad);
    }

    void Update()
    {
    }
 }
