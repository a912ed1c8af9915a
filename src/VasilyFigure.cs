/*
 * Animates a figure built from five Animation components (right arm, left arm, head, shoe and a
 * front overlay) and plays its attack and hit effects. The first instance to initialise becomes
 * the static Instance. In single-player only, a note reaching the perfect zone crossfades both
 * arms and the shoe to random moves and plays a random head move. A bonus score instead puts the
 * right arm and front overlay into Disapproval. That bonus pose is cleared together: a new note,
 * or the end of the head or front clip, sets the front back to Idle and cuts a right-arm
 * Disapproval back to Idle. ReleaseAttack and ReleaseHit align, show and play the current Special
 * effect, hide it after its clip length, and step to the next entry in rotation.
 */
using UnityEngine;

public class VasilyFigure : MonoBehaviour, IFigure
{
	bool initialized = false;
	
	public Animation rightArmAnimation;
	public Animation leftArmAnimation;
	public Animation headAnimation;
	public Animation shoeAnimation;
	public Animation frontAnimation;

	/// <summary>
	/// Disapproval must stay the last entry, because the bonus, the random pick and the idle checks
	/// all reach it through Length-1.
	/// </summary>
	private readonly string[] rightArmAnimationName = {
			"Idle", 
			"MoveNormalLow", 
			"MoveNormalMedium", 
			"MoveNormalHigh", 
			"MoveSlideLow", 
			"MoveSlideMedium", 
			"MoveSlideHigh",	
			"Disapproval"
		};

	/// <summary>
	/// This list has no reserved last entry, so its random pick uses the full length.
	/// </summary>
	private readonly string[] leftArmAnimationName = {
			"Idle",
			"MoveNormalLow", 
			"MoveNormalMedium", 
			"MoveNormalHigh", 
			"MoveSlideLow", 
			"MoveSlideMedium", 
			"MoveSlideHigh"
		};

	/// <summary>
	/// Damage at index 3 is never chosen by the Range(1,3) head pick.
	/// </summary>
	private readonly string[] headAnimationName = {
			"Idle", 
			"MoveRight",
			"MoveLeft",  
			"Damage"
		};

	/// <summary>
	/// Range(1,3) picks index 1 or 2, which is MoveHigh or MoveLow.
	/// </summary>
	private readonly string[] shoeAnimationName = {
			"Idle", 
			"MoveHigh",
			"MoveLow"
		};	

	private readonly string[] frontAnimationName = {
		    "Idle",
			"Disapproval"
		};
	
	
	private int randomArmAnimation;
	private int randomHeadAnimation;
	private int randomShoeAnimation;
	
	public 	Special[] Attacks;
	public 	Special[] Hits;

	private int currentAttack = 0;
	private int currentHit = 0;

	
	//instance
	
	private static VasilyFigure instance = null;
	
	public static VasilyFigure Instance {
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
		// As in the other figures, only single-player reacts to note and score events.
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
		PlayArmRandomAnimation();
		PlayHeadRandomAnimation();
		PlayShoeRandomAnimation();
	}

	private void ChopinBonusScore ()
	{	
		// CrossFade to the last entry, Disapproval, over 0.1 seconds, while the front overlay
		// plays its Disapproval.
		rightArmAnimation.CrossFade(rightArmAnimationName[rightArmAnimationName.Length-1], 0.1f);		
		frontAnimation.Play(frontAnimationName[1]);
	}

	private void PlayArmRandomAnimation()
	{
		// The upper bound is exclusive, so Disapproval, the last entry, is kept for the bonus.
		randomArmAnimation = Random.Range(1, rightArmAnimationName.Length-1);
		rightArmAnimation.CrossFade(rightArmAnimationName[randomArmAnimation], 0.1f);
		
		// Range(1,7) here picks 1 to 6, so MoveSlideHigh is possible for the left arm.
		randomArmAnimation = Random.Range(1, leftArmAnimationName.Length);
		leftArmAnimation.CrossFade(leftArmAnimationName[randomArmAnimation], 0.1f);
	}

	private void PlayHeadRandomAnimation()
	{
		// A caught note ends any bonus pose first: the front returns to Idle and a right arm still
		// in Disapproval is reset. This replaces the arm crossfade that NoteCaught has just
		// started.
		frontAnimation.Play(frontAnimationName[0]);
		
		if (rightArmAnimation.IsPlaying(rightArmAnimationName[rightArmAnimationName.Length-1]))
		{
						rightArmAnimation.Play(rightArmAnimationName[0]);
		}
		
		// Yields 1 or 2, which is MoveRight or MoveLeft.
		randomHeadAnimation = Random.Range(1,3);
		headAnimation.Play(headAnimationName[randomHeadAnimation]);
	}

	private void PlayShoeRandomAnimation()
	{
		randomShoeAnimation = Random.Range(1,3);
		shoeAnimation.CrossFade(shoeAnimationName[randomShoeAnimation],0.1f);
	}
	
	private void LateUpdate()
		{
			// Restore idle animation
		
			if (!rightArmAnimation.isPlaying)
			{
				rightArmAnimation.Play(rightArmAnimationName[0]);
			}
			
			if (!leftArmAnimation.isPlaying)
			{
				leftArmAnimation.Play(leftArmAnimationName[0]);
			}
			
			// The head ending also clears the bonus pose, which keeps the front overlay and the
			// right arm from staying in Disapproval.
			if (!headAnimation.isPlaying)
			{
				frontAnimation.Play(frontAnimationName[0]);
				
				if (rightArmAnimation.IsPlaying(rightArmAnimationName[rightArmAnimationName.Length-1]))
				{
						rightArmAnimation.Play(rightArmAnimationName[0]);
				}
				
				headAnimation.Play(headAnimationName[0]);
			}
			
			if (!shoeAnimation.isPlaying)
			{			
				shoeAnimation.Play(shoeAnimationName[0]);
			}
			
			// When the front Disapproval clip finishes, the right arm's Disapproval is cut at the
			// same moment, so both parts leave the pose together.
			if (!frontAnimation.isPlaying)
			{
				frontAnimation.Play(frontAnimationName[0]);
				
				if (rightArmAnimation.IsPlaying(rightArmAnimationName[rightArmAnimationName.Length-1]))
				{
						rightArmAnimation.Play(rightArmAnimationName[0]);
				}
			}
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
		// The method name string must match HideCurrentAttack. currentAttack changes only there,
		// so a second call before it fires replays the same entry.
		Invoke("HideCurrentAttack", Attacks[currentAttack].animation.clip.length);
		return Attacks[currentAttack].animation.clip.length;
	}
	
	public float ReleaseHit()
	{
		Hits[currentHit].gameObject.SetActive(true);

		// Hits are aligned in the same way as attacks, right after activation.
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
		
		// Wraps to 0 after the last entry, so the effects play in a fixed cycle.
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
}
