/*
 * Shared base for movie players that draw a movie onto this object's renderer in front of a chosen
 * camera. Start copies settings from a MovieConfig in the scene when one exists, then sizes the
 * quad with AdjustScale. PrePlayback prepares the scene: it turns off other cameras, saves the
 * culling mask, background colour and Saver auto-hide interval, blackens the background and starts
 * the audio. PostPlayback or Stop put these back and report completion through the one-shot
 * onFinished callback. moviesDict lists movie lengths in seconds.
 */
using System.Collections.Generic;
using UnityEngine;


public abstract class BaseMoviePlayback : MonoBehaviour , IMoviePlayback
{
    protected MovieFinishedEventHandler onFinished;
    protected string movieName;

    public string defaultLayerMaskName;
    public Camera usedCamera;
    /// <summary>
    /// These defaults describe an 854x480 (16:9) movie. AdjustScale uses only their ratio.
    /// </summary>
    public int movieWidth = 854;
    public int movieHeight = 480;
    public int textureWidth = 1024;
    public int textureHeight = 1024;
    //.ogv 480p 16:9, 1024x1024 texture
    public AudioSource movieTextureAudioSource;
    protected Color cameraColor;
    /// <summary>
    /// -1 sets every bit, so all layers are visible. PrePlayback replaces it with the camera's real
    /// mask.
    /// </summary>
    protected int saveCullingMask = -1;

    protected float startTime = -1f;

    //in seconds without last +1 second for black screen
    protected Dictionary<string, float> moviesDict = new Dictionary<string,float>
    {              
        {"Credits", 65.09f},
        {"FranceFinisher", 20.27f},
        {"FranceIntro", 275.54f},
        {"FranceOutro", 58.41f},
        {"IrelandFinisher", 16.94f},
        {"IrelandIntro", 164.69f},
        {"IrelandOutro", 51.69f},
        {"JamaicaFinisher", 22.38f},
        {"JamaicaIntro", 121.43f},
        {"JamaicaOutro", 26.99f},
        {"JapanFinisher", 17.43f},
        {"JapanIntro", 130.54f},
        {"JapanOutro", 37.01f},
        {"MoscowFinisher", 16.70f},
        {"MoscowIntro", 119.47f},
        {"MoscowOutro", 62.98f},
        {"NewYorkFinisher", 26.13f},
        {"NewYorkIntro", 101.23f},
        {"NewYorkOutro", 62.55f},
        {"Splash", 4.99f},
        {"Warsaw2Finisher", 20.01f},
        {"Warsaw2Intro", 100.27f},
        {"Warsaw2Outro", 137.11f},
        {"WarsawFinisher", 20.22f},
        {"WarsawIntro", 129.54f},
        {"WarsawOutro", 63.94f},
        {"WildWestFinisher", 19.09f},
        {"WildWestIntro", 286.06f},
        {"WildWestOutro", 36.65f},
        {"Buy", 18.6f},
    };

    protected Renderer movieRenderer;

    private float saveAutoHideInterval;
    private List<Camera> movieDisabledCams = new List<Camera>();

    #region --->>> IMoviePlayback Members <<<---

    /// <summary>
    /// Stop does nothing while this reports false.
    /// </summary>
    public abstract bool IsPlaying { get; }

    public AudioSource MovieAudioSource
    {
        get { return movieTextureAudioSource; }
        set { movieTextureAudioSource = value; }
    }

    public virtual void PlayMovie(string movieName, bool canSkip = true, MovieFinishedEventHandler onFinished = null)
    {
        this.onFinished = onFinished;
        this.movieName = movieName;
    }

    /// <summary>
    /// Hook called by Stop before the scene state is restored. It is empty by default.
    /// </summary>
    public virtual void OnMovieStopped()
    {

    }

    public void Stop(bool sendSignal = true)
    {
        // PostPlayback restores the same state without this check.
        if (!IsPlaying)
        {
            return;
        }
        OnMovieStopped();
        Saver.Instance.AutoHideInterval = saveAutoHideInterval;
        movieRenderer.material.mainTexture = null;
        usedCamera.backgroundColor = cameraColor;
        DoneCameras();
        usedCamera.cullingMask = saveCullingMask;
        // Unlike PostPlayback, Stop fires the callback only when sendSignal is true.
        if (sendSignal && onFinished != null)
        {
            OnFinished(movieName, MovieFinishStatus.OK);
        }

        
    }

    public virtual void OnFinished(string movieName, MovieFinishStatus status)
    {
        if (onFinished != null)
        {
            // Clearing before invoking makes the callback one-shot, even if the handler starts
            // another movie or calls Stop.
            MovieFinishedEventHandler tmp = onFinished;
            onFinished = null;
            tmp(movieName, status);
        }
    }

    #endregion

    public void Start()
    {

		Debug.Log ("PLAYBACKSTART");
		    // A MovieConfig found in the scene overrides the inspector values. Without one, the
		    // fields keep their own values.
		    MovieConfig mc = FindObjectOfType<MovieConfig>();
        if (mc != null)
        {
			defaultLayerMaskName = mc.defaultLayerMaskName;
            usedCamera = mc.usedCamera;
            movieWidth = mc.movieWidth;
            movieHeight = mc.movieHeight;
            textureWidth = mc.textureWidth;
            textureHeight = mc.textureHeight;
            AudioSource mtas = mc.movieTextureAudioSource;
            // If the config has no audio source, the audio of the object at Graphics3D/Main Camera
            // is used. If that object is missing too, the source stays null and PrePlayback and
            // PostPlayback skip audio.
            if (mtas == null)
            {
                GameObject maincamgo = GameObject.Find("Graphics3D/Main Camera");
                if (maincamgo != null)
                {
                    mtas = maincamgo.audio;
                }
            }
            movieTextureAudioSource = mtas;
            transform.parent = mc.parent;
            transform.localPosition = mc.pos;
            transform.localRotation = mc.rot;
            transform.localScale = mc.scale;
        }
        
          // The renderer is cached here because Stop and PostPlayback clear its texture, so Start
          // must have run before either of them.
          movieRenderer = renderer;
        AdjustScale();
    }


	/// <summary>
	/// Fits the quad to the orthographic view while keeping the movie's aspect ratio. The width
	/// first fills the view width, then the height follows from the ratio; if that is taller than
	/// the view, both are scaled to the view height. Example: orthographic size 5 and aspect 2 give
	/// width 20 and height 20*480/854 = 11.24. That is over 10, so adjust = 10/11.24 = 0.89, which
	/// gives width 17.79 and height 10.
	/// </summary>
	public virtual void	AdjustScale() 
		{

       
        Vector3 newScale = transform.localScale;
        newScale.x = usedCamera.orthographicSize * 2f * usedCamera.aspect;
        newScale.y = newScale.x * movieHeight / movieWidth;
        if (newScale.y > usedCamera.orthographicSize * 2f)
        {
            float adjust = (2f * usedCamera.orthographicSize) / newScale.y;
            newScale.x *= adjust;
            newScale.y = usedCamera.orthographicSize * 2f;
        }
        transform.localScale = newScale;
    }

    public virtual void PrePlayback()
    {
        InitCameras();

        saveAutoHideInterval = Saver.Instance.AutoHideInterval;
        Saver.Instance.AutoHideInterval = 2f;


        // Saved so that Stop and PostPlayback can put back the camera's layers, which
        // SetMovieLayer changes.
        saveCullingMask = usedCamera.cullingMask;

        if (movieTextureAudioSource != null)
        {
			movieTextureAudioSource.Play();
        }

        // The original colour is saved for the restore, and the background is set to black so the
        // area around the quad shows black.
        cameraColor = usedCamera.backgroundColor;
        usedCamera.backgroundColor = Color.black;

        return;

    }

    public virtual void PostPlayback()
    {
        Saver.Instance.AutoHideInterval = saveAutoHideInterval;
        usedCamera.cullingMask = saveCullingMask;
		usedCamera.backgroundColor = cameraColor;
            
		if (movieTextureAudioSource != null)
        {
			movieTextureAudioSource.Stop();
        }
        movieRenderer.material.mainTexture = null;
        DoneCameras();
        // PostPlayback always reports completion, but only if a handler is still set.
        OnFinished(movieName, MovieFinishStatus.OK);
	}

		public virtual void		SetMovieLayer() 
		{
			// Shows only the layer named Movie. If no such layer exists, NameToLayer returns -1,
			// and 1 << -1 in C# gives bit 31.
			usedCamera.cullingMask = 1 << LayerMask.NameToLayer("Movie");
		}

		// Handle cameras
		protected void InitCameras()
		{
			movieDisabledCams.Clear();
            
            Camera[] cameras = Camera.allCameras;
		    foreach (Camera cam in cameras)
		    {
			    // Unlike the AVPro player, the camera used for the movie stays enabled.
			    if  (cam != usedCamera && cam.enabled && cam.gameObject.name != "CleanCamera")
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
		// Clearing the list means a second DoneCameras call leaves the cameras alone.
		movieDisabledCams.Clear();
	    }

}
