/*
 * Scene settings that BaseMoviePlayback.Start copies when it finds this component: camera, movie
 * and texture sizes, audio source, and the parent and local transform for the movie quad.
 */
using UnityEngine;

public class MovieConfig : MonoBehaviour
{
    public string defaultLayerMaskName;
    public Camera usedCamera;
    public int movieWidth = 854;
    public int movieHeight = 480;
    public int textureWidth = 1024;
    public int textureHeight = 1024;
    public AudioSource movieTextureAudioSource;

	public Transform parent;

	public Vector3 pos = Vector3.zero;
	public Quaternion rot = Quaternion.identity;
	public Vector3 scale = Vector3.one;

	void Start ()
	{
	
	}
    }
