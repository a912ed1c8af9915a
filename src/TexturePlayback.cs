/*
 * Holds the same movie settings as MovieConfig, with inspector defaults for an 854x480 movie and a
 * 1024x1024 texture, and no behaviour of its own.
 */
using UnityEngine;

public class TexturePlayback : MonoBehaviour
{
    public string defaultLayerMaskName;
    public Camera usedCamera;
    public int movieWidth = 854;
    public int movieHeight = 480;
    public int textureWidth = 1024;
    public int textureHeight = 1024;
    public AudioSource movieTextureAudioSource;
}
