/*
 * A BaseMoviePlayback whose IsPlaying always returns false, which makes the inherited Stop do
 * nothing.
 */
using UnityEngine;

public class TextureMoviePlayback : BaseMoviePlayback
{
    public override bool IsPlaying
    {
        get { return false; }
    }
}
