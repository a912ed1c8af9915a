/*
 * Slide note: once caught, it listens to every piano key and moves an arrow key by key in its
 * slide direction, scoring each step. The slide is released when a key is not further along, when
 * the starting key is lifted, or when 0.25 s passes with no new key. Catch starts the arrow
 * coroutine and the release timer, Piano_Input re-arms or fires that timer, and InvokeRelease
 * removes the key hooks and schedules cleanup. Write and Read save and rebuild this state from
 * elapsed times. The static moving flag is shared by all slide notes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlideNote : Note
{

    /// <summary>
    /// Time.time when the note was caught; used only to save how long ago the catch happened.
    /// </summary>
    private float catchTime;
    /// <summary>
    /// Time.time when the drop began; Write saves the elapsed time from it so Read can resume the
    /// cleanup wait.
    /// </summary>
    private float cleanTime;
    /// <summary>
    /// Static, so one flag covers every slide note: Catch sets it, InvokeRelease clears it and Read
    /// restores it.
    /// </summary>
    private static bool moving;

    /// <summary>
    /// Local position the arrow snaps back to when Drop succeeds.
    /// </summary>
    private static Vector3 arrowOrginLPosition = Vector3.zero;
    /// <summary>
    /// Fields must be written in the order Read consumes them: base data, moving, direction, path,
    /// arrow position and destination, then a tail that depends on noteState.
    /// </summary>
    public override void Write(GameBinaryWriter writer)
    {
        base.Write(writer);

        writer.Write(moving);
        writer.Write((int)(direction));
        writer.Write(arrowCurrentPath);
        writer.Write(arrowTransform.position);
        writer.Write(arrowDestinationPosition);

        switch(noteState)
        {
            case NoteState.Use:

                // Only the current direction's arrow clip is saved, as an enabled flag followed by
                // its time when it is enabled.
                switch(direction)
                {
                    case Enums.NoteSlideDirection.Left:
                        writer.Write(arrowAnimation[arrowLeft].enabled);
                        if(arrowAnimation[arrowLeft].enabled)
                        {
                            writer.Write(arrowAnimation[arrowLeft].time);
                        }
                        break;

                    case Enums.NoteSlideDirection.Right:
                        writer.Write(arrowAnimation[arrowRight].enabled);
                        if (arrowAnimation[arrowRight].enabled)
                        {
                            writer.Write(arrowAnimation[arrowRight].time);
                        }
                        break;
                }

                break;

            case NoteState.Catch:

                // This stores the seconds since the catch; Read waits out the rest of the release
                // time.
                writer.Write(Time.time - catchTime);

                break;

            case NoteState.Drop:

                // This stores seconds elapsed since the drop began; Read waits out the rest of
                // the shrink clip before cleanup.
                writer.Write(Time.time - cleanTime);

                writer.Write(noteAnimation[scaleDown].enabled);
                if(noteAnimation[scaleDown].enabled)
                {
                    writer.Write(noteAnimation[scaleDown].time);
                }

                break; 
        }
    }

    /// <summary>
    /// Reads back exactly what Write stored, then rebuilds what is not serialized: animations, key
    /// subscriptions, the arrow coroutine and pending Invoke timers.
    /// </summary>
    public override void Read(GameBinaryReader reader)
    {
        base.Read(reader);

        moving = reader.ReadBoolean();
        direction = (Enums.NoteSlideDirection)reader.ReadInt32();
        arrowCurrentPath = reader.ReadInt32();
        arrowTransform.transform.position = reader.ReadVector3();
        arrowDestinationPosition = reader.ReadVector3();

        switch(noteState)
        {
            case NoteState.Use:

                if(reader.ReadBoolean())
                {
                    switch(direction)
                    {
                        case Enums.NoteSlideDirection.Left:
                            // Play comes first, then the time is set and Sample applies the saved
                            // frame at once.
                            arrowAnimation.Play(arrowLeft);
                            arrowAnimation[arrowLeft].time = reader.ReadSingle();
                            arrowAnimation.Sample();
                            break;

                        case Enums.NoteSlideDirection.Right:
                            arrowAnimation.Play(arrowRight);
                            arrowAnimation[arrowRight].time = reader.ReadSingle();
                            arrowAnimation.Sample();
                            break;
                    }
                }

                break;

            case NoteState.Catch:
                arrowAnimation.Stop();
                // A caught note must listen to key input again, as it does after Catch.
                ConnectPianoKeysDelegates();
                UpdateArrowPosition(Note.pianoInstance.keys[arrowCurrentPath].brodcastCollider);

                float caughtFor = reader.ReadSingle();
                catchTime = Time.time - caughtFor;
                // Example: a note caught 0.1 s before saving gets 0.25 - 0.1 = 0.15 s before
                // release.
                float releaseDelay = invokeReleaseTime - caughtFor;
                // The delay is clamped to at least 0.1 s, so a release time already used up still
                // gives a short wait, never an instant release.
                if(releaseDelay < 0.1f)
                {
                    releaseDelay = 0.1f;
                }

                // Started by name so that InvokeRelease can stop it with StopCoroutine and the
                // same name.
                StartCoroutine(arrowPositionCoroutineName);
                Invoke(invokeRealeaseMethodName, releaseDelay);
                break;

            case NoteState.Drop:

                float droppingFor = reader.ReadSingle();
                cleanTime = Time.time - droppingFor;
                // Example: a 0.5 s shrink clip saved 0.2 s into the drop leaves 0.3 s before
                // cleanup; the same 0.1 s floor applies.
                float cleanDelay = noteAnimation[scaleDown].length - droppingFor;
                if (cleanDelay < 0.1f)
                {
                    cleanDelay = 0.1f;
                }

                // Removing a handler that was never added has no effect, so no check is needed for
                // whether Catch ran.
                DisconnectPianoKeysDelegates();

                noteAnimation.Play(scaleDown);
                if (reader.ReadBoolean())
                {
                    noteAnimation[scaleDown].time = reader.ReadSingle();
                    noteAnimation.Sample();
                }
                Invoke(cleanObjectMethodName, cleanDelay);
                break;
        }
    }

    /// <summary>
    /// True while any slide note is caught and not yet released.
    /// </summary>
    public static bool Moving
    {
        get { return moving; }
    }

    /// <summary>
    /// Runs the base Use; only if that succeeds does it record the direction and starting path and
    /// play that direction's arrow clip.
    /// </summary>
    public void Use (int path, Enums.NoteSlideDirection slideDirection, float delta)
    {
        if (!Use(path, delta)) return;

        direction = slideDirection;
        arrowCurrentPath = path;

        switch (direction)
        {
            case Enums.NoteSlideDirection.Left:
                arrowAnimation.Play(arrowLeft);
                break;

            case Enums.NoteSlideDirection.Right:
                arrowAnimation.Play(arrowRight);
                break;
        }
    }

    /// <summary>
    /// After the base drop succeeds, stops the arrow clip and returns the arrow to its origin
    /// position.
    /// </summary>
    public override bool Drop()
    {
        if (!base.Drop()) return false;

        arrowAnimation.Stop();
        arrowTransform.localPosition = arrowOrginLPosition;

        return true;
    }

    /// <summary>
    /// Starts the slide: sets the shared moving flag, subscribes to every key, aims the arrow at
    /// the caught key and spawns the score. It then starts the 0.25 s release timer, which later
    /// key presses re-arm.
    /// </summary>
    public override bool Catch()
    {
        if (!base.Catch()) return false;

        moving = true;

        arrowAnimation.Stop();
        ConnectPianoKeysDelegates();
        UpdateArrowPosition(Note.pianoInstance.keys[path].brodcastCollider);

        Note.scoreEmitterInstance.ReleaseSingleScore(this, parentTransform.position, scoreZone);
		// With the bot on, the score is raised based on the caught path: by path for a left slide
		// and by 6 - path for a right one, so path 2 gives 2 or 4.
		if (Piano.noteEmitterInstance.enableBot)
		{
			switch (direction)
			{
				case Enums.NoteSlideDirection.Left:
					Note.scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(path);
					break;
				case Enums.NoteSlideDirection.Right:
					Note.scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(6 - path);
					break;
			}
		}
        // Recorded so Write can save how long the note has been caught.
        catchTime = Time.time;

        StartCoroutine(arrowPositionCoroutineName);
        Invoke(invokeRealeaseMethodName, invokeReleaseTime);
        return true;
    }

    /// <summary>
    /// Runs once per frame while the note is in use, easing the arrow toward
    /// arrowDestinationPosition.
    /// </summary>
    private IEnumerator ArrowPositionCoroutine()
    {
        while (inUse)
        {
            // Move toward Destination
            arrowTransform.position = Vector3.Lerp(arrowTransform.position, arrowDestinationPosition, Time.deltaTime * 10f);

            for (int i = 0; i < Note.pianoInstance.keys.Length; i++)
            {
                if (Note.pianoInstance.keys[i].IsPressed) break;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Aims the arrow at a key: x and z come from the key's stored position, and y stays at the
    /// arrow's current height. The lookup throws if the collider is missing from
    /// pianoKeysPositionDict.
    /// </summary>
    private void UpdateArrowPosition(BroadcastCollider brodcastCollider)
    {
        arrowDestinationPosition.x = pianoKeysPositionDict[brodcastCollider].x;
        arrowDestinationPosition.y = arrowTransform.position.y;
        arrowDestinationPosition.z = pianoKeysPositionDict[brodcastCollider].z;
    }

    /// <summary>
    /// Each call adds another subscription, so calling it twice without
    /// DisconnectPianoKeysDelegates makes Piano_Input run twice per event.
    /// </summary>
    private void ConnectPianoKeysDelegates()
    {
        for (int i = 0; i < Note.pianoInstance.keys.Length; i++)
        {
            Note.pianoInstance.keys[i].brodcastCollider.Input += Piano_Input;
        }
    }

    private void DisconnectPianoKeysDelegates()
    {
        for (int i = 0; i < Note.pianoInstance.keys.Length; i++)
        {
            Note.pianoInstance.keys[i].brodcastCollider.Input -= Piano_Input;
        }
    }

    /// <summary>
    /// Map each key's collider to its path index and its position; Piano_Input and
    /// UpdateArrowPosition need every key to be present.
    /// </summary>
    public static Dictionary<BroadcastCollider, int> pianoKeysBrodcastColliderDict;
    public static Dictionary<BroadcastCollider, Vector3> pianoKeysPositionDict;

    public Animation arrowAnimation;
    public Transform arrowTransform;

    private Enums.NoteSlideDirection direction;
    private int                 arrowCurrentPath;

    private Vector3 arrowDestinationPosition;

    protected string arrowLeft = "ArrowLeft";
    protected string arrowRight = "ArrowRight";
    /// <summary>
    /// These strings must match the method names exactly, because StartCoroutine, StopCoroutine,
    /// Invoke and CancelInvoke look the methods up by name.
    /// </summary>
    private readonly string arrowPositionCoroutineName = "ArrowPositionCoroutine";
    private readonly string invokeRealeaseMethodName = "InvokeRelease";
    /// <summary>
    /// Seconds the player has to reach the next key before the note releases itself.
    /// </summary>
    private float invokeReleaseTime = 0.25f;
    void Piano_Input(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if(inputPhase == InputPhase.InputFocusOn)
        {
            // Any new key touch cancels the pending timeout first; the timeout is re-armed only if
            // the touch advances the slide.
            CancelInvoke(invokeRealeaseMethodName);

            switch (direction)
            {
                case Enums.NoteSlideDirection.Left:
                    // A left slide accepts only a lower path index. Example: from path 4, touching
                    // key 3 moves the arrow to 3 and scores, while touching key 4 or 5 releases at
                    // once.
                    if (pianoKeysBrodcastColliderDict[brodcastCollider] < arrowCurrentPath)
                    {
                        arrowCurrentPath = pianoKeysBrodcastColliderDict[brodcastCollider];
                        UpdateArrowPosition(brodcastCollider);                        
						Note.scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(Note.scoreEmitterInstance.oneKeyValue);
                    }
                    else
                    {
                        InvokeRelease();
                        return;
                    }
                    break;

                case Enums.NoteSlideDirection.Right:
                    // Mirror of the left case: only a higher path index advances the slide.
                    if (pianoKeysBrodcastColliderDict[brodcastCollider] > arrowCurrentPath)
                    {
                        arrowCurrentPath = pianoKeysBrodcastColliderDict[brodcastCollider];
                        UpdateArrowPosition(brodcastCollider);
						Note.scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(Note.scoreEmitterInstance.oneKeyValue);
                    }
                    else
                    {
                        InvokeRelease();
                        return;
                    }
                    break;
            }

            Invoke(invokeRealeaseMethodName, invokeReleaseTime);
        }
        else if (inputPhase == InputPhase.InputEnded)
        {
            // Only lifting the key the note was caught on ends the slide; lifting any other key is
            // ignored.
            if(pianoKeysBrodcastColliderDict[brodcastCollider] == path)
            {
                CancelInvoke(invokeRealeaseMethodName);
                InvokeRelease();
            }
        }
    }

    /// <summary>
    /// Ends a caught slide unless the note is no longer in use. It unhooks the keys, stops the
    /// arrow coroutine, blends in the shrink clip, removes the score and schedules cleanup for when
    /// the clip ends. It then reports the starting path's input as ended to the piano.
    /// </summary>
    private void InvokeRelease()
    {
        if (!inUse) return;

        noteState = NoteState.Drop;
        moving = false;

        DisconnectPianoKeysDelegates();

        StopCoroutine(arrowPositionCoroutineName);

        noteAnimation.Blend(scaleDown);
        Note.scoreEmitterInstance.RemoveSingleScore(this);

        // Recorded so that a save during this wait can resume the remaining cleanup delay.
        cleanTime = Time.time;
        Invoke(cleanObjectMethodName, noteAnimation[scaleDown].length);

        Note.pianoInstance.Piano_Action(InputPhase.InputEnded, path);
    }

    public override void Release()
    {
        if (!inUse) return;

    }

    public override void EnterKey_PreGood()
    {
        base.EnterKey_PreGood();
    }

    public override void ExitKey()
    {
        base.ExitKey();
    }
}
