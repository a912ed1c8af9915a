/*
 * A BaseMoviePlayback whose IsPlaying is always false, so the inherited Stop returns at once.
 */
using UnityEngine;

public class QTMoviePlayback : BaseMoviePlayback
{
    public override bool IsPlaying
    {
        get { return false; }
    }
}
