/*
 * A keyframe that, when started, marks the intro movie of stageToLoadName as available and plays
 * the stageIntroName movie, unless dontPlayIntro is set, in which case only the flag is reset.
 * Update keeps returning true while the movie plays and returns false once the finish callback or
 * Stop clears isPlaying. If no movie was started, it returns false at once.
 */
using UnityEngine;

public class VersusMovieKeyFrame : IAnimateKeyFrame
{
    public int Id;
    public bool isPlaying;
    public string stageToLoadName;
    public string stageIntroName;
    
    public VersusMovieKeyFrame(int id, string stageToLoadName, string stageIntroName)
    {
        Id = id;
        this.stageToLoadName = stageToLoadName;
        this.stageIntroName = stageIntroName;
    }
    
	public bool Update()
    { 		
		if(isPlaying == false)
			return false;
		return isPlaying;
    }

    public void Start()
    {
		// Cleared first so a restarted keyframe doesn't keep the state of an earlier run.
		isPlaying = false;
		
		string qureyMovieName = string.Empty;
		if(string.IsNullOrEmpty(stageToLoadName) == false)
			Saver.Instance.SetMovieAvailability(stageToLoadName, Enums.LevelMovie.Intro, true);
		if(string.IsNullOrEmpty(stageIntroName) == false)
		{
			// dontPlayIntro suppresses a single intro and is reset afterwards, so the next start
			// plays the movie again.
			if(Saver.Instance.dontPlayIntro == false)
				qureyMovieName = (this.stageIntroName);
			else
                Saver.Instance.dontPlayIntro = false;				
		}

		// A platform without movie playback skips the movie.
		if(string.IsNullOrEmpty(qureyMovieName) == false && Saver.Instance.MoviePlayback != null)
		{
			isPlaying = true;
			Saver.Instance.MoviePlayback.PlayMovie(qureyMovieName, true, MovieFinishedPlaying);
		}
    }
	
	private void MovieFinishedPlaying(string movieName, MovieFinishStatus status)
	{
		// The finish status is ignored; any ending lets Update return false.
		isPlaying = false;
	}

    public void Stop()
    {
        if (Saver.Instance.MoviePlayback != null)
            Saver.Instance.MoviePlayback.Stop(true);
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
