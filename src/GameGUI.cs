/*
 * Runs the in-level interface of a note-catching game: the score text, a multiplier bar, and an
 * advantage bar whose value decides the win or loss and which side may trigger a special attack.
 * Gameplay code reports progress through the public Increase and Reset methods, which change plain
 * fields; LateUpdate then eases the bars and the pointer toward those fields every frame. In
 * two-player games each local advantage change is sent to the other peer as a four-byte opcode and
 * applied there through DataReceived, so both peers hold the same advantage value. Pause,
 * end-of-level statistics, popups and scene loads are driven by button colliders, the Escape key
 * and a timed special-event prompt. Write and Read save and restore the gameplay fields in one
 * fixed order.
 */
using Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One instance is meant per scene: Initialize makes the first GameGUI the static Instance, and
/// NoteEmitter gets that instance in Start. Gameplay fields live here, while Saver.Instance
/// supplies the peer role, difficulty, level data and scene to load.
/// </summary>
public class GameGUI : MonoBehaviour, ISaveGameSupport {
    #region Initializing

    /// <summary>
    /// Set only when this object becomes the singleton, so a second call to Initialize returns at
    /// once.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// Defaults to Play, the enum's first member. Pause and End decide what the pause toggle, the
    /// Next button and the Escape key do.
    /// </summary>
    public GameState gameState;
    #endregion
    #region FigureSpecialCollisions
    /// <summary>
    /// Index into specialBackgroungs for the next special attack. It wraps to 0 after the last
    /// entry and is saved, so the cycle resumes after a load.
    /// </summary>
    private int currentSpecialBackground;

    #endregion
    #region ScoreBoard
    /// <summary>
    /// Raw score before the difficulty multiplier; the star count is computed from this raw value,
    /// the shown final score from the multiplied one.
    /// </summary>
    private int totalScore;
    public Animation totalScoreAnimationComponent;
    public SpriteText totalScoreSpriteText;

    public Animation bonusScoreAnimationComponent;
    public SpriteText bonusScoreSpriteText;

    public Animation perfectBounsAnimationComponent;
    public Animation excellentBonusAnimationComponent;
    #endregion

    #region Advantage
    /// <summary>
    /// Consecutive notes counted toward the next multiplier step; it returns to 0 on reaching
    /// queueNoteLimit or on ResetMultiplier.
    /// </summary>
    private int queueNoteCount;
    /// <summary>
    /// With 10, the multiplier rises once per ten IncreaseQueueNoteCount calls that have no
    /// ResetMultiplier between them.
    /// </summary>
    private readonly int queueNoteLimit = 10;
    public Sprite advantageGreenBar;
    public Transform advantagePointer;
    /// <summary>
    /// Value from 0 to 1, with 0.5 as even. In one-player, 0.5 or more at the end is a win and
    /// above 0.5 lets an event show the prompt. In two-player, above 0.5 favors the server and
    /// below 0.5 favors the client.
    /// </summary>
    public float advantagePercent = 0.5f;
    /// <summary>
    /// Step sizes for each advantage change; Start replaces them from the level's note count
    /// through SetOnePlayerGame or SetTwoPlayersGame.
    /// </summary>
    private float advantageUpPercent = 0.01f;
    private float advantageDownPercent = 0.02f;
    /// <summary>
    /// Only x is recomputed from advantagePercent; y and z keep these values whenever the pointer
    /// is placed.
    /// </summary>
    private Vector3 advantagePointerLPosition = new Vector3(0f, 0f, -0.25f);
    /// <summary>
    /// Pointer x range: advantagePercent 0 maps to -13.45, 1 to 13.45 and 0.5 to 0.
    /// </summary>
    private float advantagePointerMinX = -13.45f;
    private float advantagePointerMaxX = 13.45f;
    /// <summary>
    /// Multiplied by Time.deltaTime to give the Lerp factor each frame, so 1 closes about one
    /// sixtieth of the gap per frame at 60 fps.
    /// </summary>
    private float advantageLerpSpeed = 1f;
    #endregion
    #region Multiplier
    public Sprite multiplierOrangeBar;
    /// <summary>
    /// Marker i is lit while multiplierValue is above i + 1, so the top value of 5 uses four
    /// markers.
    /// </summary>
    public MeshRenderer[] multiplierXOnArray;
    /// <summary>
    /// Runs from 1 to multiplierMaxValue and is also the key into multiplierProgressDict.
    /// </summary>
    public int multiplierValue = 1;
    private readonly int multiplierMaxValue = 5;
    #endregion

    #region Broadcasters
    public BroadcastCollider[] mainMenuBCs;
    public BroadcastCollider[] playAgainBCs;
    public BroadcastCollider[] nextBCs;
    public BroadcastCollider[] resumeBCs;
    #endregion
    #region dictionaries
    /// <summary>
    /// Target fill of the orange bar for each multiplier value. A multiplierValue outside 1 to 5,
    /// for example from bad save data, makes the indexer throw KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<int, float> multiplierProgressDict = new Dictionary<int, float> {
        {1, 0.2f}, {2, 0.4f}, {3, 0.6f}, {4, 0.8f}, {5, 1f}
    };
    private float multiplierLerpSpeed = 1f;
    #endregion
    #region Pause and Resume
    public BroadcastCollider playPauseButton;
    public Transform pausePopup;
    #endregion
    #region Win/Lose Popups
    #region WinPopup
    public MeshRenderer winChopin;
    public MeshRenderer winNotification;
    public Transform winPopup;
    public MeshRenderer[] winPopupStars;
    public SpriteText winTotalScoreSprite;
    public SpriteText winAccuracy;
    public SpriteText winComboAmount;
    #endregion
    #region LosePopup
    public MeshRenderer loseChopin;
    public MeshRenderer loseNotification;
    public Transform losePopup;
    public MeshRenderer[] losePopupStars;
    public SpriteText loseTotalScoreSprite;
    public SpriteText loseAccuracy;
    public SpriteText loseComboAmount;
    #endregion
    /// <summary>
    /// Feed the accuracy and combo texts of the end popups.
    /// </summary>
    private int releasedNoteAmount;
    private int caughtNoteAmount;
    private int bonusAmount;

    #endregion
    #region SpecialsEvents
    public Transform[] specialsEvents;
    public Material fadePlaneMaterial;
    public GameObject fadePlaneObject;
    public Camera uiCamera;
    public Renderer[] shakes;
    public BroadcastCollider specialPCTouch;
    /// <summary>
    /// Counters behind the achievement flags goldA, excellentA and comboA.
    /// </summary>
    private int perfectCount, goldCount, maestroChain;
    private bool goldA, excellentA, comboA;
    /// <summary>
    /// Starts true and is cleared in one-player when an event fires with the advantage at or below
    /// 0.5, so the opponent's special lands; DisplayWinPopup reports the cleared state to Saver.
    /// </summary>
    private bool invictible = true;
    /// <summary>
    /// Latch so only the first of Next, Play Again or Main Menu takes effect in one-player; it is
    /// saved with the rest.
    /// </summary>
    private bool actionChoosen;
    /// <summary>
    /// tapCount is the number of touches currently down on specialPCTouch, tapTime the time the
    /// first went down, tapState the gesture step 0, 1 or 2, and doubleTapRequest a flag LateUpdate
    /// consumes in the same frame.
    /// </summary>
    private int tapCount;
    private float tapTime;
    private int tapState;
    private bool doubleTapRequest;
    private SequenceKeyFrame pausePopupSeqKeyFrame;
    /// <summary>
    /// -1 means no stored playback position; a pause with a signal stores the music's sample
    /// position here for the resume.
    /// </summary>
    private int __timeSamples = -1;
    private SequenceKeyFrame nextButtonKeyFrame, winKeyFrame;
    /// <summary>
    /// Final score and star count worked out by the statistics methods and shown by the win and
    /// lose popups.
    /// </summary>
    private int scoreToSave, starCountToSave;
    private SequenceKeyFrame winLosePopupSeqKeyFrame;
    public GameObject[] achievementsIcon;
    private SequenceKeyFrame specialEventSeqKeyFrame;
    /// <summary>
    /// True while the special-event prompt is shown; LateUpdate checks the release triggers only
    /// while it is set.
    /// </summary>
    private bool specialEventGenerated;
    /// <summary>
    /// Seconds the prompt stays before it times out and hides with no reward. A difficulty missing
    /// from this map would make the lookup throw.
    /// </summary>
    private readonly Dictionary<Difficulty, float> eventDisplayTime = new Dictionary<Difficulty, float>() { { Difficulty.Easy, 3f }, { Difficulty.Normal, 3f }, { Difficulty.Hard, 2f }, { Difficulty.Chopin, 1f } };
    #endregion

    #region ISaveGame members
    public bool CanWrite() {
        return true;
    }

    /// <summary>
    /// Read must take the same fields in the same order and types as written here; adding a field
    /// means adding it at the same place in both. The score is stored twice, as the number and as
    /// the shown text.
    /// </summary>
    public void Write(GameBinaryWriter writer) {
        writer.Write(perfectCount);
        writer.Write(goldCount);
        writer.Write(maestroChain);
        writer.Write(goldA);
        writer.Write(excellentA);
        writer.Write(comboA);
        writer.Write(invictible);
        writer.Write(actionChoosen);

        //for FigureSpecialCollisions
        writer.Write(currentSpecialBackground);

        //for ScoreBoard
        writer.Write(totalScore);
        //for Advantage
        writer.Write(queueNoteCount);
        // The step sizes and pointer bounds are saved too, so a load restores them exactly as they
        // were at save time.
        writer.Write(advantagePercent);
        writer.Write(advantageUpPercent);
        writer.Write(advantageDownPercent);
        writer.Write(advantagePointerLPosition);
        writer.Write(advantagePointerMinX);
        writer.Write(advantagePointerMaxX);
        writer.Write(advantageLerpSpeed);
        //for Multiplier
        writer.Write(multiplierValue);
        writer.Write(multiplierLerpSpeed);
        //Pause and  Resume
        writer.Write(totalScoreSpriteText.Text);
        //for Statistics
        writer.Write(releasedNoteAmount);
        writer.Write(caughtNoteAmount);
        writer.Write(bonusAmount);

    }

    /// <summary>
    /// Restores fields in Write's order, then snaps the pointer, bars and multiplier markers to the
    /// restored values without easing.
    /// </summary>
    public void Read(GameBinaryReader reader) {
        perfectCount = reader.ReadInt32();
        goldCount = reader.ReadInt32();
        maestroChain = reader.ReadInt32();
        goldA = reader.ReadBoolean();
        excellentA = reader.ReadBoolean();
        comboA = reader.ReadBoolean();
        invictible = reader.ReadBoolean();
        actionChoosen = reader.ReadBoolean();

        //for FigureSpecialCollisions
        currentSpecialBackground = reader.ReadInt32();

        //for ScoreBoard
        totalScore = reader.ReadInt32();

        //for Advantage
        queueNoteCount = reader.ReadInt32();
        advantagePercent = reader.ReadSingle();
        advantageUpPercent = reader.ReadSingle();
        advantageDownPercent = reader.ReadSingle();
        advantagePointerLPosition = reader.ReadVector3();
        advantagePointerMinX = reader.ReadSingle();
        advantagePointerMaxX = reader.ReadSingle();
        advantageLerpSpeed = reader.ReadSingle();

        //for Multiplier
        multiplierValue = reader.ReadInt32();
        multiplierLerpSpeed = reader.ReadSingle();

        //Pause and  Resume
        totalScoreSpriteText.Text = reader.ReadString();
        //for Statistics
        releasedNoteAmount = reader.ReadInt32();
        caughtNoteAmount = reader.ReadInt32();
        bonusAmount = reader.ReadInt32();

        // Example: advantagePercent 0.75 gives x = -13.45 + 26.9 * 0.75 = 6.725.
        advantagePointerLPosition.x = advantagePointerMinX + (advantagePointerMaxX - advantagePointerMinX) * advantagePercent;
        // Sets the stored fill first so LateUpdate's Lerp starts from the restored value and not
        // from an old one.
        multiplierOrangeBar.progressBar[2] = multiplierProgressDict[multiplierValue];
        multiplierOrangeBar.ProgressBar(Sprite.ProgressDirection.Top, multiplierOrangeBar.progressBar[2]);
        // Example: multiplierValue 3 lights markers 0 and 1 and turns off the rest.
        for (int i = 0; i < multiplierXOnArray.Length; i++) {
            multiplierXOnArray[i].enabled = i < multiplierValue - 1;
        }
        advantageGreenBar.progressBar[1] = advantagePercent;
        advantageGreenBar.ProgressBar(Sprite.ProgressDirection.Right, advantageGreenBar.progressBar[1]);
        advantagePointer.localPosition = advantagePointerLPosition;

    }

    public void InitializeAfterLoad() {
    }
    #endregion

    #region Initializing
    /// <summary>
    /// Set by Initialize; stays null until a GameGUI has initialized.
    /// </summary>
    private static GameGUI instance = null;
    public static GameGUI Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// The first GameGUI to call this becomes Instance. A later one returns early without setting
    /// its initialized flag.
    /// </summary>
    public void Initialize() {
        if (initialized) {
            return;
        }
        if (Instance != null) {
            return;
        }
        instance = this;
        if (instance != null) {
            initialized = true;
        }
    }
    #endregion
    #region FigureSpecialCollisions
    /// <summary>
    /// These three properties read the figures and special backgrounds from NoteEmitter.Instance at
    /// each access.
    /// </summary>
    public GameObject figure1 {
        get {
            return NoteEmitter.Instance.figure1;
        }
    }

    public GameObject figure2 {
        get {
            return NoteEmitter.Instance.figure2;
        }
    }

    public Special[] specialBackgroungs {
        get {
            return NoteEmitter.Instance.specialBackgroungs;
        }
    }
    #endregion

    #region achivements
    /// <summary>
    /// goldA is set only when the count equals 3; later catches leave it as it is.
    /// </summary>
    public void goldCatch() {
        goldCount++;
        if (goldCount == 3) {
            goldA = true;
        }
    }
    public void resetCombo() {
        maestroChain = 0;
    }
    /// <summary>
    /// The flags are set on reaching exactly 50 and 100 in one unbroken chain; resetCombo, called
    /// from ResetMultiplier, restarts the count.
    /// </summary>
    public void addToCombo() {
        maestroChain++;
        if (maestroChain == 50) {
            excellentA = true;
        } else if (maestroChain == 100) {
            comboA = true;
        }
    }
    /// <summary>
    /// Counts perfect notes; perfectCount is saved with the achievement state.
    /// </summary>
    public void IncreasePerfectNoteCount() {
        perfectCount++;
    }
    #endregion
    #region Start
    /// <summary>
    /// Hides every popup and special background, wires input, picks the step sizes for the peer
    /// role and places the bars before play starts.
    /// </summary>
    private void Start() {
        Initialize();
        // Hands NoteEmitter the singleton, which is the first GameGUI initialized and not always
        // this object.
        NoteEmitter.gameUIInstance = Instance;
        // Zero x and y hide the popups while z stays 1; the popup animations later scale x and y
        // back up.
        var scale = new Vector3(0f, 0f, 1f);
        pausePopup.localScale = scale;
        winPopup.localScale = scale;
        losePopup.localScale = scale;
        winChopin.renderer.enabled = false;
        winNotification.renderer.enabled = false;
        loseChopin.renderer.enabled = false;
        loseNotification.renderer.enabled = false;
        uiCamera.enabled = true;
        for (int i = 0; i < winPopupStars.Length; i++) {
            winPopupStars[i].renderer.enabled = false;
        }
        for (int i = 0; i < losePopupStars.Length; i++) {
            losePopupStars[i].renderer.enabled = false;
        }
        for (int i = 0; i < specialBackgroungs.Length; i++) {
            specialBackgroungs[i].gameObject.SetActive(false);
        }
        initAchievement();
        // The fade plane starts fully transparent black; the fade keyframes later raise its alpha
        // to cover the screen.
        fadePlaneMaterial.color = new Color(0f, 0f, 0f, 0f);
        AttachInput();

        // The step sizes depend on the level's note count, so this must run before any advantage
        // change.
        switch (Saver.Instance.peer) {
            case Peer.None:
                SetOnePlayerGame();
                break;
            case Peer.Server:
            case Peer.Client:
                SetTwoPlayersGame();
                break;
        }

        // Same pointer and bar placement as after Read, so the first frame already shows the
        // starting advantage.
        advantagePointerLPosition.x = advantagePointerMinX + (advantagePointerMaxX - advantagePointerMinX) * advantagePercent;
        multiplierOrangeBar.progressBar[2] = multiplierProgressDict[multiplierValue];
        multiplierOrangeBar.ProgressBar(Sprite.ProgressDirection.Top, multiplierOrangeBar.progressBar[2]);
        advantageGreenBar.progressBar[1] = advantagePercent;
        advantageGreenBar.ProgressBar(Sprite.ProgressDirection.Right, advantageGreenBar.progressBar[1]);
        advantagePointer.localPosition = advantagePointerLPosition;

        // shakes needs at least three entries; only the first starts enabled.
        shakes[0].enabled = true;
        shakes[1].enabled = false;
        shakes[2].enabled = false;

        // Touches on specialPCTouch feed the two-finger double-tap detector used to release a
        // special event.
        specialPCTouch.Input += taptapCollider_Input;
    }

    /// <summary>
    /// Detects a press with two fingers, a full release, then a second two-finger press. Trace:
    /// first finger down sets tapTime and a second within 0.2 s moves tapState 0 to 1; lifting both
    /// moves it to 2; pressing two fingers again within 0.2 s resets it to 0 and raises the
    /// double-tap request.
    /// </summary>
    private void taptapCollider_Input(InputPhase inputPhase, BroadcastCollider broadcastCollider) {
        switch (inputPhase) {
            case InputPhase.InputBegan:
                tapCount++;
                if (tapCount == 1) {
                    tapTime = Time.time;
                } else if (tapCount == 2 && Time.time - tapTime < 0.2f) {
                    if (tapState == 0) {
                        tapState = 1;
                    }
                    if (tapState == 2) {
                        tapState = 0;
                        OnDoubleTapped();
                    }
                }
                Debug.Log(inputPhase + " tapTime " + tapTime + ", tapState " + tapState + ", tapCount " + tapCount);
                break;
            case InputPhase.InputEnded:
            case InputPhase.InputFocusOff:
            case InputPhase.FocusOff:
                // The count never goes below 0, so an end event with no matching begin does no
                // harm.
                if (tapCount > 0) {
                    tapCount--;
                }
                // Once all touches are lifted, step 1 moves on to 2 to wait for the second press;
                // any other step starts over at 0.
                if (tapCount == 0) {
                    if (tapState == 1) {
                        tapState = 2;
                    } else {
                        tapState = 0;
                    }
                }
                Debug.Log(inputPhase + " tapTime " + tapTime + ", tapState " + tapState + ", tapCount " + tapCount);
                break;
        }
    }

    /// <summary>
    /// Only raises the flag; LateUpdate acts on it if a prompt is showing and clears it every frame
    /// either way.
    /// </summary>
    private void OnDoubleTapped() {
        Debug.Log("OnDoubleTapped");
        doubleTapRequest = true;
    }

    /// <summary>
    /// Subscribes every button collider; DetachInput removes the same handlers and must stay in
    /// step with this list.
    /// </summary>
    private void AttachInput() {
        for (int i = 0; i < mainMenuBCs.Length; i++) {
            mainMenuBCs[i].Input += MainMenu_Input;
        }
        for (int i = 0; i < playAgainBCs.Length; i++) {
            playAgainBCs[i].Input += PlayAgain_Input;
        }
        for (int i = 0; i < nextBCs.Length; i++) {
            nextBCs[i].Input += Next_Input;
        }
        for (int i = 0; i < resumeBCs.Length; i++) {
            resumeBCs[i].Input += Resume_Input;
        }
        playPauseButton.Input += playPauseButton_Input;
    }

    private void DetachInput() {
        for (int i = 0; i < mainMenuBCs.Length; i++) {
            mainMenuBCs[i].Input -= MainMenu_Input;
        }
        for (int i = 0; i < playAgainBCs.Length; i++) {
            playAgainBCs[i].Input -= PlayAgain_Input;
        }
        for (int i = 0; i < nextBCs.Length; i++) {
            nextBCs[i].Input -= Next_Input;
        }
        for (int i = 0; i < resumeBCs.Length; i++) {
            resumeBCs[i].Input -= Resume_Input;
        }
        playPauseButton.Input -= playPauseButton_Input;
    }

    /// <summary>
    /// Every button acts on release (InputEnded), not on press.
    /// </summary>
    private void playPauseButton_Input(InputPhase inputPhase, BroadcastCollider brodcastCollider) {
        if (inputPhase == InputPhase.InputEnded) {
            PlayPauseButtonAction();
        }
    }

    private void MainMenu_Input(InputPhase inputPhase, BroadcastCollider brodcastCollider) {
        if (inputPhase == InputPhase.InputEnded) {
            MainMenuButtonAction();
        }
    }

    private void PlayAgain_Input(InputPhase inputPhase, BroadcastCollider brodcastCollider) {
        if (inputPhase == InputPhase.InputEnded) {
            PlayAgainButtonAction();
        }
    }

    private void Next_Input(InputPhase inputPhase, BroadcastCollider brodcastCollider) {
        if (inputPhase == InputPhase.InputEnded) {
            NextButtonAction();
        }
    }

    /// <summary>
    /// Resume uses the same toggle as the pause button, so it closes the pause popup and also
    /// notifies the peer.
    /// </summary>
    private void Resume_Input(InputPhase inputPhase, BroadcastCollider brodcastCollider) {
        if (inputPhase == InputPhase.InputEnded) {
            PlayPauseButtonAction();
        }
    }

    /// <summary>
    /// Step sizes come from the level's note count for the current difficulty. Example on Easy with
    /// 200 notes and advantagePercent 0.5: up = 0.5 / 200 * 2 = 0.005, down = 0.0025. Normal, Hard
    /// and Chopin set only the up step, so the down step keeps its current value, 0.02 from the
    /// field initializer.
    /// </summary>
    private void SetOnePlayerGame() {
        switch (Saver.Instance.difficulty) {
            case Difficulty.Easy:
                advantageUpPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Easy].noteAmount) * 2f;
                advantageDownPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Easy].noteAmount);
                break;

            case Difficulty.Normal:
                advantageUpPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Normal].noteAmount) * 2f;
                break;

            case Difficulty.Hard:
                advantageUpPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Hard].noteAmount) * 2f;
                break;

            case Difficulty.Chopin:
                advantageUpPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Chopin].noteAmount);
                break;
        }
    }

    /// <summary>
    /// Hides the pause button until StartBroadcastingData shows it and subscribes DataReceived,
    /// which TwoPlayersLoadLevel unsubscribes when leaving the scene.
    /// </summary>
    private void SetTwoPlayersGame() {
        playPauseButton.gameObject.SetActive(false);
        GKExtension.DataReceived += DataReceived;
        // Both steps are set here, so in two-player both directions scale with the note count.
        switch (Saver.Instance.difficulty) {
            case Difficulty.Easy:
                advantageUpPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Easy].noteAmount) * 2f;
                advantageDownPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Easy].noteAmount) * 2f;
                break;
            case Difficulty.Normal:
                advantageUpPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Normal].noteAmount);
                advantageDownPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Normal].noteAmount);
                break;
            case Difficulty.Hard:
                advantageUpPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Hard].noteAmount) * 2f;
                advantageDownPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Hard].noteAmount) * 2f;
                break;
            case Difficulty.Chopin:
                advantageUpPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Chopin].noteAmount);
                advantageDownPercent = advantagePercent / (Saver.Instance.levelContents[Application.loadedLevelName][Difficulty.Chopin].noteAmount);
                break;
        }
    }

    #endregion

    #region TwoPlayersSetup

    /// <summary>
    /// Shows the pause button that SetTwoPlayersGame hid.
    /// </summary>
    public void StartBroadcastingData() {
        playPauseButton.gameObject.SetActive(true);
    }

    public void StopBroadcastingData() {

    }

    /// <summary>
    /// Applies an opcode from the other peer. Null data or fewer than four bytes are ignored, as
    /// are opcodes outside 0 to 7.
    /// </summary>
    private void DataReceived(byte[] data) {
        if (data == null) {
            return;
        }
        if (data.Length < 4) {
            return;
        }
        // BitConverter reads in the machine's byte order, the same order SendData writes it.
        int algo = BitConverter.ToInt32(data, 0);
        switch (algo) {
            // A peer sends 0 when its own advantage rises. The receiver calls both Decrease
            // methods; only the one for its own role runs, and it moves the shared value the same
            // way it moved on the sender.
            case 0:
                DecreaseServerAdventage(false);
                DecreaseClientAdventage(false);
                break;
            case 1:
                IncreaseServerAdventage(false);
                IncreaseClientAdventage(false);
                break;
            case 2:
                // Opcode 2 has no action here.
                break;
            case 3:
                // Toggles pause without sending anything back, so the two peers don't echo the
                // toggle to each other.
                ShowToPlayersPausePopup();
                break;
            case 4:
                NextTwoPlayersButtonAction(false);
                break;
            case 5:
                PlayAgainTwoPlayersButtonAction(false);
                break;
            case 6:
                // 6 comes from the server releasing its special, so figure1 attacks figure2; 7
                // comes from the client, so figure2 attacks figure1, matching what the sender
                // plays.
                StartCoroutine(FigureSpecialCoroutine(figure1.GetComponent(typeof(IFigure)) as IFigure, figure2.GetComponent(typeof(IFigure)) as IFigure));
                break;
            case 7:
                StartCoroutine(FigureSpecialCoroutine(figure2.GetComponent(typeof(IFigure)) as IFigure, figure1.GetComponent(typeof(IFigure)) as IFigure));
                break;
        }

    }

    /// <summary>
    /// Runs only on the server. Example: at 0.5 with up 0.01, the server moves to 0.51 and sends 0;
    /// the client runs DecreaseClientAdventage, which also adds 0.01, so both read 0.51.
    /// </summary>
    private void IncreaseServerAdventage(bool sendData) {
        if (Saver.Instance.peer != Peer.Server) {
            return;
        }
        if (sendData) {
            SendData(0);
        }
        // A step that would pass 1 is skipped entirely, not clamped: 0.995 plus 0.01 leaves the
        // value at 0.995.
        if (advantagePercent + advantageUpPercent <= 1f) {
            advantagePercent = advantagePercent + advantageUpPercent;
        }
    }
    /// <summary>
    /// Runs only on the server, sends 1 and lowers the shared value; the client mirrors it in
    /// IncreaseClientAdventage.
    /// </summary>
    private void DecreaseServerAdventage(bool sendData) {
        if (Saver.Instance.peer != Peer.Server) {
            return;
        }
        if (sendData) {
            SendData(1);
        }
        // A step that would drop below 0 is skipped, leaving the value unchanged.
        if (advantagePercent - advantageDownPercent >= 0) {
            advantagePercent = advantagePercent - advantageDownPercent;
        }
    }
    /// <summary>
    /// Runs only on the client. A gain for the client lowers the shared value, since values below
    /// 0.5 favor the client; the server mirrors it through opcode 0.
    /// </summary>
    private void IncreaseClientAdventage(bool sendData) {
        if (Saver.Instance.peer != Peer.Client) {
            return;
        }
        if (sendData) {
            SendData(0);
        }
        if (advantagePercent - advantageDownPercent >= 0) {
            advantagePercent = advantagePercent - advantageDownPercent;
        }

    }
    /// <summary>
    /// Runs only on the client; a loss for the client raises the shared value, and the server
    /// mirrors it through opcode 1.
    /// </summary>
    private void DecreaseClientAdventage(bool sendData) {
        if (Saver.Instance.peer != Peer.Client) {
            return;
        }
        if (sendData) {
            SendData(1);
        }
        if (advantagePercent + advantageUpPercent <= 1f) {
            advantagePercent = advantagePercent + advantageUpPercent;
        }
    }
    /// <summary>
    /// An advantage equal to 0.5, within Mathf.Approximately, shows nothing. Otherwise only the
    /// peer that is ahead shows the prompt: the client below 0.5, the server above it.
    /// </summary>
    private void GenerateEventTwoPlayers() {
        if (Mathf.Approximately(advantagePercent, 0.5f)) {
            return;
        }
        switch (Saver.Instance.peer) {
            case Peer.Client:
                if (advantagePercent < 0.5f) {
                    // Scales the prompt in, holds it for the difficulty's display time, then
                    // HideEvent with false hides it with no reward if it wasn't released first.
                    specialEventSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                        new SimultaneousKeyFrame(1, new ScaleToLocalX(2, specialsEvents[0], 1f, 0.5f, Ease.EaseOutBounce), new ScaleToLocalY(3, specialsEvents[0], 1f, 0.5f, Ease.EaseOutBounce)),
                        new DelayKeyframe(4, eventDisplayTime[Saver.Instance.difficulty]),
                        new InvokeDelagate(5, HideEvent, false) });
                    Animate.Instance.StartKeyFrame(specialEventSeqKeyFrame);
                    specialEventGenerated = true;
                }
                break;

            case Peer.Server:
                if (advantagePercent > 0.5f) {
                    specialEventSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                        new SimultaneousKeyFrame(1, new ScaleToLocalX(2, specialsEvents[0], 1f, 0.5f, Ease.EaseOutBounce), new ScaleToLocalY(3, specialsEvents[0], 1f, 0.5f, Ease.EaseOutBounce)),
                        new DelayKeyframe(4, eventDisplayTime[Saver.Instance.difficulty]),
                        new InvokeDelagate(5, HideEvent, false) });
                    Animate.Instance.StartKeyFrame(specialEventSeqKeyFrame);
                    specialEventGenerated = true;
                }
                break;
        }
    }
    /// <summary>
    /// Pause toggle as run for the other peer: it always pauses the music and animates the popup,
    /// never using the stored-position path of PauseGameNow.
    /// </summary>
    private void ShowToPlayersPausePopup() {
        switch (gameState) {
            case GameState.Play:
                gameState = GameState.Pause;
                playPauseButton.GetComponent<Sprite>().ChangeFrame2(15);
                if (pausePopupSeqKeyFrame != null) {
                    Animate.Instance.StopKeyFrame(pausePopupSeqKeyFrame);
                }
                NoteEmitter.Instance.musicAudioSource.Pause();
                // A time scale of 0 freezes gameplay; PausePopupAnimationFinished sets it back to
                // 1 after the closing animation.
                Time.timeScale = 0f;
                pausePopupSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                        new SimultaneousKeyFrame(1, new NPScaleToLocalX(2, pausePopup, 1f, 0.5f, Ease.EaseOutBounce), new NPScaleToLocalY(3, pausePopup, 1f, 0.5f, Ease.EaseOutBounce))
                    });
                Animate.Instance.StartKeyFrame(pausePopupSeqKeyFrame);
                break;

            case GameState.Pause:
                gameState = GameState.Play;
                playPauseButton.GetComponent<Sprite>().ChangeFrame2(19);
                if (pausePopupSeqKeyFrame != null) {
                    Animate.Instance.StopKeyFrame(pausePopupSeqKeyFrame);
                }
                pausePopupSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                        new SimultaneousKeyFrame(1, new NPScaleToLocalX(2, pausePopup, 0f, 0.5f, Ease.EaseInBack), new NPScaleToLocalY(3, pausePopup, 0f, 0.5f, Ease.EaseInBack)),
                        new InvokeDelagate(4, PausePopupAnimationFinished) });
                Animate.Instance.StartKeyFrame(pausePopupSeqKeyFrame);
                break;
        }
    }

    /// <summary>
    /// End screen for both peers: it always shows the win popup, with the score, stars, accuracy
    /// and combo count.
    /// </summary>
    private void ShowTwoPlayersStatistcis() {
        gameState = GameState.End;
        playPauseButton.gameObject.SetActive(false);
        // Example: raw 12000 with a difficulty multiplier of 1.5 gives a final score of 18000.
        scoreToSave = Mathf.RoundToInt(totalScore * Saver.Instance.difficultyMultiplier[Saver.Instance.difficulty]);
        for (int i = 0; i < Saver.Instance.rankPercent.Count; i++) {
            // Adds one star per rankPercent threshold the raw score reaches as a percentage of
            // maxScoreValue. Example: 7000 of 10000 is 70, and thresholds 30, 60 and 90 give two
            // stars.
            if ((((float)(totalScore) / (float)Saver.Instance.levelContents[Application.loadedLevelName][Saver.Instance.difficulty].maxScoreValue) * 100) >= Saver.Instance.rankPercent[i]) {
                starCountToSave++;
            }
        }

        winTotalScoreSprite.Text = "Total Score: " + scoreToSave.ToString();
        // Example: 45 caught of 50 released gives 90. The clamp keeps the shown value between 0
        // and 100.
        winAccuracy.Text = "Accuracy: " + Mathf.Clamp(Mathf.RoundToInt((float)caughtNoteAmount / (float)releasedNoteAmount * 100), 0, 100).ToString();
        winComboAmount.Text = "Combo Amount: " + bonusAmount.ToString();
        // winPopupStars needs at least as many entries as the star count can reach.
        for (int i = 0; i < starCountToSave; i++) {
            winPopupStars[i].renderer.enabled = true;
        }
        winLosePopupSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                new DelayKeyframe(1, 3f),
                new SimultaneousKeyFrame(2, new NPScaleToLocalX(3, winPopup, 0.8f, 0.5f, Ease.EaseOutBounce), new NPScaleToLocalY(4, winPopup, 0.8f, 0.5f, Ease.EaseOutBounce))
            });
        Animate.Instance.StartKeyFrame(winLosePopupSeqKeyFrame);
    }

    /// <summary>
    /// With sendData true (the local button) it sends opcode 4 so the peer runs the same step with
    /// false, and both then load.
    /// </summary>
    private void NextTwoPlayersButtonAction(bool sendData) {
        if (sendData) {
            SendData(4);
        }
        switch (Saver.Instance.peer) {
            case Peer.Server:
                if (DebuggerLog.GlobalLog) {
                    Debug.Log("SERVER: ");
                    Debug.Log("Application.loadedLevel: " + Application.loadedLevel);
                }
                // The server checks its own save for whether the next stage is finished.
                if ((Application.loadedLevel < 19) && (Saver.Instance.IsLevelFinished(Saver.Instance.stageToLevelNumberDict[Application.loadedLevel + 1]))) {
                    Saver.Instance.sceneToLoad += 2;
                } else {
                    Saver.Instance.sceneToLoad = 3;
                }
                break;
            case Peer.Client:
                if (DebuggerLog.GlobalLog) {
                    Debug.Log("CLIENT: ");
                    Debug.Log("Application.loadedLevel: " + Application.loadedLevel);
                }
                // The client compares the next stage with the server's finished level held in
                // serverFinishedLevel.
                if ((Application.loadedLevel < 19) && (Saver.Instance.stageToLevelNumberDict[Application.loadedLevel + 1] <= Saver.Instance.serverFinishedLevel)) {
                    Saver.Instance.sceneToLoad += 2;
                } else {
                    Saver.Instance.sceneToLoad = 3;
                }
                break;
        }
        TwoPlayersLoadLevel();
    }

    private void PlayAgainTwoPlayersButtonAction(bool sendData) {
        if (sendData) {
            SendData(5);
        }
        // Play Again records the current scene index as the one to load and sends opcode 5 so the
        // peer does the same.
        Saver.Instance.sceneToLoad = Application.loadedLevel;
        TwoPlayersLoadLevel();
    }

    /// <summary>
    /// Not sent to the peer: this side resets its peer role, disconnects the session and leaves
    /// alone.
    /// </summary>
    private void MainMenuTwoPlayersButtonAction() {
        Saver.Instance.sceneToLoad = 1; //main menu
        Saver.Instance.peer = Peer.None;
        GKExtension.Disconnect();
        TwoPlayersLoadLevel();
    }

    /// <summary>
    /// Every two-player exit deletes the save, unhooks NoteEmitter's network events and
    /// DataReceived, then loads scene 0.
    /// </summary>
    private void TwoPlayersLoadLevel() {
        FredericSaveGame.DeleteSaveGame();
        NoteEmitter.Instance.DisconnectGKExtensionEvents();
        GKExtension.DataReceived -= DataReceived;
        Application.LoadLevel(0);
    }

    /// <summary>
    /// An opcode for the other peer's DataReceived, in the byte order it reads.
    /// </summary>
    private void SendData(int opcode) {
        GKExtension.SendData(BitConverter.GetBytes(opcode));
    }
    #endregion

    #region UIButtons
    /// <summary>
    /// Deletes the save game, then shows the one-player or two-player results according to the peer
    /// role.
    /// </summary>
    public void ShowStatistics() {
        FredericSaveGame.DeleteSaveGame();
        switch (Saver.Instance.peer) {
            case Peer.None:
                ShowOnePlayerStatistics();
                break;

            case Peer.Server:
            case Peer.Client:
                ShowTwoPlayersStatistcis();
                break;
        }
    }

    /// <summary>
    /// Each button router picks the one-player or two-player action from Saver.Instance.peer.
    /// </summary>
    private void NextButtonAction() {
        switch (Saver.Instance.peer) {
            case Peer.None:
                NextOnePlayerButtonAction();
                break;

            case Peer.Server:
            case Peer.Client:
                NextTwoPlayersButtonAction(true);
                break;
        }
    }

    private void PlayAgainButtonAction() {
        switch (Saver.Instance.peer) {
            case Peer.None:
                PlayAgainOnePlayerButtonAction();
                break;

            case Peer.Server:
            case Peer.Client:
                PlayAgainTwoPlayersButtonAction(true);
                break;
        }
    }

    private void MainMenuButtonAction() {
        switch (Saver.Instance.peer) {
            case Peer.None:
                MainMenuOnePlayerButtonAction();
                break;

            case Peer.Server:
            case Peer.Client:
                MainMenuTwoPlayersButtonAction();
                break;
        }
    }
    #endregion
    #region Events
    /// <summary>
    /// Called to offer a special event; the one-player and two-player rules are in the methods it
    /// calls.
    /// </summary>
    public void GenerateEvent() {
        switch (Saver.Instance.peer) {
            case Peer.None:
                GenerateEventOnePlayer();
                break;

            case Peer.Server:
            case Peer.Client:
                GenerateEventTwoPlayers();
                break;
        }
    }

    public void IncreaseReleasedNoteAmount() {
        releasedNoteAmount++;
    }

    public void IncreaseCaughtNoteAmount() {
        caughtNoteAmount++;
    }

    public void IncreaseBonusAmount() {
        bonusAmount++;
    }

    /// <summary>
    /// Updates the shown text at once and replays the score animation on every call.
    /// </summary>
    public void IncreaseTotalScore(int additionalScore) {
        totalScore += additionalScore;
        totalScoreSpriteText.Text = totalScore.ToString();
        totalScoreAnimationComponent.Play();
    }

    /// <summary>
    /// In two-player only the method for this peer's role runs and it notifies the other peer; in
    /// one-player the value just rises, skipping a step that would pass 1.
    /// </summary>
    public void IncreaseAdvantage() {
        if (Saver.Instance.peer != Peer.None) {
            IncreaseServerAdventage(true);
            IncreaseClientAdventage(true);
            return;
        }
        if (advantagePercent + advantageUpPercent <= 1f) {
            advantagePercent = advantagePercent + advantageUpPercent;
        }
    }

    /// <summary>
    /// Same split as IncreaseAdvantage, in the lowering direction.
    /// </summary>
    public void DecreaseAdvantage() {
        if (Saver.Instance.peer != Peer.None) {
            DecreaseServerAdventage(true);
            DecreaseClientAdventage(true);
            return;
        }
        if (advantagePercent - advantageDownPercent >= 0) {
            advantagePercent = advantagePercent - advantageDownPercent;
        }
    }

    /// <summary>
    /// Does nothing at the maximum of 5. Example: going from 1 to 2 lights marker 0, from 4 to 5
    /// lights marker 3.
    /// </summary>
    public void IncreaseMultiplier() {
        if (multiplierValue == multiplierMaxValue) {
            return;
        }
        multiplierValue++;
        multiplierXOnArray[multiplierValue - 2].enabled = true;
    }

    /// <summary>
    /// Restarts the combo chain, the multiplier and the queued-note count, hides every marker and
    /// also lowers the advantage once.
    /// </summary>
    public void ResetMultiplier() {
        resetCombo();
        multiplierValue = 1;
        queueNoteCount = 0;
        for (int i = 0; i < multiplierXOnArray.Length; i++) {
            multiplierXOnArray[i].enabled = false;
        }
        DecreaseAdvantage();
    }

    /// <summary>
    /// Every call raises the advantage; every tenth consecutive call also raises the multiplier.
    /// </summary>
    public void IncreaseQueueNoteCount() {
        queueNoteCount++;
        if (queueNoteCount == queueNoteLimit) {
            IncreaseMultiplier();
            queueNoteCount = 0;
        }
        IncreaseAdvantage();
    }

    /// <summary>
    /// Returns the bonus animation's clip length so the caller can wait for it; both bonus methods
    /// also add one to the combo count shown at the end.
    /// </summary>
    public float ReleasePerfectBonusScore(int score) {
        IncreaseBonusAmount();
        bonusScoreSpriteText.Text = score.ToString();
        perfectBounsAnimationComponent.Play();
        bonusScoreAnimationComponent.Play();
        return bonusScoreAnimationComponent.clip.length;
    }

    public float ReleaseExcellentBonusScore(int score) {
        IncreaseBonusAmount();
        bonusScoreSpriteText.Text = score.ToString();
        excellentBonusAnimationComponent.Play();
        bonusScoreAnimationComponent.Play();
        return bonusScoreAnimationComponent.clip.length;
    }
    #endregion

    /// <summary>
    /// Toggles locally and, in two-player, sends opcode 3 so the peer toggles too.
    /// </summary>
    private void PlayPauseButtonAction() {
        PauseGameNow();
        if (Saver.Instance.peer != Peer.None) {
            SendData(3);
        }
    }


    /// <summary>
    /// Only pauses: a request while already paused is ignored, so it can't resume the game by
    /// mistake.
    /// </summary>
    public void PauseGame(bool pauseSignal = false) {
        if (gameState != GameState.Pause) {
            if (DebuggerLog.GlobalLog) {
                Debug.Log("Sending to PauseGameNow with immediate response");
            }
            PauseGameNow(pauseSignal);
        } else if (DebuggerLog.GlobalLog) {
            Debug.Log("Ignoring PauseGame request, current state: " + gameState);
        }
    }

    public void PauseAudioSourceAfterResume() {
    }

    /// <summary>
    /// Wraps the stored sample position; -1 marks that none is stored.
    /// </summary>
    public int timeSamples { get { return __timeSamples; } set { __timeSamples = value; } }

    /// <summary>
    /// Toggles between Play and Pause; in End state nothing happens.
    /// </summary>
    public void PauseGameNow(bool pauseSignal = false) {
        if (DebuggerLog.GlobalLog) {
            Debug.Log("PauseGameNow: " + pauseSignal + ", currentState: " + gameState);
        }
        switch (gameState) {
            case GameState.Play:
                playPauseButton.GetComponent<Sprite>().ChangeFrame2(15, Vector3.zero, true);
                gameState = GameState.Pause;
                if (pausePopupSeqKeyFrame != null) {
                    Animate.Instance.StopKeyFrame(pausePopupSeqKeyFrame);
                }
                Time.timeScale = 0f;
                // With a signal the music is stopped and its sample position stored, and the popup
                // opens at once at full x and y scale. Without one the music is paused and the
                // popup scales in.
                if (pauseSignal) {
                    timeSamples = NoteEmitter.Instance.musicAudioSource.timeSamples;
                    NoteEmitter.Instance.musicAudioSource.Stop();
                    pausePopup.transform.localScale = new Vector3(1f, 1f, pausePopup.transform.localScale.z);
                } else {
                    NoteEmitter.Instance.musicAudioSource.Pause();
                    pausePopupSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                        new SimultaneousKeyFrame(1, new NPScaleToLocalX(2, pausePopup, 1f, 0.5f, Ease.EaseOutBounce), new NPScaleToLocalY(3, pausePopup, 1f, 0.5f, Ease.EaseOutBounce))
                    });
                    Animate.Instance.StartKeyFrame(pausePopupSeqKeyFrame);
                }
                break;

            case GameState.Pause:
                gameState = GameState.Play;
                playPauseButton.GetComponent<Sprite>().ChangeFrame2(19, Vector3.zero, true);
                if (pausePopupSeqKeyFrame != null) {
                    Animate.Instance.StopKeyFrame(pausePopupSeqKeyFrame);
                }
                // The resume plays the closing animation first; time and music restart only when
                // PausePopupAnimationFinished runs at its end.
                pausePopupSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                        new SimultaneousKeyFrame(1, new NPScaleToLocalX(2, pausePopup, 0f, 0.5f, Ease.EaseInBack), new NPScaleToLocalY(3, pausePopup, 0f, 0.5f, Ease.EaseInBack)),
                        new InvokeDelagate(4, PausePopupAnimationFinished) });
                Animate.Instance.StartKeyFrame(pausePopupSeqKeyFrame);
                break;
        }
    }

    /// <summary>
    /// Restores the time scale, puts back any stored sample position once and clears it, then
    /// restarts the music.
    /// </summary>
    private void PausePopupAnimationFinished(int id, object param) {
        Time.timeScale = 1f;
        if (timeSamples >= 0) {
            NoteEmitter.Instance.musicAudioSource.timeSamples = timeSamples;
            timeSamples = -1;
        }
        NoteEmitter.Instance.musicAudioSource.Play();
    }

    #region Win/Lose Popups
    /// <summary>
    /// After a win at End it fades out, plays the level's outro and then loads the next scene; the
    /// last level plays the credits and goes to the main menu instead.
    /// </summary>
    private void NextOnePlayerButtonAction() {
        if (actionChoosen) {
            return;
        }
        actionChoosen = true;
        if (gameState == GameState.End && advantagePercent >= 0.5f) {
            fadePlaneObject.SetActive(true);
            if (Application.loadedLevel < 19) {
                Saver.Instance.sceneToLoad = Application.loadedLevel + 1;
                if (Saver.Instance.gameMode == Saver.GAMEMODE_CAMPAIGN) {
                    // In campaign mode the saved level becomes the stage two scene indexes ahead
                    // in stageToLevelNumberDict.
                    Saver.Instance.SaveGameLevel = Saver.Instance.stageToLevelNumberDict[Application.loadedLevel + 2];
                }
                nextButtonKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                    new FadeInKeyFrame(1, fadePlaneMaterial, 1f, 1f),
                    new DelayKeyframe(2, 0.5f),
                    new MovieKeyFrame(3, Application.loadedLevelName + "Outro"),
                    new DelayKeyframe(4, 1f),
                    new InvokeDelagate(5, OnePlayerLoadLevel)
                });
            } else {
                Saver.Instance.sceneToLoad = 1; //main menu
                nextButtonKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                    new FadeInKeyFrame(1, fadePlaneMaterial, 1f, 1f),
                    new DelayKeyframe(2, 0.5f),
                    new MovieKeyFrame(3, Application.loadedLevelName + "Outro"),
                    new DelayKeyframe(4, 1f),
                    new MovieKeyFrame(5, "Credits"),
                    new InvokeDelagate(5, OnePlayerLoadLevel)
                });
            }
        }
        Animate.Instance.StartKeyFrame(nextButtonKeyFrame);
    }

    /// <summary>
    /// Below scene index 17 it turns the globe to the entry for the finished level, using 0 for any
    /// other name, and loads scene 26; otherwise it loads scene 0. Both paths delete the save
    /// first.
    /// </summary>
    private void OnePlayerLoadLevel(int id, object param) {
        if (Application.loadedLevel < 17) {
            switch (Application.loadedLevelName) {
                case "France":
                    Globe.MoveTo(0);
                    break;
                case "Jamaica":
                    Globe.MoveTo(1);
                    break;
                case "WildWest":
                    Globe.MoveTo(2);
                    break;
                case "NewYork":
                    Globe.MoveTo(3);
                    break;
                case "Japan":
                    Globe.MoveTo(4);
                    break;
                case "Moscow":
                    Globe.MoveTo(5);
                    break;
                case "Ireland":
                    Globe.MoveTo(6);
                    break;
                default:
                    Globe.MoveTo(0);
                    break;
            }
            FredericSaveGame.DeleteSaveGame();
            Application.LoadLevel(26);
        } else {
            FredericSaveGame.DeleteSaveGame();
            Application.LoadLevel(0);
        }
    }

    /// <summary>
    /// Sets the current scene as the one to load, asks for an advertisement, deletes the save and
    /// loads scene 0.
    /// </summary>
    private void PlayAgainOnePlayerButtonAction() {
        if (actionChoosen) {
            return;
        }
        actionChoosen = true;

        Saver.Instance.sceneToLoad = Application.loadedLevel;
        Saver.advertisementRequest = true;
        FredericSaveGame.DeleteSaveGame();
        Application.LoadLevel(0);
    }


    /// <summary>
    /// Same exit as Play Again, but with the main menu (scene 1) as the scene to load.
    /// </summary>
    private void MainMenuOnePlayerButtonAction() {
        if (actionChoosen) {
            return;
        }
        actionChoosen = true;
        Saver.Instance.sceneToLoad = 1; //main menu
        FredericSaveGame.DeleteSaveGame();
        Saver.advertisementRequest = true;
        Application.LoadLevel(0);
    }

    private void GoToFacebook() {
    }

    private void GoToTwitter() {
    }
    #endregion Win/Lose Popups
    #region UI Events on wins
    /// <summary>
    /// Stores the level result first, then shows the win sequence or the lose popup; 0.5 or more
    /// counts as a win in both.
    /// </summary>
    private void ShowOnePlayerStatistics() {
        playPauseButton.gameObject.SetActive(false);

        scoreToSave = Mathf.RoundToInt(totalScore * Saver.Instance.difficultyMultiplier[Saver.Instance.difficulty]);

        for (int i = 0; i < Saver.Instance.rankPercent.Count; i++) {
            if ((((float)(totalScore) / (float)Saver.Instance.levelContents[Application.loadedLevelName][Saver.Instance.difficulty].maxScoreValue) * 100) >= Saver.Instance.rankPercent[i]) {
                starCountToSave++;
            }
        }
        // The saved result and the popup below both count 0.5 or more as a win.
        Saver.Instance.SetLevelResults(Saver.Instance.difficulty, Application.loadedLevelName, (advantagePercent >= 0.5f), scoreToSave, starCountToSave, true);
        gameState = GameState.End;
        if (advantagePercent >= 0.5f) {
            fadePlaneObject.SetActive(true);
            // Fade in, play the level's finisher movie, show the win character, fade out, then
            // open the win popup.
            winKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                new FadeInKeyFrame(1, fadePlaneMaterial, 1f, 1f),
                new DelayKeyframe(2, 0.5f),
                new MovieKeyFrame(3, Application.loadedLevelName + "Finisher"),
                new DelayKeyframe(4, 0.5f),
                new InvokeDelagate(5, DisplayWinChopin),
                new DelayKeyframe(6, 0.5f),
                new FadeInKeyFrame(7, fadePlaneMaterial, 0f, 1f),
                new InvokeDelagate(8, DisplayWinPopup)
            });
            Animate.Instance.StartKeyFrame(winKeyFrame);
            NoteEmitter.Instance.musicAudioSource.Stop(); //Mute the soundtrack
        } else {
            DisplayLosePopup();
        }
    }

    /// <summary>
    /// Bonus levels are skipped. A finisher makes both the finisher and outro movies available, an
    /// outro only the outro; the progress is cloud-saved before playback. param must be the movie
    /// name as a string.
    /// </summary>
    private void PlayMovie(int id, object param) {
        if (Application.loadedLevelName.Contains("Bonus")) {
            return;
        }
        if (((string)param).Contains("Finisher")) {
            Saver.Instance.SetMovieAvailability(Application.loadedLevelName, LevelMovie.Finisher, true);
            Saver.Instance.SetMovieAvailability(Application.loadedLevelName, LevelMovie.Outro, true);
        }
        if (((string)param).Contains("Outro")) {
            Saver.Instance.SetMovieAvailability(Application.loadedLevelName, LevelMovie.Outro, true);
        }
        // saving movie information.
        Saver.Instance.CloudSave(false);
        Saver.Instance.MoviePlayback.PlayMovie((string)param, true);
    }

    /// <summary>
    /// Scene index 17 doesn't show the win character or notification.
    /// </summary>
    private void DisplayWinChopin(int id, object param) {
        if (Application.loadedLevel != 17) {
            winChopin.renderer.enabled = true;
            winNotification.renderer.enabled = true;
        }
    }

    /// <summary>
    /// All achievement icons start hidden.
    /// </summary>
    private void initAchievement() {
        foreach (var item in achievementsIcon) {
            item.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Above scene index 19 the first Next button is hidden. The popup waits 3 seconds, then scales
    /// to 0.8.
    /// </summary>
    private void DisplayWinPopup(int id, object param) {
        //display finish screen according to locked content
        if (Application.loadedLevel > 19) {
            //final level
            nextBCs[0].gameObject.SetActive(false);
        }
        NoteEmitter.Instance.musicAudioSource.Stop();//Mute the soundtrack

        List<AchievementType> achievementTypeList = new List<AchievementType>();
        // A special that landed on the player during the level is reported to Saver.
        if (!invictible) {
            Saver.Instance.OpponentWonSpecial = true;
        }
        int j = 0;
        GameObject achievement;
        Vector3 localPosition;
        List<IAnimateKeyFrame> keyframes = new List<IAnimateKeyFrame>();
        foreach (var ach in achievementTypeList) {

            achievement = achievementsIcon[((int)ach) - 1];
            localPosition = achievement.transform.localPosition;
            localPosition.x = localPosition.x + j++ * 9;
            achievement.transform.localPosition = localPosition;
            achievement.transform.localScale = Vector3.zero;
            achievement.renderer.enabled = true;
            keyframes.Add(new SimultaneousKeyFrame(j + 5, new NPScaleToLocalX(1, achievement.transform, 1f, 0.5f, Ease.EaseInOutBounce),
                new NPScaleToLocalY(2, achievement.transform, 1f, 0.5f, Ease.EaseInOutBounce)));
        }
        winTotalScoreSprite.Text = "Total Score: " + scoreToSave.ToString();
        winAccuracy.Text = "Accuracy: " + Mathf.Clamp(Mathf.RoundToInt((float)caughtNoteAmount / (float)releasedNoteAmount * 100), 0, 100).ToString();
        winComboAmount.Text = "Combo Amount: " + bonusAmount.ToString();
        for (int i = 0; i < starCountToSave; i++) {
            winPopupStars[i].renderer.enabled = true;
        }
        // The success sound plays on every win popup except on scene index 17.
        if (Application.loadedLevel != 17) {
            NoteEmitter.Instance.musicAudioSource.PlayOneShot(Resources.Load("Sounds/SFX/Musicality", typeof(AudioClip)) as AudioClip);
        }
        // Adds the icon pop-ins as a third step only when there are any; otherwise the sequence is
        // just the delay and the popup scale.
        if (keyframes.Count > 0) {
            winLosePopupSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                new DelayKeyframe(1, 3f),
                new SimultaneousKeyFrame(2, new NPScaleToLocalX(3, winPopup, 0.8f, 0.5f, Ease.EaseOutBounce), new NPScaleToLocalY(4, winPopup, 0.8f, 0.5f, Ease.EaseOutBounce)),
                new SequenceKeyFrame(3, keyframes.ToArray())
            });
        } else {
            winLosePopupSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                new DelayKeyframe(1, 3f),
                new SimultaneousKeyFrame(2, new NPScaleToLocalX(3, winPopup, 0.8f, 0.5f, Ease.EaseOutBounce), new NPScaleToLocalY(4, winPopup, 0.8f, 0.5f, Ease.EaseOutBounce)),
            });
        }

        Animate.Instance.StartKeyFrame(winLosePopupSeqKeyFrame);
    }

    /// <summary>
    /// Sets End, fills the texts and stars, scales in the lose popup after 3 seconds and
    /// cloud-saves. losePopupStars needs as many entries as the star count.
    /// </summary>
    public void DisplayLosePopup() {
        //display finish screen according to locked content
        gameState = GameState.End;
        loseTotalScoreSprite.Text = "Total Score: " + scoreToSave.ToString();
        loseAccuracy.Text = "Accuracy: " + Mathf.Clamp(Mathf.RoundToInt((float)caughtNoteAmount / (float)releasedNoteAmount * 100), 0, 100).ToString();
        loseComboAmount.Text = "Combo Amount: " + bonusAmount.ToString();
        for (int i = 0; i < starCountToSave; i++) {
            losePopupStars[i].renderer.enabled = true;
        }
        winLosePopupSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                new DelayKeyframe(1, 3f),
                new SimultaneousKeyFrame(2, new NPScaleToLocalX(3, losePopup, 0.8f, 0.5f, Ease.EaseOutBounce), new NPScaleToLocalY(4, losePopup, 0.8f, 0.5f, Ease.EaseOutBounce))
            });
        Animate.Instance.StartKeyFrame(winLosePopupSeqKeyFrame);
        Saver.Instance.CloudSave(false);
    }

    /// <summary>
    /// Ahead (above 0.5), the player gets the prompt to release their own special. Otherwise the
    /// opponent's special plays at once, figure2 attacking figure1, and invictible is cleared.
    /// </summary>
    private void GenerateEventOnePlayer() {
        if (advantagePercent > 0.5f) {
            specialEventSeqKeyFrame = new SequenceKeyFrame(0, new IAnimateKeyFrame[] {
                new SimultaneousKeyFrame(1, new ScaleToLocalX(2, specialsEvents[0], 1f, 0.5f, Ease.EaseOutBounce), new ScaleToLocalY(3, specialsEvents[0], 1f, 0.5f, Ease.EaseOutBounce)),
                new DelayKeyframe(4, eventDisplayTime[Saver.Instance.difficulty]),
                new InvokeDelagate(5, HideEvent, false) });
            Animate.Instance.StartKeyFrame(specialEventSeqKeyFrame);
            specialEventGenerated = true;
        } else {
            if (figure1 != null && figure2 != null) {
                StartCoroutine(FigureSpecialCoroutine(figure2.GetComponent(typeof(IFigure)) as IFigure, figure1.GetComponent(typeof(IFigure)) as IFigure));
            }
            invictible = false;
        }
    }

    /// <summary>
    /// Passing true releases the special and stops the prompt's sequence. The timeout passes false
    /// and only hides the prompt.
    /// </summary>
    private void HideEvent(int id, object releaseSpecial) {
        // The flag and the prompt scale are reset on both paths, so a timeout and a release both
        // end the prompt.
        specialEventGenerated = false;
        specialsEvents[0].localScale = new Vector3(0f, 0f, 1f);
        if ((bool)releaseSpecial) {
            Animate.Instance.StopKeyFrame(specialEventSeqKeyFrame);
            switch (Saver.Instance.peer) {
                case Peer.None:
                    HideEventOnePlayer();
                    break;

                case Peer.Server:
                case Peer.Client:
                    HideEventTwoPlayers();
                    break;
            }
        }
    }

    /// <summary>
    /// Releasing the special adds 1000 through ScoreEmitter, and figure1 attacks figure2 when both
    /// figures exist.
    /// </summary>
    private void HideEventOnePlayer() {
        ScoreEmitter.Instance.IncreaseTotalScore(1000);
        if (figure1 != null && figure2 != null) {
            StartCoroutine(FigureSpecialCoroutine(figure1.GetComponent(typeof(IFigure)) as IFigure, figure2.GetComponent(typeof(IFigure)) as IFigure));
        }
    }

    /// <summary>
    /// The score bonus is local; the opcode makes the other peer play the same attack as this side,
    /// with no null check on the figures.
    /// </summary>
    private void HideEventTwoPlayers() {
        ScoreEmitter.Instance.IncreaseTotalScore(1000);

        switch (Saver.Instance.peer) {
            case Peer.Server:
                SendData(6);
                StartCoroutine(FigureSpecialCoroutine(figure1.GetComponent(typeof(IFigure)) as IFigure, figure2.GetComponent(typeof(IFigure)) as IFigure));
                break;

            case Peer.Client:
                SendData(7);
                StartCoroutine(FigureSpecialCoroutine(figure2.GetComponent(typeof(IFigure)) as IFigure, figure1.GetComponent(typeof(IFigure)) as IFigure));
                break;
        }
    }
    #endregion

    /// <summary>
    /// Shows and animates the current special background, hides the 2D camera while the attacker's
    /// attack and then the victim's hit play, restores both, then advances the background index.
    /// </summary>
    private IEnumerator FigureSpecialCoroutine(IFigure attacker, IFigure victim) {
        specialBackgroungs[currentSpecialBackground].gameObject.SetActive(true);
        specialBackgroungs[currentSpecialBackground].animation.Play();
        Camera cam = null;
        // If several cameras are named "2DCamera", the last one found is used; with none, camera
        // handling is skipped.
        for (int i = 0; i < Camera.allCameras.Length; i++) {
            if (Camera.allCameras[i].name.Equals("2DCamera")) {
                cam = Camera.allCameras[i];
            }
        }
        if (cam != null) {
            cam.enabled = false;
        }
        // Each wait lasts as long as the duration returned by the figure's call.
        yield return new WaitForSeconds(attacker.ReleaseAttack());
        yield return new WaitForSeconds(victim.ReleaseHit());
        if (cam != null) {
            cam.enabled = true;
        }
        specialBackgroungs[currentSpecialBackground].animation.Stop();
        specialBackgroungs[currentSpecialBackground].gameObject.SetActive(false);
        // Example with three backgrounds: the index runs 0, 1, 2, then back to 0.
        if (currentSpecialBackground < specialBackgroungs.Length - 1) {
            currentSpecialBackground++;
        } else {
            currentSpecialBackground = 0;
        }
    }

    /// <summary>
    /// Runs the special-event release checks, then eases the bars and pointer toward their targets
    /// every frame.
    /// </summary>
    private void LateUpdate() {
        if (specialEventGenerated) {
            // The bot, a double tap, acceleration above 1 on any axis, or Space releases the
            // special; the tap tracker then starts over.
            if (NoteEmitter.Instance.enableBot || doubleTapRequest || Input.acceleration.x > 1f || Input.acceleration.y > 1f || Input.acceleration.z > 1f || Input.GetKeyDown(KeyCode.Space)) {
                HideEvent(5, true);
                tapCount = 0;
                tapTime = 0;
                tapState = 0;
            }
        }


        // Cleared every frame, so a double tap made when no prompt is showing is dropped.
        doubleTapRequest = false;
        // Example: fill 0.2 with target 0.4 at deltaTime 0.02 and speed 1 moves to 0.2 + 0.2 *
        // 0.02 = 0.204 this frame.
        multiplierOrangeBar.ProgressBar(Sprite.ProgressDirection.Top, Mathf.Lerp(multiplierOrangeBar.progressBar[2], multiplierProgressDict[multiplierValue], Time.deltaTime * multiplierLerpSpeed));
        advantageGreenBar.ProgressBar(Sprite.ProgressDirection.Right, Mathf.Lerp(advantageGreenBar.progressBar[1], advantagePercent, Time.deltaTime * advantageLerpSpeed));
        advantagePointerLPosition.x = Mathf.Lerp(advantagePointerLPosition.x, advantagePointerMinX + (advantagePointerMaxX - advantagePointerMinX) * advantagePercent, Time.deltaTime * advantageLerpSpeed);
        advantagePointer.localPosition = advantagePointerLPosition;

        // Only while TraceCollider is enabled: Escape goes to the main menu at End and toggles
        // pause otherwise.
        if (Input.GetKeyDown(KeyCode.Escape) && TraceCollider.Instance.IsEnabled) {
            if (gameState == GameState.End) {
                Debug.Log("MM BUTTN ACTION");
                MainMenuButtonAction();
            } else {
                Debug.Log("PAUSE BUTTON");
                PlayPauseButtonAction();
            }
        }
    }

    public enum GameState {
        Play, Pause, End
    }
}
