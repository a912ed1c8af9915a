/*
 * Lets an Animation component drive a Sprite's frame: the clip animates the float frameIndex, and
 * each LateUpdate while it plays pushes that value into the Sprite.
 */
using UnityEngine;

public class SpriteFrameAnimation : MonoBehaviour
{
	public SpriteAnimationClip[] clips;
	public float frameIndex;
	
	private Sprite sprite;
	private Animation anim;
	
	void Awake() 
	{
		sprite = GetComponent<Sprite>();
		anim = GetComponent<Animation>();
	}

	void LateUpdate()
	{
		if (anim.isPlaying)
		{
			// The cast truncates, so an animated value of 2.9 still shows frame 2.
			sprite.ChangeFrame2((int)frameIndex, Vector3.zero, false);
		}
	}
	
	void SetAnimationClip(string clipName)
	{
		for(int i=0;i<clips.Length;i++)
		{
			if (clips[i].clipName == clipName)
				return;
		}
		
		if (DebuggerLog.GlobalLog)
			Debug.LogWarning(string.Format("Sprite Animation Clip \"{0}\" not found", clipName));
	}
}
