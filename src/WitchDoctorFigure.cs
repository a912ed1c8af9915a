/*
 * Animates a figure built from body, head, face and arm Animation components, and plays its attack
 * and hit effects. The first instance to initialise becomes the static Instance. In single-player
 * only, a note reaching the excellent zone moves the head if it is idle and always crossfades the
 * arm to a random clip. A bonus score forces a random face clip and the body's Disapproval.
 * LateUpdate returns the head, body and arm to Idle when their clips end; the face has no such
 * reset. ReleaseAttack and ReleaseHit align, show and play the current Special effect, hide it
 * after its clip length, and advance in rotation.
 */
using UnityEngine;

public class WitchDoctorFigure : MonoBehaviour, IFigure {
	bool initialized = false;
	public Animation bodyAnimation;
	public Animation headAnimation;
	public Animation faceAnimation;
	public Animation armAnimation;
	
	public 	Special[] Attacks;
	public 	Special[] Hits;
	
	/// <summary>
	/// The last entry is what PlayBodyAnimation plays, so Disapproval must stay at the end.
	/// </summary>
	private readonly string[] bodyAnimationName = {
			"Idle", 
			"Idle2",  
			"Disapproval",
		};
	
	private readonly string[] headAnimationName = {
			"Idle", 
			"MoveLeft",  
			"MoveRight",
		};
	
	/// <summary>
	/// The face list has no Idle; the LateUpdate reset does not touch the face, so it stays on
	/// whichever clip last played.
	/// </summary>
	private readonly string[] faceAnimationName = {
			"Normal", 
			"Damage",  
			"Disapproval",
		};

	private readonly string[] armAnimationName = {
			"Idle", 
			"MoveNormalLow", 
			"MoveNormalMedium", 
			"MoveNormalHigh",
		};
	
	/// <summary>
	/// Shared by all random pickers; each one overwrites it just before using it.
	/// </summary>
	private int randomAnimation;
	private int randomAnimationComponent;
	private int currentAttack = 0;
	private int currentHit = 0;
	
	//instance
	
	private static WitchDoctorFigure instance = null;
	
	public static WitchDoctorFigure Instance {
		get
		{
			return instance;
		}
	}
	
	public void Initialize()
	{
		if (initialized) return;
		
		// Once instance is set, later figures return early and never become the Instance.
		if (Instance != null) return;
		
		instance = this;
		
		if (instance != null)
		{
			initialized = true;
		}
	}
	
	void Start () {
		
		Initialize();
		
		ConnectEvents();	
		
		// All effects start hidden and are shown only by ReleaseAttack or ReleaseHit.
		for (int i=0 ; i<Attacks.Length; i++)
		{
			Attacks[i].gameObject.SetActive(false);
		}
		
		for (int i=0 ; i<Hits.Length; i++)
		{
			Hits[i].gameObject.SetActive(false);
		}
	}
	
	
	private void ConnectEvents()
	{
		if (Saver.Instance.peer != Enums.Peer.None)
		{
			return;
		}

		// Unlike the other figures, this one listens to the excellent zone instead of the perfect
		// zone.
		Note.ExcellentZoneReached += NoteCaught;
		ScoreEmitter.BonusScore += ChopinBonusScore;
	}

	// Static events outlive the figure, so its handlers go with it.
	private void OnDestroy()
	{
		Note.ExcellentZoneReached -= NoteCaught;
		ScoreEmitter.BonusScore -= ChopinBonusScore;
	}
	
	private void NoteCaught ()
	{ 
		// The head is not forced, so it moves only when it is currently playing Idle; the arm is
		// always forced.
		PlayHeadRandomAnimation(false);
		PlayArmRandomAnimation(true);
	}
	
	/// <summary>
	/// Without force, the method does nothing and returns false unless the head is playing Idle.
	/// Otherwise Range(1,3) picks MoveLeft or MoveRight and crossfades to it over 0.2 seconds.
	/// </summary>
	private bool PlayHeadRandomAnimation(bool force) {
		
		if  (!force && 
			 !headAnimation.IsPlaying(headAnimationName[0]))
			return false;
		
		randomAnimation = Random.Range(1, headAnimationName.Length);
		headAnimation.CrossFade(headAnimationName[randomAnimation], 0.2f);
		
		return true;
	}
	
	private bool PlayFaceRandomAnimation(bool force) {
		
		if  (!force && 
			 !faceAnimation.IsPlaying(faceAnimationName[0]))
			return false;
		
		// Range(0,3) can choose index 0, Normal, so a bonus may leave the face unchanged in
		// appearance.
		randomAnimation = Random.Range(0, faceAnimationName.Length);
		faceAnimation.CrossFade(faceAnimationName[randomAnimation], 0.2f);
		
		return true;
	}
	
	private bool PlayArmRandomAnimation(bool force) {
		
		if  (!force && 
			 !armAnimation.IsPlaying(armAnimationName[0]))
			return false;
		
		// Range(0,4) includes Idle at index 0, so a caught note can crossfade the arm back to
		// Idle.
		randomAnimation = Random.Range(0, armAnimationName.Length);
		armAnimation.CrossFade(armAnimationName[randomAnimation], 0.2f);
		
		return true;
	}
	
	private void ChopinBonusScore ()
	{	
		PlayFaceRandomAnimation(true);
		PlayBodyAnimation(true);
	}
	
	private bool PlayBodyAnimation(bool force)
	{
		// Without force, nothing plays while any body clip is running, and the method returns
		// false. Length-1 selects Disapproval.
		if (!force && 
			bodyAnimation.isPlaying) 
			return false;
		
		bodyAnimation.Play(bodyAnimationName[bodyAnimationName.Length-1]);
		
		return true;
	}
	
	public float ReleaseAttack()
	{
		Attacks[currentAttack].gameObject.SetActive(true);
		// Alignment runs after activation and before the animation starts; effects without an
		// AspectAlign are played as they are.
		AspectAlign aspectAlign = Attacks[currentAttack].gameObject.GetComponent<AspectAlign>();
		if (aspectAlign != null)
			aspectAlign.Align();
		
		Attacks[currentAttack].animation.Play();
		// The method name string must match HideCurrentAttack, which also advances currentAttack.
		Invoke("HideCurrentAttack", Attacks[currentAttack].animation.clip.length);
		return Attacks[currentAttack].animation.clip.length;
	}
	
	public float ReleaseHit()
	{
		Hits[currentHit].gameObject.SetActive(true);
		AspectAlign aspectAlign = Hits[currentHit].gameObject.GetComponent<AspectAlign>();
		if (aspectAlign != null)
			aspectAlign.Align();
		
		Hits[currentHit].animation.Play();
		Invoke("HideCurrentHit", Hits[currentHit].animation.clip.length);
		return Hits[currentHit].animation.clip.length;
	}
	
	private void HideCurrentAttack()
	{
		Attacks[currentAttack].gameObject.SetActive(false);
		
		// Wraps to 0 after the last entry, so with two attacks the order is 0, 1, 0.
		if (currentAttack < Attacks.Length-1)
			currentAttack++;
		else
			currentAttack = 0;
	}
	
	private void HideCurrentHit()
	{
		Hits[currentHit].gameObject.SetActive(false);
		
		if (currentHit < Hits.Length-1)
			currentHit++;
		else
			currentHit = 0;
	}

	/// <summary>
	/// Only the head, body and arm are reset; a face clip that ends is left as it is.
	/// </summary>
	private void LateUpdate()
	{
		// Restore idle animation
		if (!headAnimation.isPlaying)
		{
			headAnimation.Play(headAnimationName[0]);
		}
		
		if (!bodyAnimation.isPlaying)
		{
			bodyAnimation.Play(bodyAnimationName[0]);
		}
		
		if (!armAnimation.isPlaying)
		{
			armAnimation.Play(armAnimationName[0]);
		}
	}
}
