using UnityEngine;

/// <summary>
/// Movie playback of one platform; onFinished is told once when the movie ends or is stopped.
/// </summary>
public interface IMoviePlayback
{
	bool IsPlaying { get; }
	void PlayMovie(string movieName, bool canSkip = true, MovieFinishedEventHandler onFinished = null);
	void Stop(bool sendSignal = true);
}
