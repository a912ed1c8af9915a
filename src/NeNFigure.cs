/*
 * Animates a character with arm, head and speaker parts that reacts to play and shows attack and
 * hit effects. Handlers for perfect-zone notes and bonus scores are attached only when the saved
 * peer is None. Those handlers play random or fixed clips, and LateUpdate puts each stopped part
 * back on Idle. ReleaseAttack and ReleaseHit show the current Special and return its clip length.
 * An Invoke later hides that Special and cycles the shared index. The first figure to initialize
 * becomes the static instance.
 */
using UnityEngine;

public class NeNFigure : MonoBehaviour, IFigure {

	private bool initialized = false;
	
	public Animation leftArmAnimation, headAnimation;
	public Animation speakerAnimation;
	
	private int randomArmAnimation, randomHeadAnimation, randomSpeakerAnimation;
	
	public Special[] Attacks;
	public Special[] Hits;

	private int currentAttack, currentHit;
	
	/// <summary>
	/// Index 0 is Idle and index 7 is Dissaproval. The random arm picker stays strictly between the
	/// two.
	/// </summary>
	private readonly string[] leftArmAnimationName = new string[] {"Idle", "MoveNormalLow", "MoveNormalMedium", "MoveNormalHigh", "MoveSlideLow", "MoveSlideMedium", "MoveSlideHigh", "Dissaproval"};
	private readonly string[] headAnimationName = new string[] {"Idle", "MoveRight", "MoveLeft", "Dissaproval", "Damage"};
	private readonly string[] speakerAnimationName = new string[] {"Idle", "MoveHigh", "MoveAverage", "MoveLow"};
	

	private static NeNFigure instance = null;
	
	public static NeNFigure Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// The first figure claims the shared instance. Any later one returns without marking itself
	/// initialized.
	/// </summary>
	public void Initialize() {
		if(initialized) return;
		
		if(Instance != null) return;
		instance = this;
		
		if(instance != null) initialized = true;
	}	


	private void Start () {
		
		Initialize();
        ConnectEvents();
		
		for(int i=0; i<Attacks.Length; i++) Attacks[i].gameObject.SetActive(false);
		for(int i=0; i<Hits.Length; i++) Hits[i].gameObject.SetActive(false);
	}
	
    private void ConnectEvents() {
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

	private void NoteCaught() {
		PlayLeftArmRandomAnimation();
		PlayHeadRandomAnimation();
		PlaySpeakerRandomAnimation();
	}

	private void ChopinMissedNote() {
	}
	
	/// <summary>
	/// Plays arm and head Dissaproval by fixed index, 7 and 3.
	/// </summary>
	private void ChopinBonusScore() {
		leftArmAnimation.CrossFade(leftArmAnimationName[7], 0.1f);
		
		headAnimation.Play(headAnimationName[3]);
	}

	private void PlayLeftArmRandomAnimation() {
		// The upper bound is Length - 1 = 7, which Random.Range leaves out. The result is 1 to 6,
		// one of the six move clips.
		randomArmAnimation = Random.Range(1, leftArmAnimationName.Length-1);
		
		leftArmAnimation.CrossFade(leftArmAnimationName[randomArmAnimation], 0.1f);
	}
	
	private void PlayHeadRandomAnimation() {
		// Gives 1 or 2, so the head plays MoveRight or MoveLeft.
		randomHeadAnimation = Random.Range(1, 3);
		
		headAnimation.Play(headAnimationName[randomHeadAnimation]);
	}
	
	private void PlaySpeakerRandomAnimation() {
		// With 4 names the result is 1 to 3: MoveHigh, MoveAverage or MoveLow.
		randomSpeakerAnimation = Random.Range(1, speakerAnimationName.Length);
		
		speakerAnimation.CrossFade(speakerAnimationName[randomSpeakerAnimation], 0.1f);
	}
	
	/// <summary>
	/// Restarts Idle on any part whose clip has finished.
	/// </summary>
	private void LateUpdate() {
		if(!leftArmAnimation.isPlaying) leftArmAnimation.Play(leftArmAnimationName[0]);
		if(!headAnimation.isPlaying) headAnimation.Play(headAnimationName[0]);
		if(!speakerAnimation.isPlaying) speakerAnimation.Play(speakerAnimationName[0]);
	}
	
	/// <summary>
	/// Attacks must not be empty. The returned length is the same delay used to hide the attack.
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
	/// Hides the current attack, then steps the index and wraps to 0 after the last entry.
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
