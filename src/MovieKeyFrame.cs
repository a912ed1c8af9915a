using System;
using UnityEngine;

/// <summary>
/// Plays a cut-scene by name and holds the step open until it finishes or the player skips it.
/// </summary>
public class MovieKeyFrame : IAnimateKeyFrame
{
    public int Id;
    public string movieName; //name of the movie
    public bool isPlaying; //holds whether or not the movie is playing
    private float skipTime; //time the movie will have to play before we can skip it

    public MovieKeyFrame(int id, string movieName)
    {
        Id = id;
        this.movieName = movieName;
    }

    public bool Update()
    {
        //if the movie isn't playing exit
        if (!isPlaying)
        {
            // Returning false here also ends the step when Start returned early and never began
            // playback.
            return false;
        }

        //otherwise, we need to see if the player has hit abort
        if (Time.time > skipTime)
        {
            // Skipping is only allowed once skipTime has passed, so the key press that started
            // things does not also cut the movie off.
            if (Input.anyKeyDown || Input.touchCount > 0)
            {
                Stop();
            }

        }

        //return whether or not isPlaying
        return isPlaying;
    }

    public void Start()
    {
        // Cleared first so an early return leaves the step finished on its next Update.
        isPlaying = false;

        // the movie playback manager will handle bonus movie.
        if (Application.loadedLevelName.Contains("Bonus"))
        {
            return;
        }


        // Once a player has played the Coin Rush final or main movie, they'll
        // be able to see the movies from the game selection menu.
        if (movieName.Contains("Finisher"))
        {
            Saver.Instance.SetMovieAvailability(Application.loadedLevelName,
                Enums.LevelMovie.Finisher, true);
            Saver.Instance.SetMovieAvailability(Application.loadedLevelName,
                Enums.LevelMovie.Outro, true);
        }

        if (movieName.Contains("Outro"))
        {
            Saver.Instance.SetMovieAvailability(Application.loadedLevelName,
                Enums.LevelMovie.Outro, true);
        }

        // Progress is saved before playback begins, after the movie unlock flags above are set, so
        // the save includes them.
        Saver.Instance.CloudSave(false); // save cycle state

        // Level input stays off while the movie plays; Stop turns it back on.
        TraceCollider.Instance.DisableInput();

        // Minimum amount of seconds before the movie can be skipped
        skipTime = Time.time + 1f;

        isPlaying = true;
        Saver.Instance.MoviePlayback.PlayMovie(movieName, true,
            MovieFinishedPlaying);
    }


    /// <summary>
    /// Completion callback from the playback manager; it ends the step on the next Update.
    /// </summary>
    void MovieFinishedPlaying(string movieName, MovieFinishStatus status)
    {
        isPlaying = false;
    }

    public void Stop()
    {
        //stop the movie from playing
        Saver.Instance.MoviePlayback.Stop(true);

        //enable level input if we are disabled
        if (TraceCollider.Instance.IsDisabled())
        {
            TraceCollider.Instance.EnableInput();
        }
        isPlaying = false;
    }

    public bool IsEqual(object obj)
    {
        return false;
    }

    public int GetId()
    {
        return Id;
    }

}
