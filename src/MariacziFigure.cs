/*
 * Drives a guitar player figure from static game events: a note reaching the excellent zone moves
 * the head and guitar, and bonus score makes the sombrero react. Events are hooked in Start only
 * when the save peer is None and unhooked on destroy. LateUpdate puts the head, guitar and
 * sombrero back to their first clip once they stop. ReleaseAttack and ReleaseHit show pooled
 * effect objects one at a time, and a scheduled hide advances each pool's index in a ring.
 */
using UnityEngine;

public class MariacziFigure : MonoBehaviour, IFigure {
	public Animation				legsAnimation;
	public Animation				bodyAnimation;
	public Animation				headAnimation;
	public Animation				guitarAnimation;
	public Animation				sombreroAnimation;
	public Special[]				Attacks;
	public Special[]				Hits;

	readonly string[]				bodyAnimationName = { "Idle", "Idle2" };
	readonly string[]				headAnimationName = { "Idle", "MoveLeft", "MoveRight" };
	readonly string[]				guitarAnimationName = { "Idle", "MoveLow", "MoveMedium", "MoveHigh" };
	readonly string[]				sombreroAnimationName = { "Normal", "Damage", "Disapproval" };
	
	int								randomAnimation;
	int								randomAnimationComponent;
	int								currentAttack;
	int								currentHit;

	/* Render manager */
	bool							initialized;

	#region RENDER_MANAGER

	private static MariacziFigure instance = null;
	public static MariacziFigure Instance { get { return instance; } }
	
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

		Note.ExcellentZoneReached += NoteCaught;
		ScoreEmitter.BonusScore += ChopinBonusScore;
	}

	// Static events outlive the figure, so its handlers go with it.
	private void OnDestroy()
	{
		Note.ExcellentZoneReached -= NoteCaught;
		ScoreEmitter.BonusScore -= ChopinBonusScore;
	}

	private void NoteCaught()
	{
		// The head moves only when it is idle, while the guitar is forced on every caught note.
		PlayHeadRandomAnimation(false);
		PlayGuitarRandomAnimation(true);
	}

	private bool PlayHeadRandomAnimation(bool force)
	{
		if (!force)
		{
			if (!headAnimation.IsPlaying(headAnimationName[0]))
				return false;
		}

		// Range excludes the maximum and starts at 1, so the head picks MoveLeft or MoveRight,
		// never Idle.
		randomAnimation = Random.Range(1, headAnimationName.Length);
		headAnimation.CrossFade(headAnimationName[randomAnimation], 0.2f);

		return true;
	}

	private bool PlayGuitarRandomAnimation(bool force)
	{
		if (!force)
		{
			if (!guitarAnimation.IsPlaying(guitarAnimationName[0]))
				return false;
		}
		
		// Picks among MoveLow, MoveMedium and MoveHigh.
		randomAnimation = Random.Range(1, guitarAnimationName.Length);
		guitarAnimation.CrossFade(guitarAnimationName[randomAnimation], 0.2f);

		return true;
	}

	private bool PlaySombreroRandomAnimation(bool force)
	{
		if (!force)
		{
			if (!sombreroAnimation.IsPlaying(sombreroAnimationName[0]))
				return false;
		}

		// Starts at 0, so the sombrero can also fall back to Normal, giving three equal choices.
		randomAnimation = Random.Range(0, sombreroAnimationName.Length);
		sombreroAnimation.CrossFade(sombreroAnimationName[randomAnimation], 0.2f);

		return true;
	}
	private void ChopinBonusScore()
	{
		PlaySombreroRandomAnimation(true);
	}
	/// <summary>
	/// Unless forced, plays the body's first clip only when nothing is playing on it.
	/// </summary>
	private bool PlayBodyAnimation(bool force)
	{
		if (!force)
		{
			if (bodyAnimation.isPlaying)
				return false;
		}
		
		bodyAnimation.Play(bodyAnimationName[0]);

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
	
	/// <summary>
	/// Same as ReleaseAttack but for the hit pool and currentHit.
	/// </summary>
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
		
		// Wraps the index: with two attacks it goes 0, 1, 0.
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
	/// Runs after animation updates, so any clip that ended this frame is replaced by the first
	/// clip of its list.
	/// </summary>
	private void LateUpdate()
	{
		if(!headAnimation.isPlaying){
			headAnimation.Play(headAnimationName[0]);
		}
		if(!guitarAnimation.isPlaying){
			guitarAnimation.Play(guitarAnimationName[0]);
		}
		if(!sombreroAnimation.isPlaying){
			sombreroAnimation.Play(sombreroAnimationName[0]);
		}
	}
}
