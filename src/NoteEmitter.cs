/*
 * Drives a rhythm level. Each frame, LateUpdate takes the playing music's time plus NoteDelay and
 * hands every due entry of the chosen CommandDataContainer to SendCommand. Note commands first
 * append a path to releaseNotePathList; the Release...Now methods then consume the oldest queued
 * path and take a free note from one of seven fixed pools. The class saves and restores the chart
 * position, music position, scene animation time, queued paths and note states. In two-player
 * sessions it waits for a ready flag from the other peer before starting. An EndMusic command, or
 * the music staying stopped for a second during play, shows the statistics once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoteEmitter : MonoBehaviour, ISaveGameSupport
{
	public GameGUI gameGUI;

	public GameObject figure1;
	public GameObject figure2;

	public Special[] specialBackgroungs;

	/// <summary>
	/// Values passed from Read to InitializeAfterLoad; Write also fills the time and animation
	/// values just before writing them.
	/// </summary>
	private float _saveAnimationTime;
	private float _saveSceneTime;
	private int _saveTimeSamples;

	/// <summary>
	/// Set by the first NoteEmitter that calls Initialize; later emitters leave it unchanged.
	/// </summary>
	private static NoteEmitter instance;
	private bool initialized;

	public AudioSource musicAudioSource;
	public float noteBezierTime = 2.0f;
	public float noteEventTime = 1.0f;

	public float musicStartDelay = 0;
	public float releaseNoteDelay = 0;

	/// <summary>
	/// Indexed directly by path number in PlayPathShakeAnimation and StopPathShakeAnimation, and
	/// saved in array order.
	/// </summary>
	public NotePath[] notePaths;

	/// <summary>
	/// Fixed pools in which a note is free while InUse is false. Their order (normal, long, slide,
	/// white before black, then bonus) defines the flat ids of GetNote and GetNoteID and the order
	/// of the save layout.
	/// </summary>
	public NormalNote[] normalWhiteNotes;
	public NormalNote[] normalBlackNotes;

	public LongNote[] longWhiteNotes;
	public LongNote[] longBlackNotes;

	public SlideNote[] slideWhiteNote;
	public SlideNote[] slideBlackNote;

	public BonusNote[] bonusNotes;

	public static GameGUI gameUIInstance;

	public bool enableBot = true;

	//-------------------------------------------------------------------------
	//					ANIMATION
	//-------------------------------------------------------------------------
	public Animation sceneAnimation;
	//-------------------------------------------------------------------------

	private List<int> releaseNotePathList = new List<int>();

	private Enums.Difficulty difficulty;

	public CommandDataContainer hardContainer;
	public CommandDataContainer normalContainer;

	/// <summary>
	/// Chosen from the difficulty by SetOnePlayerGame or SetTwoPlayersGame. It must be set before
	/// StartGame starts the music, because UpdateNotes reads it on every frame the music plays.
	/// </summary>
	private CommandDataContainer container;

	/// <summary>
	/// Index of the next chart entry in container.data. It is saved and restored, so a loaded game
	/// continues mid-chart instead of from the first entry.
	/// </summary>
	private int currentItem;

	/// <summary>
	/// Once this is set, EndOfMusic does nothing and CanWrite stops further saves.
	/// </summary>
	private bool endOfMusicSent;

	/// <summary>
	/// Set only by DataReceived; BroadcastDataCoroutine waits for it.
	/// </summary>
	private bool peerReady;

	/// <summary>
	/// wasPlaying stops the end check from running before the music first plays. inEnded marks a
	/// CheckEnded coroutine that is waiting.
	/// </summary>
	private bool wasPlaying;
	private bool inEnded;

	/// <summary>
	/// Keyed by enableBot, so the debug button names the action a click will take.
	/// </summary>
	private Dictionary<bool, string> buttonTextDict = new Dictionary<bool, string>()
	{
		{ false, "Enable BOT" },
		{ true, "Disable BOT" },
	};

	/// <summary>
	/// Doubles the debug GUI on screens wider than 1024 pixels; the value is computed once, when
	/// the component is created.
	/// </summary>
	private Matrix4x4 zoomMatrix = Matrix4x4.Scale(Vector3.one * (Screen.width > 1024 ? 2 : 1));

	#region NOTES

	/// <summary>
	/// Seconds added to the music time when choosing due entries. Awake overwrites it per level,
	/// and being static it is shared by every emitter.
	/// </summary>
	public static float NoteDelay = 0.175f;

	public int[] noteAmount;
	public int[] normalNoteAmount;
	public int[] longNoteAmount;
	public int[] slideNoteAmount;

	/// <summary>
	///	Method returns a note that corresponds with the given index value
	/// Note that there wont be a check for an indexoutofbound, it will return null tho if the note cant be found
	/// </summary>
	/// <returns>The note.</returns>
	/// <param name="i">This is the index.</param>
	public Note GetNote(int i){
		
		// Walks the pools in order, adding each skipped pool's length to curInd. Example: with 4
		// normal white and 3 normal black notes, i = 5 fails 5 < 4, curInd becomes 4, and 5 < 7
		// returns normalBlackNotes[1].
		int curInd = 0;
		if(i < curInd + normalWhiteNotes.Length){
			return normalWhiteNotes[i-curInd];
		}else{
			curInd += normalWhiteNotes.Length;
		}

		if(i < curInd + normalBlackNotes.Length){
			return normalBlackNotes[i-curInd];
		}else{
			curInd += normalBlackNotes.Length;
		}

		if(i < curInd + longWhiteNotes.Length){
			return longWhiteNotes[i-curInd];
		}else{
			curInd += longWhiteNotes.Length;
		}

		if(i < curInd + longBlackNotes.Length){
			return longBlackNotes[i-curInd];
		}else{
			curInd += longBlackNotes.Length;
		}

		if(i < curInd + slideWhiteNote.Length){
			return slideWhiteNote[i-curInd];
		}else{
			curInd += slideWhiteNote.Length;
		}

		if(i < curInd + slideBlackNote.Length){
			return slideBlackNote[i-curInd];
		}else{
			curInd += slideBlackNote.Length;
		}

		if(i < curInd + bonusNotes.Length){
			return bonusNotes[i-curInd];
		}else{
			curInd += bonusNotes.Length;
		}
		// Only reached when i is at least the sum of all pool lengths.
		if (DebuggerLog.GlobalLog) {
			Debug.LogWarning (string.Format("Index {0} out of range, note not found", i));
		}
		return null;
	}


	/// <summary>
	/// Inverse of GetNote: the note's index in its pool plus the lengths of all earlier pools, or
	/// -1 when no pool holds it.
	/// </summary>
	public int GetNoteID(Note note){
		int curInd = 0;
		int index = System.Array.IndexOf(normalWhiteNotes,note);
		if(index>=0){return curInd+index;}else{curInd += normalWhiteNotes.Length;}
		index = System.Array.IndexOf(normalBlackNotes, note);
		if(index>=0){return curInd+index;}else{curInd += normalBlackNotes.Length;}
		index = System.Array.IndexOf(longWhiteNotes, note);
		if(index>=0){return curInd+index;}else{curInd += longWhiteNotes.Length;}
		index = System.Array.IndexOf(longBlackNotes, note);
		if(index>=0){return curInd+index;}else{curInd += longBlackNotes.Length;}
		index = System.Array.IndexOf(slideWhiteNote, note);
		if(index>=0){return curInd+index;}else{curInd += slideWhiteNote.Length;}
		index = System.Array.IndexOf(slideBlackNote, note);
		if(index>=0){return curInd+index;}else{curInd += slideBlackNote.Length;}
		index = System.Array.IndexOf(bonusNotes, note);
		if(index>=0){return curInd+index;}else{curInd += bonusNotes.Length;}

		if (DebuggerLog.GlobalLog) {
			Debug.LogWarning ("Note not found " + note.name, note);
		}
		return -1;


	}
		#endregion

    #region SAVE GAME

	/// <summary>
	/// A level is saved only until its music has ended.
	/// </summary>
	public bool CanWrite() { return !endOfMusicSent; }
	/// <summary>
	/// Layout: chart position, music position, scene animation time, queued paths, checkpoint,
	/// note pools, checkpoint, note paths. Read mirrors it.
	/// </summary>
	public void Write(GameBinaryWriter writer) { 
		// A pause with a signal has stopped the music and kept its position in GameGUI.
		_saveTimeSamples = gameUIInstance.timeSamples >= 0 ? gameUIInstance.timeSamples : musicAudioSource.timeSamples;
		// Time of the clip named by sceneAnimation.clip. It is 0 without an animation or clip, in
		// which case InitializeAfterLoad does not apply it.
		_saveAnimationTime = sceneAnimation != null && sceneAnimation.clip != null ? sceneAnimation[sceneAnimation.clip.name].time : 0;
		writer.Write(currentItem);
		writer.Write(_saveTimeSamples);
		writer.Write(_saveAnimationTime);
		// The count goes first, so Read knows how many path ints follow.
		writer.Write(releaseNotePathList.Count);
		foreach (int path in releaseNotePathList)
			writer.Write(path);
		// The stream offset is written as a long at that same offset. CheckPosition compares it
		// with the offset it is read from and warns when the sections before it took different
		// lengths.
		writer.Write(writer.BaseStream.Position);
		foreach (System.Array pool in NotePools())
			WriteNotes(writer, pool);
		writer.Write(writer.BaseStream.Position);
		foreach (NotePath notePath in notePaths)
			notePath.Write(writer);
	}

	/// <summary>
	/// Single ordering shared by Write, Read and InitializeAfterLoad; reordering it makes existing
	/// saves read into the wrong pools.
	/// </summary>
	private System.Array[] NotePools() {
		return new System.Array[] { normalWhiteNotes, normalBlackNotes, longWhiteNotes, longBlackNotes, slideWhiteNote, slideBlackNote, bonusNotes };
	}

	/// <summary>
	/// Each note writes an InUse flag; only notes in use write their own state after it.
	/// </summary>
	protected void WriteNotes (GameBinaryWriter writer, System.Array arrOfNotes) {
		foreach (Note note in arrOfNotes) {
			bool state = note.InUse;
			writer.Write(state);
			if(state)
				note.Write(writer);
		}
	}
	/// <summary>
	/// Notes whose flag is false are not touched, so they keep whatever state they already have in
	/// the scene.
	/// </summary>
	protected void ReadNotes (GameBinaryReader reader, System.Array arrOfNotes) {
		foreach (Note note in arrOfNotes) {
			bool state = reader.ReadBoolean();
			if(state)
				note.Read(reader);
		}
	}

	/// <summary>
	/// Must read fields in exactly Write's order. Music and animation values are only stored here;
	/// InitializeAfterLoad applies them.
	/// </summary>
	public void Read(GameBinaryReader reader) {
		currentItem = reader.ReadInt32();
		_saveTimeSamples = reader.ReadInt32();
		_saveAnimationTime = reader.ReadSingle();
		// Cleared first so that paths queued before loading do not sit ahead of the saved ones.
		releaseNotePathList.Clear();
		for (int count = reader.ReadInt32(); count > 0; count--)
			releaseNotePathList.Add(reader.ReadInt32());
		CheckPosition(reader, "notes");
		foreach (System.Array pool in NotePools())
			ReadNotes(reader, pool);
		CheckPosition(reader, "paths");
		foreach (NotePath notePath in notePaths)
			notePath.Read(reader);
	}

	/// <summary>
	/// Reads the long that Write stored and compares it with the stream offset just before the
	/// read.
	/// </summary>
	private void CheckPosition (GameBinaryReader reader, string checkPointName) { 
		long position = reader.BaseStream.Position;
		long value = reader.ReadInt64();
		if(value != position && DebuggerLog.GlobalLog)
			Debug.LogWarning(string.Format("Checkpoint \"{0}\" failed, saved {1}, current {2}", checkPointName, position, value));
	}

	/// <summary>
	/// The music resumes from the saved position when the pause ends; the scene animation stands
	/// at its saved time.
	/// </summary>
	public void InitializeAfterLoad() {
		// Handed to GameGUI rather than to the AudioSource, in the same field that Write prefers
		// when it is non-negative.
		gameUIInstance.timeSamples = _saveTimeSamples;
		if (sceneAnimation != null && sceneAnimation.clip != null) {
			// Play, then set the time, then Sample, so the scene is posed at the saved frame at
			// once.
			sceneAnimation.Play();
			sceneAnimation[sceneAnimation.clip.name].time = _saveAnimationTime;
			sceneAnimation.Sample();
		}
		foreach (System.Array pool in NotePools()) {
			foreach (Note note in pool) {
				// Only notes that Read marked as in use are re-initialised.
				if (note.InUse)
					note.InitializeAfterLoad();
			}
		}
		foreach (NotePath notePath in notePaths)
			notePath.InitializeAfterLoad();
	}
	#endregion

	public static NoteEmitter Instance {
		get { return instance;}
	}

	/// <summary>
	/// Repeated calls do nothing. Only the first emitter to call this claims Instance; a second
	/// emitter never replaces it and stays uninitialized. Awake and Start both call it.
	/// </summary>
	public void Initialize() {
		if(initialized) return;
		if(Instance!=null) return;
		instance=this;
		
		if(instance!=null)
			initialized=true;
	}

	void Awake(){
		// Per-level delay read from Saver, with 0.175 as the fallback. Set in Awake, so it is in
		// place before any note update.
		NoteEmitter.NoteDelay = Saver.GetDelay (Application.loadedLevelName, 0.175f);
		Debug.Log ("Setting note delay to " + NoteEmitter.NoteDelay);
		Initialize();
	}

	// Use this for initialization
	void Start () {
		// Music stays stopped until StartGame plays it; LateUpdate releases nothing before then.
		musicAudioSource.Stop();
		Initialize();

		// Piano reaches this emitter through a static field.
		FillPianoStaticFields();
		switch (Saver.Instance.peer) {
						case Enums.Peer.None:
								SetOnePlayerGame ();
								break;
						case Enums.Peer.Server:
						case Enums.Peer.Client:
								SetTwoPlayersGame ();
								break;
				}
	}

	#region SET ONE PLAYER GAME

	/// <summary>
	/// Easy and Normal use normalContainer; Hard and Chopin use hardContainer.
	/// </summary>
	private void SetOnePlayerGame() {
		switch (Saver.Instance.difficulty) {
			case Enums.Difficulty.Easy:
			case Enums.Difficulty.Normal:
				container = normalContainer;
				break;
			case Enums.Difficulty.Hard:
			case Enums.Difficulty.Chopin:
				container = hardContainer;
				break;
		}

		FredericSaveGame.Instance.Initialize();
		// A save is resumed only when it belongs to the loaded level. On success the game is left
		// paused and StartGame is never scheduled, so currentItem keeps its loaded value instead
		// of being reset to 0.
		if(FredericSaveGame.HasSaveGame()) {
			int saveSceneLevel = FredericSaveGame.GetSaveGameLevel();
			if(saveSceneLevel == Application.loadedLevel) {
				if(FredericSaveGame.Instance.ReadSaveGame()) {							// read save game for the current scene
					gameUIInstance.PauseGameNow(false);
				} else {
					// The save is deleted before leaving, so the next visit does not read it
					// again; level 0 is loaded with sceneToLoad set to 1.
					FredericSaveGame.DeleteSaveGame();										// exit if anything fails
					if(DebuggerLog.GlobalLog)
						Debug.LogWarning ("Error while reading existing savegame...  exiting to menu");
					
					Saver.Instance.sceneToLoad = 1;
					Application.LoadLevel(0);
					return ;
				}
			} else {
				if(DebuggerLog.GlobalLog)
					Debug.LogWarning (string.Format("Incorrect application level, expected {0}, current {1}", saveSceneLevel, Application.loadedLevel));
				// A save from another level is discarded, and the game starts as without one.
				FredericSaveGame.DeleteSaveGame();
				// Invoke calls StartGame by name one second later.
				Invoke("StartGame",1);
			}
		}
		else{
			Invoke("StartGame",1);
		}

	}


	/// <summary>
	/// Restarts the chart from its first entry. It is only scheduled for fresh starts, never after
	/// a loaded save.
	/// </summary>
	private void StartGame(){
		currentItem = 0;
		StartMusic();
		if(sceneAnimation!=null)
			sceneAnimation.Play ();
			
	}

	#endregion

	/* fill CHOPIN OS instance fields */

	private void FillPianoStaticFields() {
		Piano.noteEmitterInstance = instance;
	}

	/// <summary>
	/// Animation-event entry: the event's int parameter is the path queued for the next release.
	/// </summary>
	public void ChangeReleaseNotePath(AnimationEvent evt) {
		int path = evt.intParameter;
		ChangeReleaseNotePathNow(path);
	}

	/* change path from which note will be released */
	public void ChangeReleaseNotePathNow(int path) {
		// Appended, so the Release...Now methods consume paths oldest first, one per release.
		releaseNotePathList.Add(path);
		gameUIInstance.IncreaseReleasedNoteAmount();
	}

	/// <summary>
	/// Odd paths 1, 3 and 5 are black; even paths and any other value are white. For example, path
	/// 4 gives white, and 7 and -1 also give white.
	/// </summary>
	public Enums.NoteColor GetReleaseNoteColor(int path) {
		switch (path) {
			case 0:		return Enums.NoteColor.White;
			case 1:		return Enums.NoteColor.Black;
			case 2:		return Enums.NoteColor.White;
			case 3:		return Enums.NoteColor.Black;
			case 4:		return Enums.NoteColor.White;
			case 5:		return Enums.NoteColor.Black;
			case 6:		return Enums.NoteColor.White;
			default:	return Enums.NoteColor.White;
		}
	}

	public void ReleaseNormalNote() {
		ReleaseNormalNoteNow();
	}

	/// <summary>
	/// When every pool note is busy, or the pool array is empty, nothing is released but the path
	/// is still dequeued, so the next release uses its own path.
	/// </summary>
	public void ReleaseNormalNoteNow(float delta = 0) {
		// The oldest queued path picks both the pool colour and the path the note travels.
		switch (GetReleaseNoteColor(releaseNotePathList[0])) {
			case Enums.NoteColor.Black:
				// Takes the first note in the pool whose InUse is false and passes delta on
				// unchanged.
				for(int i = 0; i < normalBlackNotes.Length; i++) {
					if(!normalBlackNotes[i].InUse) {
						normalBlackNotes[i].Use(releaseNotePathList[0],delta);
						break;
					} else if(i == normalBlackNotes.Length - 1) {
						break;
					}
				}
				break;
			case Enums.NoteColor.White:
				for(int i = 0; i < normalWhiteNotes.Length; i++) {
					if(!normalWhiteNotes[i].InUse) {
						normalWhiteNotes[i].Use(releaseNotePathList[0],delta);
						break;
					} else if(i == normalWhiteNotes.Length - 1) {
						break;
					}
				}
				break;
		}

		// The path is removed even when no note was free, so later releases stay paired with their
		// own paths.
		releaseNotePathList.RemoveAt(0);
	}

	public void ReleaseLongNote(AnimationEvent evt) {
		float length = evt.floatParameter; 
		ReleaseLongNoteNow(length);
	}

	public void ReleaseLongNoteNow(float length, float delta = 0) {
		switch (GetReleaseNoteColor(releaseNotePathList[0])) {
			case Enums.NoteColor.Black:
				for(int i = 0; i < longBlackNotes.Length; i++) {
					if(!longBlackNotes[i].InUse) {
						// length arrives in thousandths and is divided by 1000; a chart length of
						// 1500 reaches the note as 1.5.
						longBlackNotes[i].Use(releaseNotePathList[0], length / 1000, delta);
						break;
					} else if(i == longBlackNotes.Length - 1) {
						break;
					}
				}
				break;
			case Enums.NoteColor.White:
				for(int i = 0; i < longWhiteNotes.Length; i++) {
					if(!longWhiteNotes[i].InUse) {
						longWhiteNotes[i].Use(releaseNotePathList[0], length / 1000, delta);
						break;
					} else if(i == longWhiteNotes.Length - 1) {
						break;
					}
				}
				break;
		}

		releaseNotePathList.RemoveAt(0);
	}

	public void ReleaseSlideNote(AnimationEvent evt) {
		int side = evt.intParameter; 
		ReleaseSlideNoteNow(side);
	}

	public void ReleaseSlideNoteNow(int side, float delta = 0) {
		switch (GetReleaseNoteColor(releaseNotePathList[0])) {
			case Enums.NoteColor.Black:
				for(int i = 0; i < slideBlackNote.Length; i++) {
					if(!slideBlackNote[i].InUse) {
						// side is the numeric value of an Enums.NoteSlideDirection member.
						slideBlackNote[i].Use(releaseNotePathList[0], (Enums.NoteSlideDirection)side,delta);
						break;
					} else if(i == slideBlackNote.Length - 1) {
						break;
					}
				}
				break;
			case Enums.NoteColor.White:
				for(int i = 0; i < slideWhiteNote.Length; i++) {
					if(!slideWhiteNote[i].InUse) {
						slideWhiteNote[i].Use(releaseNotePathList[0], (Enums.NoteSlideDirection)side,delta);
						break;
					} else if(i == slideWhiteNote.Length - 1) {
						break;
					}
				}
				break;
		}

		releaseNotePathList.RemoveAt(0);
	}
	
	/// <summary>
	/// Special attacks do not use the path queue; GameGUI raises the event.
	/// </summary>
	public void ReleaseSpecialAttack() {
		gameUIInstance.GenerateEvent();
	}

	/// <summary>
	/// Not driven by the path queue: the position and score come from the caller. When every bonus
	/// note is busy, nothing is shown.
	/// </summary>
	public void ReleaseBonusNote(Vector3 lPosition, int score) {
		for(int i = 0; i < bonusNotes.Length; i++) {
			if(!bonusNotes[i].InUse) {
				bonusNotes[i].Use(lPosition, score);
				break;
			} else if(i == bonusNotes.Length - 1) {
				return;
			}
		}
	}

	public void StartMusic() {
		musicAudioSource.Play();
	}
	
	public void EventStub() {
	}
	
	/* End of music generated by musical animation */
	public void EndOfMusic() {
		// The guard ensures that the EndMusic command and CheckEnded together show the statistics
		// only once.
		if(!endOfMusicSent) {
			endOfMusicSent = true;
			
			gameUIInstance.ShowStatistics();
		}
	}

	public void PlayPathShakeAnimation(int pathNr, bool loop)
	{
		notePaths[pathNr].PlayShakeAnimation(loop);
	}
	public void StopPathShakeAnimation(int pathNr)
	{
		notePaths[pathNr].StopShakeAnimation();
	}



	#region SET TWO PLAYERS GAMES

	/* set game for the first session */
	private void SetTwoPlayersGame() {
		// Same difficulty-to-container mapping as SetOnePlayerGame; saves are not loaded in
		// two-player sessions.
		switch (Saver.Instance.difficulty) {
			case Enums.Difficulty.Easy:
			case Enums.Difficulty.Normal:
				container = normalContainer;
				break;
			case Enums.Difficulty.Hard:
			case Enums.Difficulty.Chopin:
				container = hardContainer;
				break;
		}

		// Handlers are connected before the ready flag is sent, so a prompt reply is not missed.
		ConnectGKExtensionEvents();
		// Tells the other level this one is ready (DataReceived reads the first byte).
		GKExtension.SendData(System.BitConverter.GetBytes(true));
		StartCoroutine("BroadcastDataCoroutine");
	}
	
	/* connect GKExtension events */
	private void ConnectGKExtensionEvents() {
		GKExtension.DataReceived += DataReceived;
		GKExtension.ServerSessionLost += SessionLost;
		GKExtension.ClientSessionLost += SessionLost;
	}
	
	public void DisconnectGKExtensionEvents() {
		GKExtension.DataReceived -= DataReceived;
		GKExtension.ServerSessionLost -= SessionLost;
		GKExtension.ClientSessionLost -= SessionLost;
	}

	/* wait for the other peer, then start broadcasting data and the game */
	private IEnumerator BroadcastDataCoroutine() {
		// Resumes once per frame until DataReceived sets peerReady.
		while(!peerReady)
			yield return 0;
		gameUIInstance.StartBroadcastingData();
		// The chart starts two seconds after broadcasting begins.
		Invoke("StartGame",2);
		
	}

	/* gets data form the other side of the connection and check it*/
	private void DataReceived(byte[] data) {
		if (data == null || data.Length == 0)
			return;
		// Once ready, what follows is GameGUI's opcodes, not ready flags.
		if (peerReady)
			return;
		
		// BitConverter reads the first byte, and any non-zero value means ready. A false flag
		// leaves peerReady false and sends no answer.
		peerReady = System.BitConverter.ToBoolean(data, 0);
		// Answered, because the other level may have sent its own before this one was listening.
		if (peerReady)
			GKExtension.SendData(System.BitConverter.GetBytes(true));
	}
	
	/* message sent when session has communication problems */
	private void SessionLost(string peerID) {
		SessionLost();
	}
	
	#endregion

	/// <summary>
	/// Removing a handler that is not attached has no effect, so calling this again does no harm.
	/// </summary>
	private void SessionLost() {
		//called when application quits or communication with other peer is lost
		//disconnect all events connected with communication
		
		DisconnectGKExtensionEvents();
	}

	private void OnApplicationQuit() {
		if(DebuggerLog.GlobalLog)
			Debug.Log ("OnApplicationQuit");
		
		SessionLost();
		// The save is written after the network events are disconnected.
		FredericSaveGame.Instance.WriteSaveGame();
	}

	/// <summary>
	/// Both pause and focus loss lead to PauseGame, so each of them writes a save.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(DebuggerLog.GlobalLog)
			Debug.Log ("OnPause: " + pause);
		if(pause)
			PauseGame();
		else
			ResumeGame();
	}

	void OnApplicationFocus(bool focus) {
		if(DebuggerLog.GlobalLog)
			Debug.Log ("OnFocus: " + focus);
		if(focus)
			ResumeGame();
		else
			PauseGame();
	}

	/// <summary>
	/// Pauses GameGUI when it exists, then writes the save.
	/// </summary>
	void PauseGame() {
		if(DebuggerLog.GlobalLog)
			Debug.Log ("Entering pause");
		if(gameUIInstance != null)
			gameUIInstance.PauseGame(true);
		FredericSaveGame.Instance.WriteSaveGame();
	}
	
	void ResumeGame() {
		if(gameUIInstance != null) {
		}
	}
	
	/// <summary>
	/// Example: with NoteDelay 0.175 and the music at 10.0, every entry with time up to 10.175 is
	/// handled this frame.
	/// </summary>
	void LateUpdate() {
		if(musicAudioSource.isPlaying) {
			// Music playing again cancels an end check that is still waiting.
			if(inEnded) { StopCoroutine("CheckEnded"); inEnded = false; }
			wasPlaying = true;
			UpdateNotes(musicAudioSource.time + NoteDelay);
		} else if(!inEnded && wasPlaying && gameUIInstance.gameState == GameGUI.GameState.Play) {
			StartCoroutine("CheckEnded");
		}
	}
	
	/// <summary>
	/// Waits one second; LateUpdate stops this coroutine if the music resumes in the meantime.
	/// </summary>
	IEnumerator CheckEnded() {
		inEnded = true;
		yield return new WaitForSeconds(1);
		inEnded = false;
		EndOfMusic();
	}

    #region Command receivers

	/* called when command for normal note receives */
    void CMDReleaseNote(CommandData data, float time) {
        ChangeReleaseNotePathNow(data.path);
        ReleaseNormalNoteNow(time - data.time);
    }

	/* called when command for long note receives */
    void CMDLongNote(CommandData data, float time) {
        ChangeReleaseNotePathNow(data.path);
		ReleaseLongNoteNow(data.length, time - data.time);
	}

	/* called when command for slide note receives */
    void CMDSlideNote(CommandData data, float time) {
        ChangeReleaseNotePathNow(data.path);
        ReleaseSlideNoteNow(data.slideDirection, time - data.time);
    }

    #endregion

	/// <summary>
	/// time is the lookup time used by UpdateNotes. Command values not listed here do nothing.
	/// </summary>
	public void SendCommand(CommandData data, float time) {
		switch (data.cmd) {
			case Command.Special:
				ReleaseSpecialAttack();
				break;
			case Command.EndMusic:
				EndOfMusic();
				break;
			// Make sure that item.time >= 0
			case Command.NormalNote:
				CMDReleaseNote(data, time);
				break;
			case Command.LongNote:
				CMDLongNote(data, time);
				break;
			case Command.SlideNote:
				CMDSlideNote(data, time);
				break;
		}
	}


	//the update notes command is called by LateUpdate
	void UpdateNotes(float time) {
		// Entries must be sorted by time, because the loop stops at the first entry later than
		// time. Several due entries are handled in one frame, in chart order.
		while (currentItem < container.data.Length && container.data[currentItem].time <= time) {
			// Entries with negative time are skipped but still advance currentItem.
			if (container.data[currentItem].time >= 0) {
				SendCommand (container.data[currentItem], time);
			}
			currentItem++;
		}
	}

	//handles the onGUI events
	public void OnGUI() {
		// Shown only when cheats and the debug UI are both on.
		if(!Saver.cheats || !Saver.Instance.showDebugUI)
			return ;

		GUI.matrix = zoomMatrix;
		GUILayout.Label("Platform: " + Application.platform);
		GUILayout.Label("Touch count: " + Input.touchCount);
		if (GUILayout.Button ("Touch enabled: " + Input.multiTouchEnabled)) {
			Input.multiTouchEnabled = !Input.multiTouchEnabled;
		}

		if (GUILayout.Button ("Simulate: "+ Input.simulateMouseWithTouches)) {
			Input.simulateMouseWithTouches = !Input.simulateMouseWithTouches;
		}

		if(GUILayout.Button(buttonTextDict[enableBot])) {
			enableBot = !enableBot;
			// Turning the bot off ends input on every key, so no key stays held.
			if(!enableBot) {
				for(int i = 0; i < Piano.Instance.keys.Length; i++) {
					Piano.Instance.Piano_Action(InputPhase.InputEnded, i);
				}
			}
		}
	}
	
}
