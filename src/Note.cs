/*
 * Base class for a note that moves along one of seven path clips, lights a lens flare by score
 * zone and can be saved and restored. Use starts the note on a path. The zone methods set
 * scoreZone and the flare colour, and EnterKey_PreGood also registers the note with the key on its
 * path. Catch and Drop end its run, and Drop returns it to its origin so Use can take it again.
 * Perfect and PreExcellent raise static events, and Write and Read handle the same fields in the
 * same order so subclasses can append theirs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Note : MonoBehaviour, ISaveGameSupport {
	
	public enum NoteState {
		Unused,
		Use,
		Catch,
		Drop,
		ConnectDelegate,
		Release
	}
	
	public delegate void PerfectZoneReachedEventHandler();

    public delegate void ExcellentZoneReachedEventHandler();

	public static event PerfectZoneReachedEventHandler PerfectZoneReached;
    public static event ExcellentZoneReachedEventHandler ExcellentZoneReached;
	
	protected static Vector3 parentOrginLPosition = Vector3.zero, noteOrginLScale = Vector3.one, noteOrginLRotation = Vector3.zero;

    /// <summary>
    /// Holds flare colours for the three zones only. InitializeAfterLoad skips any other zone.
    /// </summary>
    private static Dictionary<Enums.ScoreZone, Color> lanceFlareColorDict = new Dictionary<Enums.ScoreZone, Color> { { Enums.ScoreZone.Good, Color.green }, { Enums.ScoreZone.Excellent, Color.blue }, { Enums.ScoreZone.Perfect, Color.red } };

	protected NoteState noteState = NoteState.Unused;
	
	public static Piano pianoInstance;
	public static ScoreEmitter scoreEmitterInstance;
	
	public Animation parentAnimation, noteAnimation;
	
	public Transform parentTransform, noteTransform;
	public LensFlare lanceFlareComponent;
	
	protected bool inUse;
	protected int path;
	protected Enums.ScoreZone scoreZone;

	/// <summary>
	/// Clip names indexed by path, so path must be 0 to 6.
	/// </summary>
	protected readonly string[] movePath = new string[] {"0", "1", "2", "3", "4", "5", "6"};
	protected readonly string cleanObjectMethodName = "Drop", slowRotation = "SlowRotation", fastRotation = "FastRotation", scaleDown = "ScaleDown";
	
	#region ISaveGameSupport implementation
	
	public virtual bool CanWrite ()
	{
		return true;
	}
	
	/// <summary>
	/// Read takes these values in exactly this order, and subclass data comes after them. A flag
	/// comes before each optional block. The path clip's time is stored while it runs; otherwise
	/// the raw position, rotation and scale are stored.
	/// </summary>
	public virtual void Write(GameBinaryWriter writer) {
		writer.Write((int)noteState);
		writer.Write(inUse);
		writer.Write((int)scoreZone);
		writer.Write(path);

		if(lanceFlareComponent != null) {
			writer.Write(true);
			writer.Write(lanceFlareComponent.brightness);
			writer.Write(lanceFlareComponent.color);
		}
		else writer.Write(false);
		
		bool parentAnimationPlaying = parentAnimation[movePath[path]].enabled;
		writer.Write(parentAnimationPlaying);
		if (parentAnimationPlaying) {
			writer.Write(parentAnimation[movePath[path]].time);
		}
		else {
			writer.Write(parentTransform.position);
			writer.Write(parentTransform.transform.rotation);
			writer.Write(parentTransform.transform.localScale);
		}
		writer.Write(noteAnimation[slowRotation].enabled);
		if (noteAnimation[slowRotation].enabled) {
			writer.Write(noteAnimation[slowRotation].time);
		}

		if(noteState == NoteState.Unused && DebuggerLog.GlobalLog) Debug.LogWarning("Unused detected", this);
	}
	
	/// <summary>
	/// When the flare flag is true, lanceFlareComponent must exist on the loading note. Sample
	/// applies each restored clip time to the pose right away.
	/// </summary>
	public virtual void Read(GameBinaryReader reader) {
		noteState = (NoteState)reader.ReadInt32();
		inUse = reader.ReadBoolean();
		scoreZone = (Enums.ScoreZone)reader.ReadInt32();
		path = reader.ReadInt32();
		
		bool lanceFlareExists = reader.ReadBoolean();
		if(lanceFlareExists) {
			lanceFlareComponent.brightness = reader.ReadSingle();
			lanceFlareComponent.color = reader.ReadColor();
		}
	
		bool parentAnimationPlaying = reader.ReadBoolean();
		if (parentAnimationPlaying) {
			parentAnimation.Play(movePath[path]);
			parentAnimation[movePath[path]].time = reader.ReadSingle();
			parentAnimation.Sample();
		}
		else {
			parentTransform.position = reader.ReadVector3();
			parentTransform.rotation = reader.ReadQuaternion();
			parentTransform.localScale = reader.ReadVector3();
		}
		
		bool noteAnimationPlaying = reader.ReadBoolean();
		if (noteAnimationPlaying) {
			noteAnimation.Play(slowRotation);
			noteAnimation[slowRotation].time = reader.ReadSingle();
			noteAnimation.Sample();
		}
	}
	
	/// <summary>
	/// Resets the flare colour to match the restored zone.
	/// </summary>
	public virtual void InitializeAfterLoad() {
        if (lanceFlareColorDict.ContainsKey(scoreZone)) lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
	}
	
	#endregion
	
	/// <summary>
	/// Setting the events to null removes every subscriber, including those added by other objects.
	/// </summary>
	private void Awake() {
		//disconnect for safety
		if(PerfectZoneReached != null) PerfectZoneReached = null;
        if (ExcellentZoneReached != null) ExcellentZoneReached = null;
	}

    protected virtual void Start()
    {
        ScoreEmitter.ReleaseBonusNote += new ScoreEmitter.ReleaseBonusNoteEventHandler(ReleaseBonusNote);
    }

    /// <summary>
    /// Every note receives this static event, so each one checks that it is the target before
    /// releasing its bonus note at its own position.
    /// </summary>
    private void ReleaseBonusNote(Note note, int score)
    {
        if (!this.Equals(note)) return;

        Piano.noteEmitterInstance.ReleaseBonusNote(parentTransform.localPosition, score);
    }

	public bool InUse {
		get { 
			return inUse;
		}
	}
	
	/// <summary>
	/// Returns false when the note is already in use. The path clip is rewound and then moved
	/// forward by delta seconds, and Sample applies the pose before the next frame.
	/// </summary>
	public virtual bool Use(int path, float delta = 0) {
		if(inUse) return false;
		noteState = NoteState.Use;

		inUse = true;
		this.path = path;

		parentAnimation.Rewind(movePath[path]);
		parentAnimation.Play(movePath[path]);
		parentAnimation[movePath[path]].time = delta;
		parentAnimation.Sample();
		
		noteAnimation.Play(slowRotation);
		return true;
	}
	
	/// <summary>
	/// Returns false on a note that is not in use, so a scheduled Drop after a reset is ignored.
	/// The flare, animations and transforms return to their static origins: zero position, unit
	/// scale and zero rotation.
	/// </summary>
	public virtual bool Drop() {
		if(!inUse) return false;

		inUse = false;
		noteState = NoteState.Unused;

		lanceFlareComponent.brightness = 0;
		lanceFlareComponent.color = lanceFlareColorDict[Enums.ScoreZone.Good];
		
		parentAnimation.Stop();
		noteAnimation.Stop();
		
		parentTransform.localPosition = parentOrginLPosition;

		noteTransform.localScale = noteOrginLScale;
		noteTransform.localEulerAngles = noteOrginLRotation;
		return true;
	}
	
	/// <summary>
	/// Counts the catch, stops movement along the path and crossfades the note to fast rotation.
	/// </summary>
	public virtual bool Catch() {
		if(!inUse) return false;
		noteState = NoteState.Catch;

		NoteEmitter.gameUIInstance.IncreaseCaughtNoteAmount();
		
		parentAnimation.Stop();
		noteAnimation.CrossFade(fastRotation, 0.2f);
		return true;
	}
	
	public virtual void Release() {
	}
	
	/// <summary>
	/// Switches the flare on at brightness 10 in Good colour and adds the note to the key on its
	/// path.
	/// </summary>
	public virtual void EnterKey_PreGood() {
		scoreZone = Enums.ScoreZone.Good;
		lanceFlareComponent.brightness = 10;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
				
		pianoInstance.keys[path].AddNote(this);
	}
	
	public void PreExcellent() {
		scoreZone = Enums.ScoreZone.Excellent;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
			
		//invoke event
		if(ExcellentZoneReached != null) ExcellentZoneReached();
	}
	
	/// <summary>
	/// When the bot is on, it sends input end and then input begin on the note's path, so the key
	/// is released and pressed again.
	/// </summary>
	public void Perfect() {
		scoreZone = Enums.ScoreZone.Perfect;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];

		if(PerfectZoneReached != null) PerfectZoneReached();
		if (Piano.noteEmitterInstance.enableBot)
        {
            pianoInstance.Piano_Action(InputPhase.InputEnded, path);
            pianoInstance.Piano_Action(InputPhase.InputBegan, path);
        }

	}

    public void PostExcellent()
    {
        scoreZone = Enums.ScoreZone.Excellent;
        lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
    }

	public void PostGood() {
		scoreZone = Enums.ScoreZone.Good;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
	}
	
	/// <summary>
	/// Turns the flare off. When the key reports that it removed this note, the score multiplier is
	/// reset.
	/// </summary>
	public virtual void ExitKey() {
		if(!inUse) return;
		lanceFlareComponent.brightness = 0;
		
		if(pianoInstance.keys[path].RemoveNote(this)) {
			scoreEmitterInstance.ResetMultiplier();
		}
	}
}
