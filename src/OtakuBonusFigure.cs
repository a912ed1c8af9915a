/*
 * Animates a bonus figure that reacts, in single-player sessions only, to notes reaching the
 * excellent zone and to bonus scores, using random clips for the arms, head and whole figure.
 * LateUpdate puts idle arms back into their idle clip. ReleaseAttack and ReleaseHit show the
 * current effect object, play it, and hide it after its clip length, then move round-robin to the
 * next effect. The first instance to initialize claims the static Instance.
 */
using UnityEngine;

public class OtakuBonusFigure : MonoBehaviour, IFigure
{
	private bool initialized;

	public Animation otakuBonusFigureAnimation;
	public Animation bodyAnimation;
	public Animation headAnimation;
	public Animation leftArmAnimation;
	public Animation rightArmAnimation;

	public Special[] Attacks;
	public Special[] Hits;

	private readonly string[] otakuBonusFigureAnimationName = new string[] {"Rise0", "Rise1", "Rise2"};
	private readonly string[] bodyAnimationName = new string[] {"Special"};
	/// <summary>
	/// Index 0 is the idle clip in the head and arm lists; higher indices are reactions.
	/// </summary>
	private readonly string[] headAnimationName = new string[] {"Idle", "Disapproval0", "Disapproval1", "Disapproval2"};
	private readonly string[] armAnimationName = new string[] {"Idle", "Move0", "Move1", "Move2"};
	
	private int randomAnimation;
	private int randomAnimationComponent;

	private int currentAttack;
	private int currentHit;
	
	private static OtakuBonusFigure instance = null;

	public static OtakuBonusFigure Instance {
		get { return instance;}
	}
	
	public void Initialize() {
		if(initialized) return;
		if(Instance!=null) return;
		instance=this;
		
		if(instance!=null)
			initialized=true;
	}

	void Start(){
		Initialize();
		ConnectEvents();
		
		// Effects stay hidden until ReleaseAttack or ReleaseHit shows them.
		for (int i = 0; i < Attacks.Length; i++) {
			Attacks[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < Hits.Length; i++) {
			Hits[i].gameObject.SetActive(false);
		}
	}

	private void ConnectEvents() {
		// No reactions are wired in two-player sessions.
		if (Saver.Instance.peer != Enums.Peer.None) return;

		Note.ExcellentZoneReached += NoteCaught;

		ScoreEmitter.BonusScore += ChopinBonusScore;
	}

	// Static events outlive the figure, so its handlers go with it.
	private void OnDestroy() {
		Note.ExcellentZoneReached -= NoteCaught;
		ScoreEmitter.BonusScore -= ChopinBonusScore;
	}

	private void NoteCaught() {
		PlayLeftArmRandomAnimation(false);
		PlayRightArmRandomAnimation(false);

		PlayRandomOtakuBonusFigureAnimation(false);
		PlayHeadRandomAnimation(false, 2);
	}

	/// <summary>
	/// Without force, an arm reacts only while its idle clip plays, so a running move is not cut
	/// off. The pick can be Idle itself, because Random.Range(0, 4) returns 0 to 3.
	/// </summary>
	private bool PlayLeftArmRandomAnimation(bool force) {
		if(!force) {
			if(!leftArmAnimation.IsPlaying(armAnimationName[0])) {
				return false;
			}
		}
		randomAnimation = Random.Range(0, armAnimationName.Length);
		leftArmAnimation.CrossFade(armAnimationName[randomAnimation], 0.2f);
		return true;
	}

	private bool PlayRightArmRandomAnimation(bool force) {
		if(!force) {
			if(!rightArmAnimation.IsPlaying(armAnimationName[0])) {
				return false;
			}
		}
		randomAnimation = Random.Range(0, armAnimationName.Length);
		rightArmAnimation.CrossFade(armAnimationName[randomAnimation], 0.2f);
		return true;
	}

	/// <summary>
	/// Without force, any rise clip that is already playing blocks a new one.
	/// </summary>
	private bool PlayRandomOtakuBonusFigureAnimation(bool force) {
		if(!force) {
			if(otakuBonusFigureAnimation.isPlaying) {
				return false;
			}
		}
		randomAnimation = Random.Range(0, otakuBonusFigureAnimationName.Length);
		otakuBonusFigureAnimation.CrossFade(otakuBonusFigureAnimationName[randomAnimation], 0.2f);
		return true;
	}

	private void ChopinBonusScore() {
		// Returns 0 or 1. On 0 the body clip is tried, with Disapproval0 as the fallback when the
		// body is busy; on 1 Disapproval0 is forced.
		randomAnimationComponent = Random.Range(0, 2);
		
		switch (randomAnimationComponent) {
			case 0:
				if(!PlayBodyAnimation(false)) {
					PlayHeadRandomAnimation(false, 1);
				}
				break;
			case 1:
				PlayHeadRandomAnimation(true, 1);
				break;
		}
	}

	private bool PlayBodyAnimation(bool force) {
		if(!force) {
			if(bodyAnimation.isPlaying) {
				return false;
			}
		}
		bodyAnimation.Play(bodyAnimationName[0]);
		return true;
	}
	/// <summary>
	/// animationNr 0 picks a random clip from indices 1 to 3; any other number names the clip
	/// directly, so 2 is Disapproval1. Without force, only Disapproval0 or Disapproval1 playing
	/// blocks the call.
	/// </summary>
	private bool PlayHeadRandomAnimation(bool force, int animationNr) {
		if(!force) {
			if(headAnimation.IsPlaying(headAnimationName[1]) || headAnimation.IsPlaying(headAnimationName[2])) {
				return false;
			}
		}

		if(animationNr == 0) {
			randomAnimation = Random.Range(1, headAnimationName.Length);
			headAnimation.Blend(headAnimationName[randomAnimation]);
		} else {
			headAnimation.Blend(headAnimationName[animationNr]);
		}
		return true;
	}
	
	/// <summary>
	/// Returns the clip length so the caller can wait it out. HideCurrentAttack hides the same
	/// index after that time, then advances to the next attack, wrapping to 0 after the last.
	/// </summary>
	public float ReleaseAttack() {
		Attacks[currentAttack].gameObject.SetActive(true);
		
		AspectAlign aspectAlignScript = Attacks[currentAttack].gameObject.GetComponent<AspectAlign>();
		if(aspectAlignScript != null) {
			aspectAlignScript.Align();
		}
		
		Attacks[currentAttack].animation.Play();
		
		Invoke("HideCurrentAttack", Attacks[currentAttack].animation.clip.length);
		
		return Attacks[currentAttack].animation.clip.length;
	}
	
	public float ReleaseHit() {
		Hits[currentHit].gameObject.SetActive(true);
		
		AspectAlign aspectAlignScript = Hits[currentHit].gameObject.GetComponent<AspectAlign>();
		if(aspectAlignScript != null) {
			aspectAlignScript.Align();
		}
		
		Hits[currentHit].animation.Play();

		Invoke("HideCurrentHit", Hits[currentHit].animation.clip.length);
		
		return Hits[currentHit].animation.clip.length;
	}
	/* hides current special attack */
	private void HideCurrentAttack() {
		// Wraps round-robin: with 3 attacks the index goes 0, 1, 2, 0.
		Attacks[currentAttack].gameObject.SetActive(false);
		
		if(currentAttack < Attacks.Length - 1) {
			currentAttack++;
		} else {
			currentAttack = 0;
		}
	}
	/* hides current effect hit */
	private void HideCurrentHit() {
		Hits[currentHit].gameObject.SetActive(false);
		
		if(currentHit < Hits.Length - 1) {
			currentHit++;
		} else {
			currentHit = 0;
		}
	}

	/// <summary>
	/// Arms that have stopped go back to Idle every frame, so a move returns to idle when it ends.
	/// </summary>
	void LateUpdate() {
		if(!rightArmAnimation.isPlaying) {
			rightArmAnimation.Play(armAnimationName[0]);
		}
		if(!leftArmAnimation.isPlaying) {
			leftArmAnimation.Play(armAnimationName[0]);
		}
	}
}
