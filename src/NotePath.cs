/*
 * Holds a note path's key points and its shake animation. PlayShakeAnimation can keep the shake
 * replaying each frame until StopShakeAnimation is called. A save stores only whether the shake
 * state is enabled and, if it is, its time.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class NotePath : MonoBehaviour, ISaveGameSupport
{
	public LineRenderer lineRenderer;
	public Transform[] bezierPathPoints;
	public Transform enterKey_PreGood;
	public Transform preExcellent;
	public Transform perfect;
	public Transform postExcellent;
	public Transform postGood;
	public Transform exitKey;
	public Transform endPath;

	public Animation animationComponent;
	private static readonly string shakeAnimation = "Shake";

	private bool loopAnimation;

	public void PlayShakeAnimation(bool loop){
		if(loop)
			loopAnimation = true;
		animationComponent.Play(shakeAnimation);
	}
	public void StopShakeAnimation() {
		loopAnimation = false;
	}

	/// <summary>
	/// Restarts the shake when it ends while looping is on. Stopping only clears the flag, so a
	/// running shake plays to its end.
	/// </summary>
	private void LateUpdate(){
		if(loopAnimation){
			if(!animationComponent.isPlaying)	{
				animationComponent.Play(shakeAnimation);
			}
		}
	}

	public bool CanWrite() { return true; }
	public void Write(GameBinaryWriter writer) { 
		writer.Write (animation [shakeAnimation].enabled);
		if (animation [shakeAnimation].enabled) {
			writer.Write (animation [shakeAnimation].time);
		}
	}
	public void Read(GameBinaryReader reader) { 
		if (reader.ReadBoolean ()) {
			animation.Play(shakeAnimation);
			animation[shakeAnimation].time = reader.ReadSingle();
			animation.Sample();
		}
	}
	public void InitializeAfterLoad() {
	}
}
