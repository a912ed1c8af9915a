// Stand-in for AVPro Windows Media's movie component (a movie player plugin that no package
// registry serves). There is no video decoder here: a movie is opened, timed and stopped, and
// nothing is drawn or heard.
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the movie file _folder/_filename from a successful LoadMovie(true) until Stop, or until
/// its length has passed in game time. With no decoder, the length is the file's text when that
/// is a number of seconds, else 1 second.
/// </summary>
public class AVProWindowsMediaMovie : MonoBehaviour
{
    const float DefaultLength = 1f;

    public string _folder;
    public string _filename;

    bool isPlaying;
    float length;
    float position;

    public bool IsPlaying
    {
        get { return isPlaying; }
    }

    /// <summary>
    /// A missing file fails to load with a warning naming it, and nothing plays.
    /// </summary>
    public bool LoadMovie(bool autoPlay)
    {
        Stop();
        string path = Path.Combine(_folder ?? string.Empty, _filename ?? string.Empty);
        if (!File.Exists(path))
        {
            Debug.LogWarning("AVProWindowsMediaMovie: cannot load movie, no file at '" + path + "'");
            return false;
        }
        if (!float.TryParse(File.ReadAllText(path).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out length) || length <= 0f)
        {
            length = DefaultLength;
        }
        isPlaying = autoPlay;
        return true;
    }

    public void Stop()
    {
        isPlaying = false;
        position = 0f;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        position += Time.deltaTime;
        isPlaying = position < length;
    }
}
