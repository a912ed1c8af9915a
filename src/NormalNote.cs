/*
 * Extends Note for a note that shrinks and clears itself after being caught. Catch blends in the
 * ScaleDown clip, reports the score and schedules Drop for when the clip ends. The save support
 * adds how long the note has been caught and where ScaleDown stands. With that, a reloaded caught
 * note can finish shrinking and drop on time.
 */
using UnityEngine;

public class NormalNote : Note {
	
	private float cleanTime;
	
	/// <summary>
	/// Writes after the base fields, in the order Read expects, and only in the Catch state. First
	/// the seconds since catch, then whether ScaleDown is running and, if so, its time.
	/// </summary>
	public override void Write(GameBinaryWriter writer) {
		base.Write(writer);

		switch (noteState) {
		case NoteState.Catch:
			writer.Write(Time.time-cleanTime);
			
			writer.Write(noteAnimation[scaleDown].enabled);
			if(noteAnimation[scaleDown].enabled) {
				writer.Write(noteAnimation[scaleDown].time);
			}
			break;
		}
	}
	
	public override void Read(GameBinaryReader reader) {
		base.Read(reader);
		
		// Mirrors Write. Rebuilding cleanTime from the saved elapsed time keeps the caught
		// duration across a load.
		switch (noteState) {
		case NoteState.Catch:
			float caughtFor = reader.ReadSingle();
			cleanTime = Time.time - caughtFor;
			
			noteAnimation.Play(scaleDown);
			bool noteAnimationPlaying = reader.ReadBoolean();
			if(noteAnimationPlaying) {
				noteAnimation[scaleDown].time = reader.ReadSingle();
			}
			else {
				// A clip that was no longer running is placed at its end, and Sample applies that
				// pose at once.
				noteAnimation[scaleDown].normalizedTime = 1;
			}
			noteAnimation.Sample();
			
			// Drop waits out the rest of the clip, and never less than 0.1 s after loading.
			float cleanDelay = noteAnimation[scaleDown].length - caughtFor;
			if(cleanDelay < 0.1f) cleanDelay = 0.1f;
			Invoke(cleanObjectMethodName, cleanDelay);
			break;
		}
	}
	
	public override bool Use (int path, float delta = 0) {		
		return base.Use(path, delta);
	}
	
	public override bool Drop() {
		if (!base.Drop()) return false;
		return true;
	}
	
	/// <summary>
	/// The base Catch must succeed first, which requires the note to be in use. Drop is scheduled
	/// through the cleanObjectMethodName string after the full ScaleDown length. When the bot is
	/// on, it also sends input end on the note's path.
	/// </summary>
	public override bool Catch() {
		if (!base.Catch()) return false;		
		
		noteAnimation.Blend(scaleDown);
		cleanTime = Time.time;
		Invoke(cleanObjectMethodName, noteAnimation[scaleDown].length);
		scoreEmitterInstance.ReleaseSingleScore(this, parentTransform.position, scoreZone);
        scoreEmitterInstance.RemoveSingleScore(this);
        if (Piano.noteEmitterInstance.enableBot) pianoInstance.Piano_Action(InputPhase.InputEnded, path);

		return true;
	}
	
	public override void Release() {
		if(!inUse) return;
	}
	
	public override void EnterKey_PreGood() {
		base.EnterKey_PreGood();
	}
	
	public override void ExitKey() {
		base.ExitKey();
	}
}
