/*
 * Drives an animated figure from static game events: caught notes move a hand and piano, missed
 * notes and bonus score trigger head and front reactions, and LateUpdate puts the hands and head
 * back to Idle once they stop. Events are hooked in Start only when the save peer is None and
 * unhooked on destroy. ReleaseAttack and ReleaseHit show pooled effect objects one at a time, and
 * a scheduled hide advances each pool's index in a ring.
 */
using UnityEngine;

public class JarryFigure : MonoBehaviour, IFigure {
	public Animation				leftHandAnimation;
	public Animation				rightHandAnimation;
	public Animation				leftPianoAnimation;
	public Animation				rightPianoAnimation;
	public Animation				headAnimation;
	public Animation				frontAnimation;
	public Special[]				Attacks;
	public Special[]				Hits;

	readonly string[]				handAnimationName = { "Idle", "MoveNormalLow", "MoveNormalMedium", "MoveNormalHigh", "MoveSlideLow", "MoveSlideMedium", "MoveSlideHigh" };
	readonly string[]				pianoAnimationName = { "Move" };
	readonly string[]				headAnimationName = { "Idle", "Approval" };
	readonly string[]				frontAnimationName = { "Disapproval" };

	int								randomHand;
	int								randomHandAnimation;
	int								currentAttack;
	int								currentHit;

	/* Render manager */
	bool							initialized;

	#region RENDER_MANAGER

	private static JarryFigure instance = null;
	public static JarryFigure Instance { get { return instance; } }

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

	void Start(){
		Initialize();
		ConnectEvents();

		for (int i = 0; i < Attacks.Length; i++){
			Attacks[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < Hits.Length; i++){
			Hits[i].gameObject.SetActive(false);
		}
	}

	private void ConnectEvents(){
		if (Saver.Instance.peer != Enums.Peer.None)
			return;

		Note.PerfectZoneReached += NoteCaught;
		ScoreEmitter.BonusScore += ChopinBonusScore;
		Piano.KeyPressedIncorrectly += ChopinMissedNote;
	}

	// Static events outlive the figure, so its handlers go with it.
	private void OnDestroy() {
		Note.PerfectZoneReached -= NoteCaught;
		ScoreEmitter.BonusScore -= ChopinBonusScore;
		Piano.KeyPressedIncorrectly -= ChopinMissedNote;
	}

	private void NoteCaught()
	{
		// Random.Range with ints excludes the maximum, so this picks 0, 1 or 2 with equal chance.
		randomHand = Random.Range(0, 3);

		switch (randomHand)
		{
			// Tries the left hand, then the right, only if each is idle; when neither is idle the
			// left hand is forced.
			case 0:
				if (!PlayLeftHandRandomAnimation(false))
					if (!PlayRightHandRandomAnimation(false))
						PlayLeftHandRandomAnimation(true);
				break;
			case 1:
				if (!PlayRightHandRandomAnimation(false))
					if (!PlayLeftHandRandomAnimation(false))
						PlayRightHandRandomAnimation(true);
				break;
			// Same order as case 0, but when both hands are busy both are forced.
			case 2:
				if (!PlayLeftHandRandomAnimation(false))
					if (!PlayRightHandRandomAnimation(false))
					{
						PlayLeftHandRandomAnimation(true);
						PlayRightHandRandomAnimation(true);
					}
				break;
		}
	}


	private void ChopinMissedNote()
	{
		// Returns early while that head clip is playing, so repeated misses do not restart it.
		if (headAnimation.IsPlaying(headAnimationName[1])) return;
		headAnimation.Blend(headAnimationName[1]);
	}

	private void ChopinBonusScore()
	{
		if (frontAnimation.isPlaying) return;
		frontAnimation.Play(frontAnimationName[0]);
		// Stopping the right piano here, together with the frontAnimation check in
		// PlayRightHandRandomAnimation, keeps the right piano still while the front clip plays.
		if (rightPianoAnimation.isPlaying)
		{
			rightPianoAnimation.Stop();
		}
	}

	/// <summary>
	/// Unless forced, plays only when the left hand is in Idle and returns false otherwise, which
	/// lets NoteCaught fall through to the other hand.
	/// </summary>
	private bool PlayLeftHandRandomAnimation(bool force)
	{
		if (!force)
		{
			if (!leftHandAnimation.IsPlaying(handAnimationName[0]))
				return false;
		}
		// Starts at 1 so Idle is never chosen: with seven names the pick is 1 to 6.
		randomHandAnimation = Random.Range(1, handAnimationName.Length);
		leftHandAnimation.Play(handAnimationName[randomHandAnimation]);
		leftPianoAnimation.CrossFade(pianoAnimationName[0], 0.1f);

		return true;
	}

	private bool PlayRightHandRandomAnimation(bool force)
	{
		if (!force)
		{
			if (!rightHandAnimation.IsPlaying(handAnimationName[0]))
				return false;
		}

		randomHandAnimation = Random.Range(1, handAnimationName.Length);
		rightHandAnimation.Play(handAnimationName[randomHandAnimation]);
		if (!frontAnimation.isPlaying)
		{
			rightPianoAnimation.CrossFade(pianoAnimationName[0], 0.1f);
		}

		return true;
	}

	/// <summary>
	/// Shows the current attack effect and returns its clip length so the caller can wait it out.
	/// The index only advances when HideCurrentAttack runs after that length, so a second call
	/// before then replays the same effect.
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

		// Wraps the index: with three attacks it goes 0, 1, 2, 0.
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

		if (currentHit < Hits.Length - 1)
		{
			currentHit++;
		}
		else
		{
			currentHit = 0;
		}
	}

	/// <summary>
	/// Runs after animation updates, so any hand or head clip that ended this frame is replaced by
	/// Idle before the next note arrives.
	/// </summary>
	private void LateUpdate()
	{
		if(!leftHandAnimation.isPlaying){
			leftHandAnimation.Play(handAnimationName[0]);
		}
		if(!rightHandAnimation.isPlaying){
			rightHandAnimation.Play(handAnimationName[0]);
		}
		if(!headAnimation.IsPlaying(headAnimationName[0])){
			headAnimation.Play(headAnimationName[0]);
		}
	}
}
