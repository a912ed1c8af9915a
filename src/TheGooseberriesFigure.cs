/*
 * Animates a figure built from separate right-arm, head and leg Animation components, and plays
 * its attack and hit effects. The first instance to initialise becomes the static Instance. In
 * single-player only, a note reaching the perfect zone triggers random arm and head moves, and a
 * bonus score plays the head's Disapproval clip. LateUpdate returns any part whose clip has ended
 * to Idle. ReleaseAttack and ReleaseHit show the current Special effect, play it, hide it after
 * its clip length, and step to the next entry in rotation. They return that length so the caller
 * can wait for it.
 */
using UnityEngine;

public class TheGooseberriesFigure : MonoBehaviour, IFigure
{
	bool initialized = false;
	
	public Animation rightArmAnimation;
	public Animation headAnimation;
	public Animation legAnimation;

	private readonly string[] rightArmAnimationName = {
			"Idle", 
			"MoveNormalLow", 
			"MoveNormalMedium", 
			"MoveNormalHigh", 
			"MoveSlideLow", 
			"MoveSlideMedium", 
			"MoveSlideHigh",
			"Damage"
		};

	private readonly string[] headAnimationName = {
			"Idle", 
			"MoveRight",
			"MoveLeft",  
			"Disapproval",
			"Damage"
		};

	private readonly string[] legAnimationName = {
			"Idle",
			"Damage"
		};


	private int randomArmAnimation;
	private int randomHeadAnimation;
	
	public 	Special[] Attacks;
	public 	Special[] Hits;

	private int currentAttack = 0;
	private int currentHit = 0;

	
	//instance
	
	private static TheGooseberriesFigure instance = null;
	
	public static TheGooseberriesFigure Instance {
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// Once instance is set, later figures return early and never become the Instance.
	/// </summary>
	public void Initialize()
	{
		if (initialized) return;
		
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
		
		// All effects start hidden and are shown only by ReleaseAttack or ReleaseHit; an empty
		// array simply skips the loop.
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
		// Only single-player reacts to note and score events.
		if (Saver.Instance.peer != Enums.Peer.None)
		    return;
		
		Note.PerfectZoneReached += NoteCaught;
		ScoreEmitter.BonusScore += ChopinBonusScore;
	}

	// Static events outlive the figure, so its handlers go with it.
	private void OnDestroy()
	{
		Note.PerfectZoneReached -= NoteCaught;
		ScoreEmitter.BonusScore -= ChopinBonusScore;
	}
	
	private void NoteCaught ()
	{ 
		PlayRightArmRandomAnimation();
		PlayHeadRandomAnimation();
	}

	private void ChopinBonusScore ()
{	
		// Index 3 of headAnimationName is Disapproval.
		headAnimation.Play(headAnimationName[3]);
	}

	private void PlayRightArmRandomAnimation()
	{
		// The integer Random.Range upper bound is exclusive. Range(1, 7) picks 1 to 6, which skips
		// Idle at 0 and Damage at 7.
		randomArmAnimation = Random.Range(1, rightArmAnimationName.Length-1);
		rightArmAnimation.CrossFade(rightArmAnimationName[randomArmAnimation], 0.1f);
	}


	private void PlayHeadRandomAnimation()
	{
		// Range(1,3) yields 1 or 2, which is MoveRight or MoveLeft.
		randomHeadAnimation =Random.Range(1,3);
		headAnimation.Play(headAnimationName[randomHeadAnimation]);
	}

	/// <summary>
	/// Each part is checked separately, so a part that finished its one-shot clip falls back to
	/// Idle while the others keep playing.
	/// </summary>
	private void LateUpdate()
		{
			// Restore idle animation
		
			if (!rightArmAnimation.isPlaying)
			{
				rightArmAnimation.Play(rightArmAnimationName[0]);
			}
			
			if (!headAnimation.isPlaying)
			{			
				headAnimation.Play(headAnimationName[0]);
			}
			
			if (!legAnimation.isPlaying)
			{			
				legAnimation.Play(legAnimationName[0]);
			}
		}

	public float ReleaseAttack()
	{
		// An empty Attacks array throws here. currentAttack changes only in HideCurrentAttack, so
		// calling again before the hide fires replays the same entry and queues a second hide.
		Attacks[currentAttack].gameObject.SetActive(true);
		Attacks[currentAttack].animation.Play();
		// Invoke looks the method up by its name string, so renaming HideCurrentAttack needs this
		// string changed too.
		Invoke("HideCurrentAttack", Attacks[currentAttack].animation.clip.length);
		return Attacks[currentAttack].animation.clip.length;
	}
	
	public float ReleaseHit()
	{
		Hits[currentHit].gameObject.SetActive(true);
		Hits[currentHit].animation.Play();
		Invoke("HideCurrentHit", Hits[currentHit].animation.clip.length);
		return Hits[currentHit].animation.clip.length;
	}
	
	private void HideCurrentAttack()
	{
		Attacks[currentAttack].gameObject.SetActive(false);
		
		// The index wraps around, so with three entries it steps 0, 1, 2, 0.
		if (currentAttack < Attacks.Length-1)
			currentAttack++;
		else
			currentAttack = 0;
	}

	private void HideCurrentHit()
	{
		Hits[currentHit].gameObject.SetActive(false);
		
		// The index wraps around like currentAttack, so with two hits it steps 0, 1, 0.
		if (currentHit < Hits.Length-1)
			currentHit++;
		else
			currentHit = 0;
	}
	
}
