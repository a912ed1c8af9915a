/*
 * Turns touches and bound keyboard keys into piano key presses and releases, and decides whether
 * each press caught a note. Start wires every key's collider to Piano_Input, numbers the keys,
 * publishes the key colliders and positions to the note classes and reads the keyboard bindings
 * from PlayerPrefs. Each Key keeps its own queue of notes; Press catches the oldest one, and
 * Piano_Action turns a failed press into a fake sound, a multiplier reset and the
 * KeyPressedIncorrectly event. The shared singleton and static emitters must be set before any
 * input arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Divinas/Scene/Piano")]
public class Piano : MonoBehaviour {

	public SpriteText[] Letters;

	#region structs
	[Serializable]
	public class Key {
		public int id;
		public int keyNr;
		public KeyCode keyCode;
		public BroadcastCollider brodcastCollider;
		public Animation animation;
		public MeshRenderer mesh;
		private bool pressed = false;
		private bool eventOn = false;
		private const string keyPressAnimation = "Press";
		private List<Note> notes = new List<Note>();

		/// <summary>
		/// A note already queued is logged and not added twice.
		/// </summary>
		public void AddNote(Note note) {
			if (notes.Contains(note)) {
				if (DebuggerLog.GlobalLog)
					Debug.LogWarning("Piano key duplicated");
				return;
			}

			notes.Add(note);
		}
		public bool RemoveNote(Note note) {
			if (!notes.Contains(note))
				return false;

			notes.Remove(note);
			return true;
		}
		public bool IsPressed {
			get { return pressed; }
		}
		/// <summary>
		/// Returns true when the press counts as correct. With a queued note it catches the oldest
		/// one and, if an event is on, switches it off. Without a note it succeeds while a slide
		/// note moves, or by ending a pending event. Otherwise it shakes the path and returns
		/// false.
		/// </summary>
		public bool Press() {
			pressed = true;
			animation[keyPressAnimation].speed = 1;
			animation.Play(keyPressAnimation);		

			// The path shakes in long form only when the oldest queued note is a LongNote.
			if (notes.Count > 0) {
				if (notes[0] is LongNote)
					noteEmitterInstance.PlayPathShakeAnimation(keyNr, true);
				else
					noteEmitterInstance.PlayPathShakeAnimation(keyNr, false);

			}else if (SlideNote.Moving)
				noteEmitterInstance.PlayPathShakeAnimation(keyNr, false);

			if (notes.Count > 0 && !eventOn) {
				notes[0].Catch();
				return true;
			}
			if (notes.Count > 0 && eventOn) {
				notes[0].Catch();
				SwitchEventOff();
				return true;
			}
			if (notes.Count > 0 && SlideNote.Moving) {
				notes[0].Catch();
				return true;
			}else if (SlideNote.Moving)
				return true;
			if (eventOn) {
				SwitchEventOff();
				return true;
			}

			noteEmitterInstance.PlayPathShakeAnimation(keyNr, false);
			return false;
		}
		/// <summary>
		/// A speed of -1 plays the press animation backwards to raise the key. The caught note is
		/// released and dropped only if the key was actually down.
		/// </summary>
		public void Release() {
			animation[keyPressAnimation].speed = -1;
			animation.Play(keyPressAnimation);

			if (pressed && notes.Count > 0) {
				notes[0].Release();
				RemoveNote(notes[0]);
			}

			pressed = false;
		}
		/// <summary>
		/// Drops the oldest note without playing the animation or calling the note's Release.
		/// </summary>
		public void MarkRelease() {
			pressed = false;
			if (notes.Count > 0) {
				RemoveNote(notes[0]);
				noteEmitterInstance.StopPathShakeAnimation(keyNr);
			}
		}		
		/// <summary>
		/// Calling this twice without SwitchEventOff in between throws. The key's mesh stays hidden
		/// while the event is on.
		/// </summary>
		public void SwitchEventOn() {
			if (eventOn)
				throw new UnityException("Piano.Key.eventOn");

			eventOn = true;
			mesh.enabled = false;			
		}
		public void SwitchEventOff() {
			if (!eventOn)
				throw new UnityException("!Piano.Key.eventOn");

			eventOn = false;
			mesh.enabled = true;			
		}
		public bool EventOn {
			get { return eventOn; }
		}
	}
	#endregion structs

	public Piano.Key[] keys;
	private bool firstPress = false;
	private bool initialized = false;
	public static SoundEffects soundEffectsInstance;
	public static ScoreEmitter scoreEmitterInstance;
	public static NoteEmitter noteEmitterInstance;
	public static Animate animateInstance;


	public delegate void KeyPressedCorrectlyEventHandler();
	public static event KeyPressedCorrectlyEventHandler KeyPressedCorrectly;

	public delegate void KeyPressedIncorrectlyEventHandler();
	public static event KeyPressedIncorrectlyEventHandler KeyPressedIncorrectly;

	/// <summary>
	/// The first Piano to initialize becomes the instance. Later ones return early and stay
	/// uninitialized.
	/// </summary>
	private static Piano instance = null;
	public static Piano Instance {
		get { return instance; }
	}

	public void Initialize(){
		if(initialized == true)
			return;

		if(Instance!=null)
			return;

		instance = this;
		
		if(instance!= null)
			initialized = true;
	}

	void Awake()
	{
		// Static events outlive this object, so any handlers subscribed before this Piano woke are
		// dropped.
		KeyPressedCorrectly = null;
		KeyPressedIncorrectly = null;
	}
	void Start () {
		// Initialize must run first, because FillNoteStaticFields hands the instance to Note.
		// AddKeys sets keyNr before anything reads it.
		Initialize();
		AddKeys();
		FillNoteStaticFields();
		AssignKeyCodeToPianoKey();
		animateInstance = Animate.Instance;
		if(firstPress == false)
			ConnectChars();
	}

	void Update() {
		// A key's bound keyboard key presses and releases it as a touch does; while a slide note
		// moves, the press slides onto the key.
		for (int i = 0; i < keys.Length; ++i) {
			if (Input.GetKeyDown(keys[i].keyCode))
				keys[i].brodcastCollider.Broadcast(SlideNote.Moving ? InputPhase.InputFocusOn : InputPhase.InputBegan);
			if (Input.GetKeyUp(keys[i].keyCode))
				keys[i].brodcastCollider.Broadcast(InputPhase.InputEnded);
		}
	}

	private void FillNoteStaticFields() {
		Note.pianoInstance = instance;

		// Both maps are keyed by collider. Dictionary.Add throws if two keys share a collider.
		SlideNote.pianoKeysBrodcastColliderDict = new Dictionary<BroadcastCollider, int>();
		SlideNote.pianoKeysPositionDict = new Dictionary<BroadcastCollider, Vector3>();
		for (int i = 0; i < keys.Length; ++i) {
			SlideNote.pianoKeysBrodcastColliderDict.Add(keys[i].brodcastCollider, i);
			SlideNote.pianoKeysPositionDict.Add(keys[i].brodcastCollider, keys[i].brodcastCollider.transform.position);
		}
	}

	private void AddKeys() {
		for (int i = 0; i < keys.Length; ++i) {
			keys[i].brodcastCollider.Input += new BroadcastCollider.InputEventHandler(Piano_Input);
			keys[i].keyNr = i;
		}	
	}

	private void AssignKeyCodeToPianoKey() {

		// Key codes are stored as one string split on '|'. The i-th number becomes key i's
		// KeyCode, and its character, upper-cased, becomes that key's letter label.
		string[] keysTable = PlayerPrefs.GetString("PianoInput", "97|119|115|101|100|114|102").Split('|');
		List<int> keyCodes = new List<int>();

		foreach(string key in keysTable){
			keyCodes.Add(Convert.ToInt32(key));
		}

		for(int i = 0; i < keys.Length; ++i){

			keys[i].keyCode = (KeyCode)keyCodes[i];
			Letters[i].text = ((char)keyCodes[i]).ToString().ToUpper();
		}
	}

	private void Piano_Input(InputPhase inputPhase, BroadcastCollider brodcastCollider)
	{
		// Maps a collider back to its key index with a linear search that stops at the first
		// match.
		for(int i = 0; i < keys.Length ; ++i) {
			if (keys[i].brodcastCollider.Equals(brodcastCollider)) {
				Piano_Action(inputPhase, i);
				break;
			}
		}
	}

	public void Piano_Action(InputPhase inputPhase, int keyNr) {
		switch(inputPhase) {
		case InputPhase.InputBegan:
		case InputPhase.InputFocusOn:
			// Presses count only in the Play state. Releases are always handled, so a key cannot
			// stay down.
			if (NoteEmitter.gameUIInstance.gameState != GameGUI.GameState.Play)
				return;
			if (!keys[keyNr].Press()) {
				soundEffectsInstance.PlayFakeSound(keyNr);
				scoreEmitterInstance.ResetMultiplier();	
				if (KeyPressedIncorrectly != null)
					KeyPressedIncorrectly();
			} else {
				if (KeyPressedCorrectly != null)
					KeyPressedCorrectly();
			}
				break;
		// A release stops the path shake before the key drops its note.
		case InputPhase.InputEnded:
		case InputPhase.InputFocusOff:
			noteEmitterInstance.StopPathShakeAnimation(keyNr);
			keys[keyNr].Release();
			break;
		}
	}

	private void ConnectChars() {
		// Only sets firstPress, so the check in Start calls this at most once per Piano.
		firstPress = true;
	}
}
