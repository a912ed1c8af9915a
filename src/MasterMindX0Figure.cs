/*
 * Drives a pianist figure from static game events: a note reaching the perfect zone moves the left
 * arm and piano, a wrong key sways the right arm, and bonus score plays disapproval on the right
 * arm and face. Events are hooked in Start only when the save peer is None and unhooked on
 * destroy. LateUpdate returns the arms and piano to Idle once they stop. ReleaseAttack and
 * ReleaseHit show pooled effect objects one at a time, and a scheduled hide advances each pool's
 * index in a ring.
 */
using UnityEngine;

public class MasterMindX0Figure : MonoBehaviour, IFigure
{
	public Animation				leftArmAnimation;
	public Animation				rightArmAnimation;
	public Animation				faceAnimation;
	public Animation				pianoAnimation;
	
	readonly string[]				leftArmAnimationName = { "Idle", "MoveNormalLow", "MoveNormalMedium", "MoveNormalHigh", "MoveSlideLow", "MoveSlideMedium", "MoveSlideHigh" };
	readonly string[]				rightArmAnimationName = { "Idle", "Idle2", "Disapproval" };
	readonly string[]				faceAnimationName = { "Disapproval" };
	readonly string[]				pianoAnimationName = { "Idle", "MoveHigh", "MoveAverage", "MoveLow" };

	int								randomArmAnimation;
	int								randomPianoAnimation;

	public Special[]				Attacks;
	public Special[]				Hits;
	int								currentAttack;
	int								currentHit;

	/* Render manager */
	bool							initialized;
	
	#region RENDER_MANAGER

	private static MasterMindX0Figure instance = null;
	public static MasterMindX0Figure Instance { get { return instance; } }
	
	/// <summary>
	/// The first figure to call this becomes Instance; any later one returns early, leaving
	/// Instance unchanged and its own initialized flag false.
	/// </summary>
	public void Initialize(){
		if (initialized) return;
		if (Instance != null){
			return;
		}
		
		instance = this;
		if (instance != null){
			initialized = true;
		}
	}
	#endregion

	void Start()
	{
		Initialize();
		ConnectEvents();

		for (int i = 0; i < Attacks.Length; i++)
		{
			Attacks[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < Hits.Length; i++)
		{
			Hits[i].gameObject.SetActive(false);
		}
	}

	private void ConnectEvents()
	{
		if (Saver.Instance.peer != Enums.Peer.None)
			return;

		Note.PerfectZoneReached += NoteCaught;
		ScoreEmitter.BonusScore += ChopinBonusScore;
		Piano.KeyPressedIncorrectly += ChopinMissedNote;
	}

	// Static events outlive the figure, so its handlers go with it.
	private void OnDestroy()
	{
		Note.PerfectZoneReached -= NoteCaught;
		ScoreEmitter.BonusScore -= ChopinBonusScore;
		Piano.KeyPressedIncorrectly -= ChopinMissedNote;
	}

	private void NoteCaught()
	{
		// Unlike the idle checks in other figures, both moves are cross-faded in on every caught
		// note, cutting off any move already playing.
		PlayLeftArmRandomAnimation();
		PlayPianoRandomAnimation();
	}

	private void ChopinMissedNote()
	{
		rightArmAnimation.CrossFade(rightArmAnimationName[1], 0.1f);
	}

	private void ChopinBonusScore()
	{
		// Uses CrossFade's default fade length, unlike the 0.1 second fades elsewhere in this
		// class.
		rightArmAnimation.CrossFade(rightArmAnimationName[2]);
		faceAnimation.Play(faceAnimationName[0]);
	}

	private void PlayLeftArmRandomAnimation()
	{
		// Starts at 1 so Idle is skipped: with seven names the pick is 1 to 6.
		randomArmAnimation = Random.Range(1, leftArmAnimationName.Length);
		leftArmAnimation.CrossFade(leftArmAnimationName[randomArmAnimation], 0.1f);
	}

	private void PlayPianoRandomAnimation()
	{
		// Picks among MoveHigh, MoveAverage and MoveLow.
		randomPianoAnimation = Random.Range(1, pianoAnimationName.Length);
		pianoAnimation.CrossFade(pianoAnimationName[randomPianoAnimation], 0.1f);
	}

	/// <summary>
	/// The face has no fallback clip here, so it simply stops after Disapproval ends.
	/// </summary>
	private void LateUpdate()
	{
		if(!leftArmAnimation.isPlaying){
			leftArmAnimation.Play(leftArmAnimationName[0]);
		}
		if(!rightArmAnimation.isPlaying){
			rightArmAnimation.Play(rightArmAnimationName[0]);
		}
		if(!pianoAnimation.isPlaying){
			pianoAnimation.Play(pianoAnimationName[0]);
		}
	}

	/// <summary>
	/// Shows the current attack effect and returns its clip length so the caller can wait it out.
	/// The index only advances when HideCurrentAttack runs after that length.
	/// </summary>
	public float ReleaseAttack()
	{
		Attacks[currentAttack].gameObject.SetActive(true);
		
		AspectAlign aspectAlign = Attacks[currentAttack].gameObject.GetComponent<AspectAlign>();
		if (aspectAlign != null) aspectAlign.Align();
		
		Attacks[currentAttack].animation.Play();
		Invoke("HideCurrentAttack", Attacks[currentAttack].animation.clip.length);
		
		return Attacks[currentAttack].animation.clip.length;
	}
	
	public float ReleaseHit()
	{
		Hits[currentHit].gameObject.SetActive(true);
		
		AspectAlign aspectAlign = Hits[currentHit].gameObject.GetComponent<AspectAlign>();
		if (aspectAlign != null) aspectAlign.Align();
		
		Hits[currentHit].animation.Play();
		Invoke("HideCurrentHit", Hits[currentHit].animation.clip.length);
		
		return Hits[currentHit].animation.clip.length;
	}
	
	private void HideCurrentAttack()
	{
		Attacks[currentAttack].gameObject.SetActive(false);
		
		// Wraps the index back to 0 after the last attack.
		if (currentAttack < Attacks.Length - 1)
		{
			currentAttack++;
		}
		else
		{
			currentAttack = 0;
		}
	}
	
	private void HideCurrentHit()
	{
		Hits[currentHit].gameObject.SetActive(false);
		
		// Wraps the index back to 0 after the last hit.
		if (currentHit < Hits.Length - 1)
		{
			currentHit++;
		}
		else
		{
			currentHit = 0;
		}
	}
}
