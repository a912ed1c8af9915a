/*
 * Plays a movie file from the streaming assets folder through an AVPro Windows Media component and
 * reports when it ends. PlayMovie points the component at the file, turns off the other cameras,
 * shortens the Saver auto-hide interval and starts loading. Update checks every frame: once a
 * loaded movie is no longer playing, it calls Stop. Stop restores the interval and the cameras and
 * fires the finish callback at most once. The isMovieLoaded flag is the state that links these
 * steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class AVProMoviePlayback : MonoBehaviour, IMoviePlayback
{
	public AVProWindowsMediaMovie movie;
	private	AudioSource			movieAudioSource;
    protected MovieFinishedEventHandler onFinished;
    protected string				movieName;
	
	private List<Camera>	movieDisabledCams = new List<Camera>();
	protected bool			isMovieLoaded;
	protected	float		saveAutoHideInterval;
	
    public AudioSource MovieAudioSource
    {
        get
        {
			// This falls back lazily to the main camera's audio source. PlayMovie resets the field
			// to null, so the fallback is looked up again for each movie.
			if (movieAudioSource == null) 	movieAudioSource = Camera.main.audio;
			return movieAudioSource;
        }
        set { movieAudioSource = value; }
    }

    public bool IsPlaying
    {
        get { return movie.IsPlaying; }
    }

    public void PlayMovie(string movieName, bool canSkip = true, MovieFinishedEventHandler onFinished = null)
    {
 		this.movieName = movieName;
        this.onFinished = onFinished;
		movie._folder	= Application.streamingAssetsPath;
		// For the name "Splash", the file opened is "Splash.wmv.bin" in the streaming assets
		// folder.
		movie._filename	= movieName + ".wmv.bin";
		isMovieLoaded = true;
		movieAudioSource = null;
        
        InitCameras();
        // The saved interval is only restored in Stop, so every PlayMovie needs a matching Stop.
        saveAutoHideInterval = Saver.Instance.AutoHideInterval;
        Saver.Instance.AutoHideInterval = 2f;
        
		movie.LoadMovie(true);

	}

    public void Stop(bool sendSignal = true)
    {
        isMovieLoaded = false;
        Saver.Instance.AutoHideInterval = saveAutoHideInterval;
		DoneCameras();
		
		
		movie.Stop();
        if (sendSignal && onFinished != null)
        {
            OnFinished(movieName, MovieFinishStatus.OK);
        }
        
	}

    protected void OnFinished(string movieName, MovieFinishStatus status)
	{
        if (onFinished != null)
        {
			// The handler is cleared before it is invoked, so a second Stop, or a handler that
			// calls Stop again, does not fire the callback twice.
			MovieFinishedEventHandler tmp = onFinished;
			onFinished = null;
			tmp(movieName, status);
		}
	}

	// Handle cameras
	protected void InitCameras()
	{
		movieDisabledCams.Clear();
            
        Camera[] cameras = Camera.allCameras;
		foreach (Camera cam in cameras)
		{
			// Only cameras that are enabled now are recorded, so DoneCameras turns back on exactly
			// these and leaves cameras that were already off untouched. A camera on a GameObject
			// named CleanCamera always stays on.
			if  (cam.enabled  && cam.gameObject.name != "CleanCamera")
			{
                	movieDisabledCams.Add(cam);
            	cam.enabled = false;
            }
		}
	}
	
	protected void DoneCameras()
	{
        foreach (Camera cam in movieDisabledCams)
        {
            cam.enabled = true;
        }
		movieDisabledCams.Clear();
	}


    void Update()
    {
        if (isMovieLoaded && !IsPlaying)
        {
            // Clearing the flag first keeps Update from calling Stop again on later frames.
            isMovieLoaded = false;
            Stop();
        }
    }

}
