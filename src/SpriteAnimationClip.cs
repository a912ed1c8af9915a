/*
 * Serializable record of one frame-animation clip: its name, frame names, loop index, length and
 * frame rate.
 */
using UnityEngine;

[System.Serializable]
public class SpriteAnimationClip
{
	public string clipName;
	public string[] frames;
	public int loopIndex;
	public float length;
	public float fps;
}
