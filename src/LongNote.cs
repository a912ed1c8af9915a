/*
 * Extends Note with a held note whose trail shrinks through three timed phases: catch, release and
 * drop, each run by a coroutine on Time.time. Each phase adds the time already spent in earlier
 * phases, so the whole sequence ends once their sum passes trailTime plus trailAdditionalTime.
 * Write and Read save timestamps as offsets from the current time, and Read resumes the matching
 * phase through the Continue coroutines, which skip resetting the start time. The Started flags
 * keep a phase from running twice, and Use stops any leftover coroutine before an unused note is
 * reused.
 */
using UnityEngine;
using System.Collections;

public class LongNote : Note {
	public TrailRenderer			trail;

	/// <summary>
	/// Start times of each phase; the Countdown fields hold the seconds spent in catch and release.
	/// </summary>
	float							catchTime;
	float							catchCountdown;
	float							releaseTime;
	float							releaseCountdown;
	float							dropTime;
	float							trailTime;
	readonly float					trailAdditionalTime;

	bool							released;
	/// <summary>
	/// Number of tenths of a second already scored while the note is held.
	/// </summary>
	int								catchSecond;

	readonly string					trailCatchCoroutineNameContinue = "TrailCatchCoroutineContinue";
	readonly string					trailReleaseCoroutineNameContinue = "TrailReleaseCoroutineContinue";
	readonly string					trailDropCoroutineNameContinue = "TrailDropCoroutineContinue";
	readonly string					trailCatchCoroutineName = "TrailCatchCoroutine";
	readonly string					trailReleaseCoroutineName = "TrailReleaseCoroutine";
	readonly string					trailDropCoroutineName = "TrailDropCoroutine";
	
	bool							trailCatchCoroutineStarted;
	bool							trailReleaseCoroutineStarted;
	bool							trailDropCoroutineStarted;

	
	public override void Write(GameBinaryWriter writer){
		base.Write(writer);

		// Stored relative to now so Read can rebase it: catchTime 10.0 written at Time.time 12.5
		// gives -2.5, and read back at Time.time 3.0 gives 0.5, keeping 2.5 seconds elapsed.
		writer.Write(catchTime - Time.time);
		writer.Write(catchCountdown);
		writer.Write(releaseTime - Time.time);
		writer.Write(releaseCountdown);
		writer.Write(dropTime - Time.time);
		writer.Write(trailTime);
		writer.Write(trail.enabled);
		writer.Write(trail.time);
		writer.Write(catchSecond);
	}
	
	public override void Read(GameBinaryReader reader){
		base.Read(reader);
		
		// Fields must be read in the same order Write wrote them.
		catchTime					= reader.ReadSingle() + Time.time;
		catchCountdown				= reader.ReadSingle();
		releaseTime					= reader.ReadSingle() + Time.time;
		releaseCountdown			= reader.ReadSingle();
		dropTime					= reader.ReadSingle() + Time.time;
		trailTime					= reader.ReadSingle();
		bool trailEnabled			= reader.ReadBoolean();
		trail.enabled				= trailEnabled;
		float trailCurrentTime		= reader.ReadSingle();
		catchSecond					= reader.ReadInt32();
		
		switch(noteState){
		case NoteState.Catch:
			noteAnimation.CrossFade(fastRotation, 0.2f);
			StartCoroutine(trailCatchCoroutineNameContinue);
			break;
		case NoteState.Release:
			noteAnimation.CrossFade(fastRotation, 0.2f);
			StartCoroutine(trailReleaseCoroutineNameContinue);
			break;
		case NoteState.Drop:
			StartCoroutine(trailDropCoroutineNameContinue);
			break;
		}

		// Only in the Use state is the saved trail length put back on the renderer.
		if(noteState == NoteState.Use){
			trail.enabled			= trailEnabled;
			trail.time				= trailCurrentTime;
		}
	}

	public void Use(int path, float lenght, float delta = 0){
		// Coroutines are stopped by name only for a note not currently in use, so a reused note
		// cannot carry on an old phase.
		if(!inUse){
			StopCoroutine(trailCatchCoroutineNameContinue);
			StopCoroutine(trailReleaseCoroutineNameContinue);
			StopCoroutine(trailDropCoroutineNameContinue);
			StopCoroutine(trailCatchCoroutineName);
			StopCoroutine(trailReleaseCoroutineName);
			StopCoroutine(trailDropCoroutineName);
		}

		// If the base refuses the note, none of the trail state below is reset.
		if(!base.Use(path, delta)) return;

		released				= false;

		trailTime				= lenght;
		trail.time				= trailTime;
		trail.enabled			= true;
		trail.time				= trailTime;
		
		catchTime				= 0;
		catchCountdown			= 0;
		releaseTime				= 0;
		releaseCountdown		= 0;
		dropTime				= 0;
		
		trailCatchCoroutineStarted		= false;
		trailReleaseCoroutineStarted	= false;
		trailDropCoroutineStarted		= false;

	}

	/// <summary>
	/// Sets the Drop state and leaves the base drop to the trail coroutine, which calls
	/// CallBaseDrop once the trail has run out.
	/// </summary>
	public override bool Drop(){
		if(!inUse) return false;
		noteState				= NoteState.Drop;
		StartCoroutine(trailDropCoroutineName);
		return true;
	}

	private void CallBaseDrop(){
		trail.enabled			= false;
		trail.time				= 0;
		
		trailCatchCoroutineStarted		= false;
		trailReleaseCoroutineStarted	= false;
		trailDropCoroutineStarted		= false;
		
		catchTime				= 0;
		catchCountdown			= 0;
		releaseTime				= 0;
		releaseCountdown		= 0;
		dropTime				= 0;

		base.Drop();
	}

	public override bool Catch(){
		// Scoring starts only when the base accepts the catch.
		if(!base.Catch()) return false;
		scoreEmitterInstance.ReleaseSingleScore(this, parentTransform.position, scoreZone);
		StartCoroutine(trailCatchCoroutineName);
		return true;
	}

	IEnumerator TrailCatchCoroutine(){
		if(trailCatchCoroutineStarted) yield break;
		trailCatchCoroutineStarted		= true;
		
		catchTime						= Time.time;
		catchSecond						= 0;
		while(true){
			if((catchCountdown = Time.time - catchTime) > trailTime + trailAdditionalTime) break;
			// Adds one increment per new tenth of a second held, up to trailTime: at 0.36 s
			// RoundToInt(3.6) is 4, so with catchSecond at 3 one increment is added and
			// catchSecond becomes 4.
			if (catchCountdown <= trailTime && catchSecond < Mathf.RoundToInt(catchCountdown * 10))
			{
				scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(scoreEmitterInstance.oneTenthSecondValue);
				catchSecond				= Mathf.RoundToInt(catchCountdown * 10);
			}
			yield return 0;
		}
		// Once the hold time is up the key is released as if the player let go; with the bot
		// enabled the input end is sent too.
		pianoInstance.keys[path].MarkRelease();
		if (Piano.noteEmitterInstance.enableBot){
			pianoInstance.Piano_Action(InputPhase.InputEnded, path);
		}
		Release();
	}

	/// <summary>
	/// Resumes after Read: catchTime and catchSecond already hold restored values, so they are not
	/// reset.
	/// </summary>
	IEnumerator TrailCatchCoroutineContinue(){
		if(trailCatchCoroutineStarted) yield break;
		trailCatchCoroutineStarted		= true;

		while(true){
			if((catchCountdown = Time.time - catchTime) > trailTime + trailAdditionalTime) break;
			if (catchCountdown <= trailTime && catchSecond < Mathf.RoundToInt(catchCountdown * 10))
			{
				scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(scoreEmitterInstance.oneTenthSecondValue);
				catchSecond				= Mathf.RoundToInt(catchCountdown * 10);
			}
			yield return 0;
		}
		pianoInstance.keys[path].MarkRelease();
		if (Piano.noteEmitterInstance.enableBot){
			pianoInstance.Piano_Action(InputPhase.InputEnded, path);
		}
		Release();
	}

	IEnumerator TrailReleaseCoroutine(){
		if(trailReleaseCoroutineStarted) yield break;
		trailReleaseCoroutineStarted	= true;
		
		releaseTime						= Time.time;

		noteAnimation.Blend(scaleDown);
		yield return new WaitForSeconds(noteAnimation[scaleDown].length);

		while(true){
			// Adds catchCountdown so the release phase only uses the time left after the hold.
			if((releaseCountdown = Time.time - releaseTime + catchCountdown) > trailTime + trailAdditionalTime) break;
			yield return 0;
		}
		Drop();
	}

	IEnumerator TrailReleaseCoroutineContinue(){
		if(trailReleaseCoroutineStarted) yield break;
		trailReleaseCoroutineStarted		= true;

		noteAnimation.Blend(scaleDown);
		yield return new WaitForSeconds(noteAnimation[scaleDown].length);
		
		while(true){
			if((releaseCountdown = Time.time - releaseTime + catchCountdown) > trailTime + trailAdditionalTime) break;
			yield return 0;
		}
		Drop();
	}

	IEnumerator TrailDropCoroutine(){
		if(trailDropCoroutineStarted) yield break;
		trailDropCoroutineStarted		= true;
		
		dropTime						= Time.time;
		while(true){
			// Sums all three phases, so the trail disappears exactly when the total length is used
			// up.
			if((Time.time - dropTime + catchCountdown + releaseCountdown) > trailTime + trailAdditionalTime) break;
			yield return 0;
		}
		trail.enabled			= false;
		trail.time				= 0;

		trailCatchCoroutineStarted		= false;
		trailReleaseCoroutineStarted	= false;
		trailDropCoroutineStarted		= false;
		CallBaseDrop();
	}

	IEnumerator TrailDropCoroutineContinue(){
		if(trailDropCoroutineStarted) yield break;
		trailDropCoroutineStarted		= true;

		while(true){
			if((Time.time - dropTime + catchCountdown + releaseCountdown) > trailTime + trailAdditionalTime) break;
			yield return 0;
		}
		trail.enabled			= false;
		trail.time				= 0;

		trailCatchCoroutineStarted		= false;
		trailReleaseCoroutineStarted	= false;
		trailDropCoroutineStarted		= false;
		CallBaseDrop();
	}

	/// <summary>
	/// The released flag makes this run once per use, even if both the player and the catch
	/// coroutine call it.
	/// </summary>
	public override void Release(){
		if(!inUse) return;
		if(released) return;
		released				= true;
		noteState				= NoteState.Release;
		StopCoroutine(trailCatchCoroutineName);
		StopCoroutine(trailCatchCoroutineNameContinue);
		scoreEmitterInstance.RemoveSingleScore(this);
		StartCoroutine(trailReleaseCoroutineName);
	}

	public override void EnterKey_PreGood(){
		base.EnterKey_PreGood();
	}
	
	public override void ExitKey(){
		base.ExitKey();
	}

}
