/*
 * Drives an animated character that reacts to play and shows attack and hit effects. In
 * single-player, its handlers for perfect-zone notes and bonus scores play random or fixed clips
 * on its arm, head and shoe. LateUpdate then puts any part that has stopped back on its Idle clip.
 * ReleaseAttack and ReleaseHit each show one Special from their array, play it and return the clip
 * length. An Invoke later hides that Special and moves the matching index to the next entry,
 * wrapping to zero. A single static instance is kept, set by the first figure to initialize.
 */
using UnityEngine;

public class MasterMindX1Figure : MonoBehaviour, IFigure {
	
	private bool initialized = false;
	
	public Animation leftArmAnimation, rightArmAnimation, headAnimation;
	public Animation shoeAnimation;
	
	public Animation ipadAnimation;
	
	private int randomArmAnimation, randomHeadAnimation, randomShoeAnimation;
	
	public Special[] Attacks;
	public Special[] Hits;

	/// <summary>
	/// Index of the next Attacks and Hits entry. Each one moves forward only when the matching hide
	/// runs, so a second release before then replays the same entry.
	/// </summary>
	private int currentAttack, currentHit;
	
	/// <summary>
	/// Index 0 of each name array is the Idle clip that LateUpdate falls back to. The random
	/// pickers start at 1, so they never choose it.
	/// </summary>
	private readonly string[] leftArmAnimationName = new string[] {"Idle", "Dissaproval"};
	private readonly string[] rightArmAnimationName = new string[] {"Idle", "MoveNormalLow", "MoveNormalMedium", "MoveNormalHigh", "MoveSlideLow", "MoveSlideMedium", "MoveSlideHigh"};
	private readonly string[] headAnimationName = new string[] {"Idle", "MoveRight", "MoveLeft", "Dissaproval", "Damage"};
	private readonly string[] shoeAnimationName = new string[] {"Idle", "MoveHigh", "MoveLow"};
	private readonly string[] ipadAnimationName = new string[] {"Idle", "Damage"};
	

	private static MasterMindX1Figure instance = null;
	
	public static MasterMindX1Figure Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// The first figure to call this becomes the shared instance. A later figure returns at the
	/// second check without setting its own initialized flag, so it keeps trying and keeps
	/// returning.
	/// </summary>
	public void Initialize() {
		if(initialized) return;
		
		if(Instance != null) return;
		instance = this;
		
		if(instance != null) initialized = true;
	}	


	/// <summary>
	/// Initialize runs before the events are connected. Every Special is then hidden so that none
	/// shows until it is released.
	/// </summary>
	private void Start () {
		
		Initialize();
        ConnectEvents();
		
		for(int i=0; i<Attacks.Length; i++) Attacks[i].gameObject.SetActive(false);
		for(int i=0; i<Hits.Length; i++) Hits[i].gameObject.SetActive(false);
	}
	
    private void ConnectEvents() {
        // Handlers are attached only in single-player, so the figure never reacts otherwise.
        // Note.Awake clears PerfectZoneReached, so any Note that wakes after this runs drops the
        // NoteCaught handler.
        if (Saver.Instance.peer == Enums.Peer.None) {
            Note.PerfectZoneReached += new Note.PerfectZoneReachedEventHandler(NoteCaught);
            ScoreEmitter.BonusScore += new ScoreEmitter.BonusScoreEventHandler(ChopinBonusScore);
        }
    }

    // Static events outlive the figure, so its handlers go with it.
    private void OnDestroy() {
        Note.PerfectZoneReached -= new Note.PerfectZoneReachedEventHandler(NoteCaught);
        ScoreEmitter.BonusScore -= new ScoreEmitter.BonusScoreEventHandler(ChopinBonusScore);
    }

	/// <summary>
	/// Each perfect-zone note sets the right arm, head and shoe going at once, each with its own
	/// random clip.
	/// </summary>
	private void NoteCaught() {
		PlayRightArmRandomAnimation();
		PlayHeadRandomAnimation();
		PlayShoeRandomAnimation();
	}

	private void ChopinMissedNote() {
	}
	
	/// <summary>
	/// Picks by fixed index: index 1 of the left arm names and index 3 of the head names are both
	/// the Dissaproval clip.
	/// </summary>
	private void ChopinBonusScore() {
		leftArmAnimation.CrossFade(leftArmAnimationName[1], 0.1f);
		
		headAnimation.CrossFade(headAnimationName[3], 0.1f);
	}

	private void PlayRightArmRandomAnimation() {
		// Unity's integer Random.Range leaves out its upper bound. With 7 names this gives 1 to 6,
		// so any move clip but never Idle.
		randomArmAnimation = Random.Range(1, rightArmAnimationName.Length);
		
		rightArmAnimation.CrossFade(rightArmAnimationName[randomArmAnimation], 0.1f);
	}
	
	private void PlayHeadRandomAnimation() {
		// The bounds give 1 or 2 only, so the head plays MoveRight or MoveLeft and never
		// Dissaproval or Damage.
		randomHeadAnimation = Random.Range(1, 3);
		
		headAnimation.Play(headAnimationName[randomHeadAnimation]);
	}
	
	private void PlayShoeRandomAnimation() {
		// With 3 shoe names the result is 1 or 2, giving MoveHigh or MoveLow.
		randomShoeAnimation = Random.Range(1, shoeAnimationName.Length);
		
		shoeAnimation.CrossFade(shoeAnimationName[randomShoeAnimation], 0.1f);
	}
	
	/// <summary>
	/// Runs after the frame's animation calls. Any part that is no longer playing is restarted on
	/// its Idle clip, so finished one-shot clips settle back to idle.
	/// </summary>
	private void LateUpdate() {
		if(!leftArmAnimation.isPlaying) leftArmAnimation.Play(leftArmAnimationName[0]);
		if(!rightArmAnimation.isPlaying) rightArmAnimation.Play(rightArmAnimationName[0]);
		if(!headAnimation.isPlaying) headAnimation.Play(headAnimationName[0]);
		if(!shoeAnimation.isPlaying) shoeAnimation.Play(shoeAnimationName[0]);
		if(!ipadAnimation.isPlaying) ipadAnimation.Play(ipadAnimationName[0]);
	}
	
	/// <summary>
	/// Attacks must hold at least one entry. The Special is activated before it is aligned and
	/// played, so that its AspectAlign, if present, can run. The same clip length both times the
	/// hide and goes back to the caller.
	/// </summary>
	public float ReleaseAttack() {
		Attacks[currentAttack].gameObject.SetActive(true);
		
		AspectAlign alignComponent = Attacks[currentAttack].gameObject.GetComponent<AspectAlign>();
		if(alignComponent != null) alignComponent.Align();
		
		//play attack
		Attacks[currentAttack].animation.Play();
		
		Invoke("HideCurrentAttack", Attacks[currentAttack].animation.clip.length);
		return Attacks[currentAttack].animation.clip.length;
	}
	
	/// <summary>
	/// Works like ReleaseAttack on the Hits array and its own index.
	/// </summary>
	public float ReleaseHit() {
		Hits[currentHit].gameObject.SetActive(true);
		
		AspectAlign alignComponent = Hits[currentHit].gameObject.GetComponent<AspectAlign>();
		if(alignComponent != null) alignComponent.Align();
		
		//play hit
		Hits[currentHit].animation.Play();
		
		Invoke("HideCurrentHit", Hits[currentHit].animation.clip.length);
		return Hits[currentHit].animation.clip.length;
	}
	
	/// <summary>
	/// Hides the shown attack, then steps the index in a cycle. With 3 attacks it goes 0, 1, 2, 0.
	/// </summary>
	private void HideCurrentAttack() {
		Attacks[currentAttack].gameObject.SetActive(false);
		if(currentAttack < Attacks.Length-1) currentAttack++;
		else currentAttack = 0;
	}

	private void HideCurrentHit() {
		Hits[currentHit].gameObject.SetActive(false);
		if(currentHit < Hits.Length-1) currentHit++;
		else currentHit = 0;
	}

}
