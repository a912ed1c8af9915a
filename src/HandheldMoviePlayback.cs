/*
 * Plays a movie full screen through Unity's Handheld API and calls the finish callback right after
 * the call returns. IsPlaying is never set to true, and Stop does nothing.
 */
using UnityEngine;

public class HandheldMoviePlayback : MonoBehaviour, IMoviePlayback
{
    private AudioSource movieAudioSource;
    private bool isPlaying = false;

    #region IMoviePlayback Members

    public AudioSource MovieAudioSource
    {
        get
        {
            if (movieAudioSource == null) movieAudioSource = Camera.main.audio;
            return movieAudioSource;
        }
        set { movieAudioSource = value; }
    }

    public bool IsPlaying
    {
        get { return isPlaying; }
    }

    public void PlayMovie(string movieName, bool canSkip = true, MovieFinishedEventHandler onFinished = null)
    {
        // "Splash" becomes "Splash.mp4movie". The callback receives this suffixed name.
        movieName = movieName + ".mp4movie";

        if (DebuggerLog.GlobalLog) Debug.Log("PlayFullScreenMovie: " + movieName);
        Handheld.PlayFullScreenMovie(
            movieName,
            Color.black,
            canSkip ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden);

        if (onFinished != null)	onFinished(movieName, MovieFinishStatus.OK);
    }

    public void Stop(bool sendSignal=true)
    {
        
    }
    #endregion
}
