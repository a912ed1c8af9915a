/*
 * Animates a figure that reacts, in single-player sessions only, to notes reaching the perfect
 * zone and to bonus scores, using random arm, head and shoe clips. LateUpdate returns any stopped
 * part except the console to its idle clip. Attacks and hits are shown, played and hidden after
 * their clip length, then advanced round-robin.
 */
using UnityEngine;

public class OtakuFigure : MonoBehaviour, IFigure
{
	private bool initialized;
	public Animation rightArmAnimation;
	public Animation headAnimation;
	public Animation shoeAnimation;
	public Animation consoleAnimation;

	public Special[] Attacks;
	public Special[] Hits;

	private readonly string[] rightArmAnimationName = new string[] {"Idle", "MoveNormalLow", "MoveNormalMedium", "MoveNormalHigh", "MoveSlideLow", "MoveSlideMedium", "MoveSlideHigh"};
	private readonly string[] headAnimationName = new string[] {"Idle", "MoveRight", "MoveLeft", "Disapproval", "Damage"};
	private readonly string[] shoeAnimationName = new string[] {"Idle", "MoveHigh", "MoveLow"};
	private readonly string[] consoleAnimationName = new string[] {"Damage", "Disapproval"};

	private int randomArmAnimation;
	private int randomHeadAnimation;
	private int randomShoeAnimation;

	private int currentAttack;
	private int currentHit;
	
	private static OtakuFigure instance = null;
	
	public static OtakuFigure Instance {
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

		for (int i = 0; i < Attacks.Length; i++) {
			Attacks[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < Hits.Length; i++) {
			Hits[i].gameObject.SetActive(false);
		}
	}

	private void ConnectEvents() {
		// Two-player sessions connect no reactions.
		if (Saver.Instance.peer != Enums.Peer.None) return;

		Note.PerfectZoneReached += NoteCaught;

		ScoreEmitter.BonusScore += ChopinBonusScore;
	}

	// Static events outlive the figure, so its handlers go with it.
	private void OnDestroy() {
		Note.PerfectZoneReached -= NoteCaught;
		ScoreEmitter.BonusScore -= ChopinBonusScore;
	}

	private void NoteCaught() {
		PlayRightArmRandomAnimation();
		PlayHeadRandomAnimation();
		PlayShoeRandomAnimation();
	}

	private void ChopinMissedNote() {
	}
	
	/// <summary>
	/// Plays the Disapproval clip on both the console and the head, replacing whatever the head was
	/// playing.
	/// </summary>
	private void ChopinBonusScore() {
		consoleAnimation.Play(consoleAnimationName[1]);
		headAnimation.Play(headAnimationName[3]);
	}
	
	private void PlayRightArmRandomAnimation() {
		// Random.Range(1, 6) returns 1 to 5, so neither Idle nor MoveSlideHigh at index 6 is
		// picked here.
		randomArmAnimation = Random.Range(1, rightArmAnimationName.Length - 1);
		rightArmAnimation.CrossFade(rightArmAnimationName[randomArmAnimation], 0.1f);
	}
	
	private void PlayHeadRandomAnimation() {
		// Returns 1 or 2: MoveRight or MoveLeft only.
		randomHeadAnimation = Random.Range(1, 3);
		headAnimation.Play(headAnimationName[randomHeadAnimation]);
	}
	
	private void PlayShoeRandomAnimation() {
		// Returns 1 or 2: MoveHigh or MoveLow.
		randomShoeAnimation = Random.Range(1, shoeAnimationName.Length);
		shoeAnimation.CrossFade(shoeAnimationName[randomShoeAnimation], 0.1f);
	}

	/// <summary>
	/// The console is not reset here; only the arm, head and shoe return to idle.
	/// </summary>
	void LateUpdate() {
		if(!rightArmAnimation.isPlaying) {
			rightArmAnimation.Play(rightArmAnimationName[0]);
		}
		if(!headAnimation.isPlaying) {
			headAnimation.Play(headAnimationName[0]);
		}
		if(!shoeAnimation.isPlaying) {
			shoeAnimation.Play(shoeAnimationName[0]);
		}
	}

	/// <summary>
	/// Returns the clip length. HideCurrentAttack hides this same index after that time and then
	/// advances, wrapping to 0 after the last attack.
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
		Attacks[currentAttack].gameObject.SetActive(false);
		
		if(currentAttack < Attacks.Length - 1) {
			currentAttack++;
		} else {
			currentAttack = 0;
		}
	}
	/* hides current effect hit */
	private void HideCurrentHit() {
		// Hides the current hit and advances to the next one, wrapping to 0 after the last.
		Hits[currentHit].gameObject.SetActive(false);
		
		if(currentHit < Hits.Length - 1) {
			currentHit++;
		} else {
			currentHit = 0;
		}
	}
}
