/*
 * Runs the game's front-end menu. It shows one board from menuBoards and one backdrop from
 * menuBackgrounds at a time, and currentBoard records which board is up. Start subscribes a
 * handler to each BroadcastCollider group; each handler ignores taps unless its board is current,
 * turns the pressed collider's array index into a private button enum and passes it to an Action
 * method. The Action methods switch boards, open popups or write choices onto the Saver singleton
 * and then load scene 0. Purchases and movie playback disable TraceCollider input and finish
 * through coroutines or callbacks, while the two-device session is driven by static GKExtension
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class GameMainMenu : MonoBehaviour
{
    /// <summary>
    /// Values stored in itemID so that OnTransactionFinishedWait knows which popup to restore; any
    /// value other than ITEM_BONUSLEVEL takes the remove-ads branch there.
    /// </summary>
    private const Int32 ITEM_REMOVEADS = 0;
    private const Int32 ITEM_BONUSLEVEL = 1;
    /// <summary>
    /// Static, so it keeps its value across scene loads within one run; Start clears it on the
    /// first menu start and checks the finished-difficulty achievements on each later start.
    /// </summary>
    public static Boolean firstRun = true;

    [SerializeField]
	public GameObject[] menuBackgrounds;

	[SerializeField]
	public GameObject[] menuBoards;

	[SerializeField]
	public BroadcastCollider[] mainButtons;

	[SerializeField]
	public BroadcastCollider[] competitionButtons;

	[SerializeField]
	public BroadcastCollider[] chapterSelectButtons;

	[SerializeField]
	public BroadcastCollider[] creditsButtons;

	[SerializeField]
	public BroadcastCollider[] helpButtons;

	[SerializeField]
	public BroadcastCollider[] playButtons;

	[SerializeField]
	public BroadcastCollider[] newGameDifficultyButtons;

	[SerializeField]
	public BroadcastCollider[] movieSelectButtons;

	[SerializeField]
	public BroadcastCollider[] btwifiTwoPlayersButtons;

	[SerializeField]
	public BroadcastCollider[] btwifiServerButtons;

	[SerializeField]
	public BroadcastCollider[] btwifiClientButtons;

	[SerializeField]
	public BroadcastCollider[] btwifiChapterSelectButtons;

	[SerializeField]
	public BroadcastCollider[] InputOptionsButtons;

	[SerializeField]
	public BroadcastCollider[] adsOptionsButtons;

	[SerializeField]
	public GameObject helpTouch;

	[SerializeField]
	public GameObject helpPC;

	[SerializeField]
	public SpriteText arenaDifficultyText;

	[SerializeField]
	public AudioSource audioSource;

	[SerializeField]
	public AudioClip inClip;

	[SerializeField]
	public AudioClip outClip;

	/// <summary>
	/// Board whose handlers currently accept input; each input handler returns at once unless this
	/// matches its own board. It starts as Main, the first enum value, which is why Start forces
	/// the first DisplayBoard call.
	/// </summary>
	private MenuBorads currentBoard;

	/// <summary>
	/// Last backdrop shown; DisplayBackground compares against it to skip unforced calls that
	/// request the same backdrop.
	/// </summary>
	private MenuBackgrounds currentBackground;

	[SerializeField]
	public GameObject arenaPopupWaiting;
	[SerializeField]
	public GameObject arenaPopupMessage;
	[SerializeField]
	public GameObject adsPopup;
	[SerializeField]
	public GameObject adsPopupWaiting;
	[SerializeField]
	public GameObject adsPopupMessage;

	[SerializeField]
	public MenuPiano menuPiano;

	/// <summary>
	/// True while the remove-ads popup waits for a choice: main-board buttons ignore taps, Escape
	/// closes the popup, and adsOptionsButtons only respond in this state.
	/// </summary>
	private bool isBuyingAdsRemove;

    /// <summary>
    /// State of the Credits-board hold gesture in UpdateCheats: stageCount is 1 while the second
    /// finger is down, stageTime is when that finger touched, and totalStage counts holds that met
    /// the timing window. ResetCheats zeroes all three.
    /// </summary>
    public Int32 stageCount;
    public Single stageTime;
    public Int32 totalStage;

    /// <summary>
    /// Set by RemoveAds or BuyBonusLevel before a purchase starts, and read by
    /// OnTransactionFinishedWait to choose which popup to reset and which board to show.
    /// </summary>
    private Int32 itemID;

	/// <summary>
	/// Groups a chapter or arena button's collider with the cover shown while it is locked and the
	/// text that shows its best result; [Serializable] lets arrays of it be filled in the
	/// inspector.
	/// </summary>
	[Serializable]
	public class ChapterButton
	{
		public BroadcastCollider brodcastCollider;
		public GameObject cover;
		public SpriteText text;
	}

	[SerializeField]
	public ChapterButton[] chapterButtons;

	[SerializeField]
	public GameObject chapterDifficultyPopup;

	/// <summary>
	/// One row of a difficulty popup: its collider, the star objects lit up to the recorded star
	/// count, and the text that shows the recorded score.
	/// </summary>
	[Serializable]
	public class ChapterPopupButton
	{
		public BroadcastCollider brodcastCollider;
		public GameObject[] stars;
		public SpriteText text;
	}
	[SerializeField]
	public ChapterPopupButton[] chapterDifficultyPopupButtons;
    [SerializeField]
    public Animation creditsAnimation;
    [SerializeField]
    public GameObject[] singleHelpBoards;
    /// <summary>
    /// Page of the help board, kept between HelpBoard0 and HelpBoard5 by SwitchSingleHelpBoard; the
    /// page-0 info buttons and their popups only respond while it is HelpBoard0.
    /// </summary>
    private SingleHelpBoards currentSingleHelpBoard;
    [SerializeField]
    public BroadcastCollider[] singleHelp0Buttons;
    [SerializeField]
    public BroadcastCollider[] singleHelp0PopupButtons;
	[SerializeField]
	public ChapterButton[] arenaButtons;
	[SerializeField]
	public GameObject arenaChapterSelectBack;
	[SerializeField]
	public GameObject arenaChapterSelectUnlock;
	[SerializeField]
	public GameObject arenaPadlockPopup;
	[SerializeField]
	public BroadcastCollider[] arenaPadlockPopupButtons;
	[SerializeField]
	public GameObject arenaUnlockPopup;
	[SerializeField]
	public BroadcastCollider[] arenaUnlockPopupButtons;
	[SerializeField]
	public GameObject arenaDifficultyPopup;
	[SerializeField]
	public ChapterPopupButton[] arenaDifficultyPopupButtons;
	/// <summary>
	/// Where the arena board's Back goes: true returns to the Play board, false to ChapterSelect.
	/// It is overwritten on every DisplayArenaChapterSelect call and reused when a bonus-level
	/// purchase finishes.
	/// </summary>
	private Boolean arenaReturnToPlay = true;
    /// <summary>
    /// movieName is handed to the movie playback; questionMark is shown in place of the button
    /// while the movie is not available.
    /// </summary>
    [Serializable]
    public class MovieButton
    {
        public string movieName;
        public BroadcastCollider brodcastCollider;
        public MeshRenderer questionMark;
    }
    /// <summary>
    /// One entry per level: the outer array index is the level passed to GetMovieAvailability, and
    /// each movieButtons index is cast to Enums.LevelMovie.
    /// </summary>
    [Serializable]
    public class MovieSelection
    {
        public string levelName;
        public MovieButton[] movieButtons;
    }
    [SerializeField]
    public GameObject[] movieSelectBoards;
    [SerializeField]
    public MovieSelection[] movieSelection;
    /// <summary>
    /// Set when a movie is chosen and cleared by StopMovie and FalseMovieChoosenFlag; while set,
    /// further movie taps and PlayMovie calls do nothing.
    /// </summary>
    private Boolean movieChoosen;
    /// <summary>
    /// Kept because the advertisement path starts the movie later, from HideAdvertisememnt, after
    /// the advertisement callback.
    /// </summary>
    private String moviePlaybackName;
    /// <summary>
    /// Page of movieSelectBoards, kept between 0 and Length - 1 by SwitchMovieSelection.
    /// </summary>
    private Int32 currentMovieSelectBoard;
    [SerializeField]
    public SpriteText btwifiNotification;
    /// <summary>
    /// Peer id of the client whose request the server side is handling; while it is non-empty, new
    /// requests are ignored, and HideServerBoardContent resets it to empty.
    /// </summary>
    private String clientID;
    [SerializeField]
    public SpriteText connectionRequested;
    [SerializeField]
    public SpriteText connectionRequestedTitle;
    /// <summary>
    /// Peer the client side chose to connect to; ServerConnected, ServerDisconected and
    /// ServerConnectionFailed ignore events from any other peer.
    /// </summary>
    private String serverID;
    /// <summary>
    /// A row in the server list; RedisplayAvailableServerButtons enables its collider and renderer
    /// together, and only for rows that have a discovered peer.
    /// </summary>
    [Serializable]
    public class ServerButton
    {
        public BroadcastCollider brodcastCollider;
        public MeshRenderer meshRenderer;
        public SpriteText text;
    }
    [SerializeField]
    public ServerButton[] availableServerButtons;
    [SerializeField]
    public ChapterButton[] btwifichapterButtons;
    [SerializeField]
    public GameObject btwifiChapterDifficultyPopup;
    [SerializeField]
    public ChapterPopupButton[] btwifiChapterDifficultyPopupButtons;
	/// <summary>
	/// Finger id held as the anchor in the two-finger gesture; -1 means no anchor yet, and
	/// ResetCheats returns it to -1.
	/// </summary>
	public Int32 pressedfingerID = -1;
    /// <summary>
    /// Servers found while browsing, in the order they were reported; entry n belongs to
    /// availableServerButtons[n], and duplicates are never added.
    /// </summary>
    private List<String> peerIDList = new List<String>();
    /// <summary>
    /// Both debug buttons share one rectangle; OnGUI draws only one of them, chosen by the
    /// GetFinishedLevel value.
    /// </summary>
    private Rect uncoverLevelBtnRect = new Rect(10f, 10f, 120f, 50f);
    private Rect clearResultsBtnRect = new Rect(10f, 10f, 120f, 50f);

    /// <summary>
    /// Reads the four ASCII bytes of a fixed tag as an unsigned and a signed 32-bit integer and
    /// logs both; BitConverter uses the machine's byte order, and the two values differ only when
    /// the top bit is set.
    /// </summary>
    private void CalcMagic()
    {
        Byte[] magicBytes = Encoding.ASCII.GetBytes("FROM");
        UInt32 umagic = BitConverter.ToUInt32(magicBytes, 0);
        Int32 imagic = BitConverter.ToInt32(magicBytes, 0);
        Debug.Log("UMagic " + umagic + " , imagic " + imagic);
    }
    
    /// <summary>
    /// Awake runs before Start, so Platform and the Saver singleton are initialised before Start
    /// queries them. AutoHideInterval is -1 outside movie playback; PlayMovie raises it to 2 and
    /// StopMovie sets it back.
    /// </summary>
    private void Awake()
    {
        Platform.Initialize();
        Saver.Instance.Init();
        
        Saver.Instance.AutoHideInterval = -1f;
        IMoviePlayback playback = Saver.Instance.MoviePlayback;
        if (playback == null)
        {
            Debug.LogWarning("No playback available");
        }
    }

	/// <summary>
	/// A save that fails validation is deleted before anything reads it, so the Continue logic in
	/// DisplayPlayBoard and PlayButtonAction sees the cleaned state. The button groups are
	/// connected only after the boards and buttons are laid out.
	/// </summary>
	private void Start()
    {
        if (!FredericSaveGame.ValidateSaveGame())
        {
            FredericSaveGame.DeleteSaveGame();
        }

        // On the first menu start of a run only the flag is cleared; achievements are checked on
        // later starts.
        if (GameMainMenu.firstRun)
        {
            GameMainMenu.firstRun = false;
        }
        else
        {
            // Each finished difficulty sets its own achievement, so more than one can be set in
            // the same pass, e.g. finishing Hard and Normal sets both.
            if (Saver.Instance.IsFinished(Enums.Difficulty.Chopin))
            {
                Platform.Current.SetAchievement(AchievementType.FredericChopin, null, true);
            }
            if (Saver.Instance.IsFinished(Enums.Difficulty.Hard))
            {
                Platform.Current.SetAchievement(AchievementType.SaviourofHumankind, null, true);
            }
            if (Saver.Instance.IsFinished(Enums.Difficulty.Normal))
            {
                Platform.Current.SetAchievement(AchievementType.SaviouroftheWorld, null, true);
            }
        }

		// force is true because currentBoard and currentBackground already hold Main and Bkg0 by
		// default, so an unforced call would return without deactivating the other boards.
		DisplayBoard (MenuBorads.Main, true);
		DisplayBackground (MenuBackgrounds.Bkg0, true);

		// DisplayMainBoard hides main button 11 and shifts buttons 3 to 5 up, then applies the
		// advertisement and purchase state to the buttons.
		DisplayMainBoard ();

        // Once the bonus level is bought, Restore and the chapter-select Unlock button have no
        // use.
        if (Saver.Instance.isBuyBonusLevel())
        {
            mainButtons[(Int32)MainBoardButtons.Restore].gameObject.SetActive(false);
            chapterSelectButtons[(Int32)ChapterSelectBoardButtons.Unlock].gameObject.SetActive(false);
        }

		// By MainBoardButtons order index 10 is Restore, so it is hidden here whether or not the
		// bonus level is bought.
		mainButtons[10].gameObject.SetActive(false);
		// DisplayMainBoard has already hidden button 11, so this branch only runs if it is active
		// again; the activeSelf check keeps the 95-unit shift of ChapterSelect, Credits and Help
		// from stacking.
		if (mainButtons[11].gameObject.activeSelf)
		{
			mainButtons[11].gameObject.SetActive(false);
			Vector3 newPosition = mainButtons[3].gameObject.transform.position;
			newPosition.y += 95f;
			mainButtons[3].gameObject.transform.position = newPosition;
			
			newPosition = mainButtons[4].gameObject.transform.position;
			newPosition.y += 95f;
			mainButtons[4].gameObject.transform.position = newPosition;
			
			newPosition = mainButtons[5].gameObject.transform.position;
			newPosition.y += 95f;
			mainButtons[5].gameObject.transform.position = newPosition;
		}
		// Index 13 is BuyFrederic1, whose case in MainButtonAction does nothing.
		mainButtons[13].gameObject.SetActive(false);
		
		// Shows the touch help picture and hides the PC one.
		helpPC.renderer.enabled = false;
		helpTouch.renderer.enabled = true;

		// Each group is subscribed once here. The chapter difficulty, arena difficulty, padlock
		// and unlock popup buttons are left out because their Display and Hide methods subscribe
		// and unsubscribe them.
		ConnectMainButtons ();
        ConnectCompetitionButtons();
        ConnectChapterSelectButtons();
        ConnectChapterButtons();
        ConnectCreditsButtons();
        ConnectHelpButtons();
        ConnectPlayButtons();
        ConnectNewGameDifficultyButtons();
        ConnectSingleHelp0Buttons();
        ConnectSingleHelp0PopupButtons();
        ConnectMovieSelectButtons();
        ConnectMovieSelectionButtons();
        // Runs once per menu start, so each movie button's lock state reflects availability as of
        // this start.
        SetMoviesSelection();
        ConnectBTWiFiTwoPlayersButtons();
        ConnectBTWiFiServerButtons();
        ConnectBTWiFiClientButtons();
        ConnectAvailableServerButtons();
        ConnectBTWiFiChapterSelectButtons();
        ConnectBTWiFiChapterButtons();
        ConnectGKExtensionEvents();
        ConnectArenaChapterSelectButtons();
        ConnectInputOptionsButtons();
        ConnectAdsRemoveButtons();
        
        // Moves each main button below index 10 except 6 (Logo) down 58 local units: Play,
        // BTWiFiTwoPlayers, Competition, ChapterSelect, Credits, Help, GCL, GCA and Music.
        // ChapterSelect, Credits and Help therefore end up 95 world units up and then 58 local
        // units down from where they were placed.
        for (int i = 0; i < mainButtons.Length; i++)
        {
        	if (i < 10 && i != 6)
        	{
        		Vector3 tempPos = mainButtons[i].transform.localPosition;
        		tempPos.y -= 58;
        		mainButtons[i].transform.localPosition = tempPos;
        	}
        }
        
        // Index 12 is Exit; its local y is set to -206 outright rather than shifted.
        Vector3 tempTouch = mainButtons[12].transform.localPosition;
        tempTouch.y = -206;
        mainButtons[12].transform.localPosition = tempTouch;
    }

	/// <summary>
	/// Escape only acts while TraceCollider input is enabled, so it does nothing while a purchase
	/// or movie playback has input disabled.
	/// </summary>
	private void Update()
    {
		if (Input.GetKeyDown(KeyCode.Escape) && TraceCollider.Instance.IsEnabled)
        {
			// Escape order: an open remove-ads popup on the main board closes; any board other
			// than Main and InputOptions goes back to main; InputOptions cancels a pending key
			// capture first, otherwise saves and leaves; Escape on the main board quits.
			if (currentBoard == MenuBorads.Main && isBuyingAdsRemove)
            {
				CancelAdsRemovePopup();
			}else if (currentBoard != MenuBorads.Main && currentBoard != MenuBorads.InputOptions)
            {
                Debug.Log("DISPLAY BOARD");
				DisplayMainBoard();
			}else if (currentBoard == MenuBorads.InputOptions)
            {
                if (MenuPiano.Instance.waitingForInput)
                {
                    MenuPiano.Instance.CancelInput();
                }
                else
                {
                    MenuPiano.Instance.SaveInput();
                    DisplayMainBoard();
                }
            }else
            {
                Debug.Log ("QUIT APP");
				Application.Quit();
			}
		}

        // Called every frame so that leaving the Credits board resets the gesture state straight
        // away.
        UpdateCheats();
    }

    /// <summary>
    /// Two gestures work only on the Credits board. A three-touch tap or the Tab key toggles
    /// Saver.cheats. One finger held while a second finger is pressed and lifted three times, each
    /// press lasting more than 1 s and less than 1.5 s, turns Saver.cheats on.
    /// </summary>
    private void UpdateCheats()
    {
        if (currentBoard == MenuBorads.Credits)
        {
            Int32 fingerCounter = 0;
            // With exactly three touches, adds one for each touch in Began and subtracts one for
            // each in Canceled; any positive result in a frame toggles the flag, e.g. three
            // fingers with one just landing gives 1.
            if (Input.touchCount == 3)
            {
                for (Int32 i = 0; i < Input.touchCount; i++)
                {
                    switch (Input.GetTouch(i).phase)
                    {
                        case TouchPhase.Began:
                            fingerCounter++;
                            break;
                        case TouchPhase.Canceled:
                            fingerCounter--;
                            break;
                    }
                }
            }

            // GetKeyDown is true for a single frame, so one Tab press toggles once.
            if (fingerCounter > 0 || Input.GetKeyDown(KeyCode.Tab))
            {
                Saver.cheats = !Saver.cheats;
            }

            // One or two touches keep the hold gesture going; no touches or more than two reset
            // it, so the anchor finger must never lift.
            if (Input.touchCount >= 1 && Input.touchCount <= 2)
            {
                if (Input.touchCount == 1)
                {
                    // The first finger seen becomes the anchor and stays so until ResetCheats.
                    if (pressedfingerID < 0)
                    {
                        pressedfingerID = Input.touches[0].fingerId;
                        if (DebuggerLog.GlobalLog) Debug.Log("pressed id " + pressedfingerID);
                    }
                }
                else if (Input.touchCount == 2)
                {
                    if (pressedfingerID < 0)
                    {
                        pressedfingerID = Input.touches[0].fingerId;
                    }

                    // Picks the first touch whose finger is not the anchor as the pressing finger;
                    // if every touch matches the anchor, the gesture resets.
                    Int32 moving = -1;
                    for (Int32 i = 0; i < Input.touchCount; i++)
                    {
                        if (Input.touches[i].fingerId != pressedfingerID)
                        {
                            moving = i;
                            break;
                        }
                    }

                    if (moving < 0)
                    {
                        if (DebuggerLog.GlobalLog) Debug.Log("Wrong moving idx");
                        ResetCheats();
                    }
                    else
                    {
                        // Trace: anchor down, second finger begins at time 5.0 so stageCount
                        // becomes 1; it ends at 6.3, which is inside the window, so totalStage
                        // goes to 1 and stageCount back to 0 for the next press.
                        if (stageCount == 0 && Input.touches[moving].phase == TouchPhase.Began)
                        {
                            stageTime = Time.time;
                            stageCount = 1;
                            if (DebuggerLog.GlobalLog) Debug.Log("START " + totalStage);
                        }
                        else if (stageCount == 1 && Input.touches[moving].phase == TouchPhase.Ended)
                        {
                            // The hold must be strictly longer than 1s and shorter than 1.5s, e.g.
                            // began at 10.0, lifted at 11.2 passes, but 10.9 or 11.6 resets the
                            // whole sequence.
                            if (Time.time - stageTime > 1f && Time.time - stageTime < 1.5f)
                            {
                                stageCount = 0;
                                totalStage++;
                                if (DebuggerLog.GlobalLog) Debug.Log("Total stage " + totalStage);

                                // The third in-window hold makes totalStage 3, which passes > 2;
                                // this sets cheats on rather than toggling, then clears the
                                // gesture state.
                                if (totalStage > 2)
                                {
                                    Saver.cheats = true;
                                    ResetCheats();
                                }
                            }
                            else
                            {
                                if (DebuggerLog.GlobalLog) Debug.Log("Time error " + (Time.time - stageTime));
                                ResetCheats();
                            }
                        }
                    }
                }
            }
            else
            {
                ResetCheats();
            }
        }
        else
        {
            ResetCheats();
        }
    }

    /// <summary>
    /// Clears every gesture field; with the anchor at -1, the next single touch becomes the new
    /// anchor.
    /// </summary>
    private void ResetCheats()
    {
        stageCount = 0;
        stageTime = 0f;
        totalStage = 0;
        pressedfingerID = -1;
    }

	/// <summary>
	/// Activates only the board whose index equals board and deactivates the others. currentBoard
	/// is written first, so any handler that runs afterwards sees the new board. An unforced call
	/// for the board already current returns without touching the objects, which leaves
	/// menuBoards[9] as ConnectionRequested set it.
	/// </summary>
	private void DisplayBoard(MenuBorads board, Boolean force)
    {
		if (!force && currentBoard == board)
        {
            return;
        }

		currentBoard = board;
		for (Int32 i = 0; i < menuBoards.Length; i++)
        {
			if (i == (Int32)board)
            {
				menuBoards[i].SetActive(true);
			}else
            {
				menuBoards[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Same scheme as DisplayBoard applied to menuBackgrounds, with currentBackground as the
	/// record.
	/// </summary>
	private void DisplayBackground(MenuBackgrounds background, Boolean force)
    {
		if (!force && currentBackground == background)
        {
            return;
        }

		currentBackground = background;
		for (Int32 i = 0; i < menuBackgrounds.Length; i++)
        {
			if (i == (Int32)background)
            {
				menuBackgrounds[i].SetActive(true);
			}else
            {
				menuBackgrounds[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Called once from Start; each further call would add another subscription, and
	/// MainButtonInput would then run once per subscription on each press.
	/// </summary>
	private void ConnectMainButtons()
    {
		for (Int32 i = 0; i < mainButtons.Length; i++)
        {
			mainButtons[i].Input += MainButtonInput;
		}
	}

	/// <summary>
	/// Target of Escape, the Back buttons, the credits timer (by name through Invoke) and finished
	/// remove-ads transactions, so it must stay parameterless. An unforced DisplayBoard skips work
	/// when main is already shown, but the button rules below run on every call.
	/// </summary>
	private void DisplayMainBoard()
    {
		DisplayBoard(MenuBorads.Main, false);
		DisplayBackground(MenuBackgrounds.Bkg0, false);
		
		// Hides the InputOptions button (index 11) and lifts ChapterSelect, Credits and Help by 95
		// world units to close the gap; after the first call the button is inactive and the block
		// is skipped.
		if (mainButtons[11].gameObject.activeSelf)
		{
			mainButtons[11].gameObject.SetActive(false);
			Vector3 newPosition = mainButtons[3].gameObject.transform.position;
			newPosition.y += 95f;
			mainButtons[3].gameObject.transform.position = newPosition;
			
			newPosition = mainButtons[4].gameObject.transform.position;
			newPosition.y += 95f;
			mainButtons[4].gameObject.transform.position = newPosition;
			
			newPosition = mainButtons[5].gameObject.transform.position;
			newPosition.y += 95f;
			mainButtons[5].gameObject.transform.position = newPosition;
		}
		
        // With advertisements off, the RemoveAds button has nothing to offer.
        if (!Saver.Instance.ShowAdvertisement)
        {
            mainButtons[(Int32)MainBoardButtons.RemoveAds].gameObject.SetActive(false);
        }
        
        // Once the bonus level is bought, Restore and both Unlock buttons (Play and ChapterSelect
        // boards) are hidden.
        if (Saver.Instance.isBuyBonusLevel())
        {
            mainButtons[(Int32)MainBoardButtons.Restore].gameObject.SetActive(false);
            playButtons[(Int32)PlayBoradButtons.Unlock].gameObject.SetActive(false);
            chapterSelectButtons[(Int32)ChapterSelectBoardButtons.Unlock].gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Reacts only to InputBegan. The pressed collider's index in mainButtons is cast to
	/// MainBoardButtons, so array order must match enum order; a collider that is not in the array
	/// is ignored. Every other *ButtonInput handler here follows the same scheme with its own array
	/// and enum.
	/// </summary>
	private void MainButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.Main)
        {
            return;
        }

		if (isBuyingAdsRemove)
        {
			return;
		}

		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < mainButtons.Length; i++)
            {
				if (mainButtons[i].Equals(brodcastCollider))
                {
					MainButtonAction((MainBoardButtons)i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Plays inClip for every button, including those whose case does nothing, then dispatches. All
	/// fifteen enum values have a case, so the default only throws for an index past the enum, e.g.
	/// a sixteenth button at index 15.
	/// </summary>
	private void MainButtonAction(MainBoardButtons button)
    {
		if (currentBoard != MenuBorads.Main)
        {
            return;
        }

		if (isBuyingAdsRemove)
        {
			return;
		}
		
		audioSource.PlayOneShot(inClip);
		switch (button)
        {
		case MainBoardButtons.Play:
			DisplayPlayBoard();
			break;
		case MainBoardButtons.BTWiFiTwoPlayers:
			DisplayBTWiFiTwoPlayersBoard();
			break;
		case MainBoardButtons.Competition:
			DisplayCompetitionBoard();
			break;
		case MainBoardButtons.ChapterSelect:
			DisplayChapterSelectBoard();
			break;
        case MainBoardButtons.Credits:
			DisplayCreditsBoard();
			break;
        case MainBoardButtons.Help:
			DisplayHelpBoard();
			break;
        case MainBoardButtons.BuyFrederic1:
            break;
		case MainBoardButtons.RemoveAds:
            DisplayAdsRemoveUnlockPopup();
			break;
        // Logo and Music open external pages with Application.OpenURL and leave the menu state
        // unchanged.
        case MainBoardButtons.Logo:
            Application.OpenURL("http://games.studio.example");
            break;
		case MainBoardButtons.GCL:
			break;
		case MainBoardButtons.GCA:
			break;
		case MainBoardButtons.Music:
			Application.OpenURL("http://itunes.apple.com/pl/album/frederic-resurrection-music/id494393927");
			break;
		// Input stays disabled until UnlockFullGame or OnTransactionFinishedWait enables it again.
		case MainBoardButtons.Restore:
			(Camera.main.GetComponent(typeof(TraceCollider)) as TraceCollider).DisableInput();
			Saver.Instance.restoreTransactions();
			break;
		case MainBoardButtons.InputOptions:
			break;
        case MainBoardButtons.Exit:
            if (DebuggerLog.GlobalLog)
            {
                Debug.Log("Application.Quit");
            }
            Application.Quit();
            break;
        default:
            throw new UnityException("BUTTON IS MISSING");
        }
    }
	
	/// <summary>
	/// Sets the flag first so main-board taps behind the popup are ignored, then shows the popup in
	/// its message state with the waiting image hidden.
	/// </summary>
	private void DisplayAdsRemoveUnlockPopup()
    {
		isBuyingAdsRemove = true;
		adsPopup.SetActive(true);
		adsPopupMessage.SetActive(true);
		adsPopupWaiting.SetActive(false);
	}
	
	/// <summary>
	/// Disables input and clears isBuyingAdsRemove, so neither the main buttons nor the popup
	/// buttons react until OnTransactionFinishedWait enables input again; Escape is ignored too
	/// while TraceCollider is disabled.
	/// </summary>
	private void RemoveAds()
    {
		TraceCollider.Instance.DisableInput();
		isBuyingAdsRemove = false;
		itemID = ITEM_REMOVEADS;
		
		adsPopupMessage.SetActive(false);
		adsPopupWaiting.SetActive(true);
		// Started by name, so StopCoroutine("RemoveAdsWait") could stop it; the waiting image
		// shows for 1.5 s before the purchase request is made.
		StartCoroutine("RemoveAdsWait");
	}
	
	private IEnumerator RemoveAdsWait()
    {
		yield return new WaitForSeconds(1.5f);
		Saver.Instance.buyRemoveAds();
	}
	
	/// <summary>
	/// Public with an empty body; completion is handled in OnTransactionFinished.
	/// </summary>
	public void OnAdsRemoved(Boolean state)
    {
	}
	
	private void onHidden()
    {
	}

	/// <summary>
	/// Same flow as RemoveAds, but it swaps the arena popup's message for its waiting image and
	/// marks itemID as the bonus level.
	/// </summary>
	private void BuyBonusLevel()
    {
		TraceCollider.Instance.DisableInput();
		itemID = ITEM_BONUSLEVEL;
		arenaPopupMessage.SetActive(false);
		arenaPopupWaiting.SetActive(true);
		
		StartCoroutine(BuyBonusLevelWait());
	}
	
	private IEnumerator BuyBonusLevelWait()
    {
		yield return new WaitForSeconds(1.5f);
		Saver.Instance.buyBonusLevel();
	}
	
	/// <summary>
	/// Public with an empty body, like OnAdsRemoved.
	/// </summary>
	public void OnBonusLevelBought(Boolean state)
    {
	}

	/// <summary>
	/// Public entry point for a finished transaction: after 1.5 s it resets the popup that itemID
	/// names and enables input again.
	/// </summary>
	public void OnTransactionFinished()
    {
		StartCoroutine(OnTransactionFinishedWait());	
	}
	
	private IEnumerator OnTransactionFinishedWait()
    {
		yield return new WaitForSeconds(1.5f);
		
		// Bonus level: resets the arena popup to its message state, closes the unlock popup and
		// redraws the arena board with the stored arenaReturnToPlay. Any other itemID resets and
		// closes the ads popup and shows the main board.
		if (itemID == ITEM_BONUSLEVEL)
        {		
			arenaPopupWaiting.SetActive(false);
			arenaPopupMessage.SetActive(true);
			arenaUnlockPopup.SetActive(false);
			DisplayArenaChapterSelect(arenaReturnToPlay);
		}else
        {
			adsPopupWaiting.SetActive(false);
			adsPopupMessage.SetActive(true);
			adsPopup.SetActive(false);
			DisplayMainBoard();
		}
		
		// Runs on both branches, undoing the DisableInput made by RemoveAds or BuyBonusLevel.
		TraceCollider.Instance.EnableInput();
	}
	
	private void ConnectCompetitionButtons()
    {
		for (Int32 i = 0; i < competitionButtons.Length; i++)
        {
			competitionButtons[i].Input += CompetitionButtonInput;
		}
	}

	/// <summary>
	/// The Competition board is the only one that uses Bkg1.
	/// </summary>
	private void DisplayCompetitionBoard()
    {
		DisplayBoard(MenuBorads.Competition, false);
		DisplayBackground(MenuBackgrounds.Bkg1, false);
	}

	private void CompetitionButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.Competition)
        {
            return;
        }

		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < competitionButtons.Length; i++)
            {
				if (competitionButtons[i].Equals(brodcastCollider))
                {
					CompetitionButtonAction((CompetitionBoardButtons)i);
					break;
				}
			}
		}
	}
	
	private void ConnectAdsRemoveButtons()
    {
		for (Int32 i = 0; i < adsOptionsButtons.Length; i++)
        {
			adsOptionsButtons[i].Input += AdsOptionsButtonInput;
		}
	}

	/// <summary>
	/// The main-board handler and this one both receive taps in the same state; isBuyingAdsRemove
	/// decides which one acts, so only the popup's buttons work while it is open.
	/// </summary>
	private void AdsOptionsButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.Main)
        {
            return;
        }

		if (!isBuyingAdsRemove)
        {
			return;
		}

		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < adsOptionsButtons.Length; i++)
            {
				if (adsOptionsButtons[i].Equals(brodcastCollider))
                {
					AdsOptionsButtonAction((AdsOptionsBoardButtons)i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only Unlock and Back have cases; any other index does nothing, since there is no default.
	/// </summary>
	private void AdsOptionsButtonAction(AdsOptionsBoardButtons button)
    {
		switch (button)
        {
		case AdsOptionsBoardButtons.Back:
			CancelAdsRemovePopup();
			break;
		case AdsOptionsBoardButtons.Unlock:
			RemoveAds();
			break;
		}
	}
	
	/// <summary>
	/// Also reached from Escape; clearing the flag hands taps back to the main-board buttons.
	/// </summary>
	private void CancelAdsRemovePopup()
    {
		adsPopup.SetActive(false);
		isBuyingAdsRemove = false;
	}

	private void ConnectInputOptionsButtons()
    {
		for (Int32 i = 0; i < InputOptionsButtons.Length; i++)
        {
			InputOptionsButtons[i].Input += InputOptionsButtonInput;
		}
	}

	/// <summary>
	/// Switches to the InputOptions board with the Bkg0 backdrop.
	/// </summary>
	private void InputOptionsButtonClicked()
    {
		DisplayBoard(MenuBorads.InputOptions, false);
		DisplayBackground(MenuBackgrounds.Bkg0, false);
	}
	
	private void InputOptionsButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.InputOptions)
        {
            return;
        }
		
		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < InputOptionsButtons.Length; i++)
            {
				if (InputOptionsButtons[i].Equals(brodcastCollider))
                {
					InputOptionsButtonAction((InputOptionsBoardButtons)i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Back either aborts a pending key capture and stays on the board, or saves the mapping and
	/// returns to main, so with a capture pending it takes two presses to leave.
	/// </summary>
	private void InputOptionsButtonAction(InputOptionsBoardButtons button)
    {
		if (currentBoard != MenuBorads.InputOptions)
        {
            return;
        }
		
		switch (button)
        {
		case InputOptionsBoardButtons.Back:
            if (MenuPiano.Instance.waitingForInput)
            {
                MenuPiano.Instance.CancelInput();
            }
            else
            {
                MenuPiano.Instance.SaveInput();
                DisplayMainBoard();
            }
			break;
		default:
			throw new UnityException("BUTTON IS MISSING");
        }
    }

    /// <summary>
    /// Does the same as Back's save branch, but only after a 0.5 s wait.
    /// </summary>
    private IEnumerator WaitForAnimations()
    {
        yield return new WaitForSeconds(0.5f);
        MenuPiano.Instance.SaveInput();
        DisplayMainBoard();
    }

	/// <summary>
	/// Back plays outClip; the three link buttons open external pages without a sound and keep the
	/// board.
	/// </summary>
	private void CompetitionButtonAction(CompetitionBoardButtons button)
    {
		if (currentBoard != MenuBorads.Competition)
        {
            return;
        }

		switch (button)
        {
		case CompetitionBoardButtons.Facebook:
			Application.OpenURL("http://facebook.com/pages/ExampleStudio/100000000000000");
			break;
		case CompetitionBoardButtons.Twitter:
			Application.OpenURL("http://twitter.com/examplestudio");
			break;
		case CompetitionBoardButtons.Back:
			audioSource.PlayOneShot(outClip);
			DisplayMainBoard();
			break;
        case CompetitionBoardButtons.Link:
            Application.OpenURL("http://bit.ly/FredericContest");
            break;
        default:
            throw new UnityException("BUTTON IS MISSING");
        }
    }

	private void ConnectChapterSelectButtons()
    {
		for (Int32 i = 0; i < chapterSelectButtons.Length; i++)
        {
			chapterSelectButtons[i].Input += ChapterSelectButtonInput;
		}
	}

	/// <summary>
	/// DisplayBoard must run first: HideChapterDifficultyPopup returns unless the board is
	/// ChapterSelect, and it would otherwise leave the popup open and subscribed.
	/// </summary>
	private void DisplayChapterSelectBoard()
    {
		DisplayBoard(MenuBorads.ChapterSelect, false);
		DisplayBackground(MenuBackgrounds.Bkg0, false);
		HideChapterDifficultyPopup();

        if (Saver.Instance.isBuyBonusLevel())
        {
			chapterSelectButtons[(Int32)ChapterSelectBoardButtons.Unlock].gameObject.SetActive(false);
		}

		// Lock covers and best results are refreshed each time the board is shown, so newly
		// finished levels appear.
		SetChapterButtons();
	}

	/// <summary>
	/// While the difficulty popup is open, the board's own buttons ignore taps so only the popup
	/// can be used.
	/// </summary>
	private void ChapterSelectButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.ChapterSelect)
        {
            return;
        }

		if (chapterDifficultyPopup.activeInHierarchy)
        {
			return;
		}
		
		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < chapterSelectButtons.Length; i++)
            {
				if (chapterSelectButtons[i].Equals(brodcastCollider))
                {
					ChapterSelectButtonAction((ChapterSelectBoardButtons)i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Unlock opens the arena board with Back leading to ChapterSelect, then shows the unlock popup
	/// on top of it.
	/// </summary>
	private void ChapterSelectButtonAction(ChapterSelectBoardButtons button)
    {
		if (currentBoard != MenuBorads.ChapterSelect)
        {
            return;
        }

		switch (button)
        {
        case ChapterSelectBoardButtons.MovieSelection:
            audioSource.PlayOneShot(inClip);
            DisplayMovieSelectBoard();
            break;
		case ChapterSelectBoardButtons.Back:
			audioSource.PlayOneShot(outClip);
			DisplayMainBoard();
			break;
		case ChapterSelectBoardButtons.Unlock:
			DisplayArenaChapterSelect(false);
        	DisplayArenaUnlockPopup();
			break;
		default:
			throw new UnityException("BUTTON IS MISSING");
		}
    }

	private void ConnectChapterButtons()
    {
		for (int i = 0; i < chapterButtons.Length; i++)
        {
			chapterButtons[i].brodcastCollider.Input += ChapterButtonInput;
		}
	}
	
	/// <summary>
	/// The popup check also stops DisplayChapterDifficultyPopup from subscribing the popup buttons
	/// a second time while they are already subscribed.
	/// </summary>
	private void ChapterButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.ChapterSelect)
        {
            return;
        }

		if (chapterDifficultyPopup.activeInHierarchy)
        {
			return;
		}
		
		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < chapterButtons.Length; i++)
            {
				if (chapterButtons[i].brodcastCollider.Equals(brodcastCollider))
                {
					ChapterButtonAction((ChapterButtons)i);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Campaign chapters map to the even scene numbers 2 to 18; the two-device chapters use the odd
	/// numbers one above. The popup shown afterwards reads results for the chosen sceneToLoad.
	/// </summary>
	private void ChapterButtonAction(ChapterButtons button)
    {
		if (currentBoard != MenuBorads.ChapterSelect)
        {
            return;
        }
		
		audioSource.PlayOneShot(inClip);
		switch (button)
        {
		case ChapterButtons.France:
			Saver.Instance.sceneToLoad = 2;
			break;
		case ChapterButtons.Jamaica:
			Saver.Instance.sceneToLoad = 4;
			break;
		case ChapterButtons.WildWest:
			Saver.Instance.sceneToLoad = 6;
			break;
		case ChapterButtons.NewYork:
			Saver.Instance.sceneToLoad = 8;
			break;
		case ChapterButtons.Japan:
			Saver.Instance.sceneToLoad = 10;
			break;
		case ChapterButtons.Moscow:
			Saver.Instance.sceneToLoad = 12;
			break;
		case ChapterButtons.Ireland:
			Saver.Instance.sceneToLoad = 14;
			break;
		case ChapterButtons.Warsaw1:
			Saver.Instance.sceneToLoad = 16;
			break;
		case ChapterButtons.Warsaw2:
			Saver.Instance.sceneToLoad = 18;
			break;
		// JapanBonus switches to the arena board with Back leading to ChapterSelect, so the
		// DisplayChapterDifficultyPopup call below returns at its board check.
		case ChapterButtons.JapanBonus:
			DisplayArenaChapterSelect(false);
			break;
		default:
			throw new UnityException("BUTTON IS MISSING");
		}
		
		DisplayChapterDifficultyPopup();
	}
	
	/// <summary>
	/// Button i is open when i &lt;= GetFinishedLevel(), and the last button is always open; e.g. a
	/// value of 3 with ten buttons opens 0 to 3 and 9, while 4 to 8 get their cover and a disabled
	/// collider. Best results are written for locked buttons too.
	/// </summary>
	private void SetChapterButtons()
    {
		for (Int32 i = 0; i < chapterButtons.Length; i++)
        {
			Boolean buttonState = (i <= Saver.Instance.GetFinishedLevel());
			if (chapterButtons.Length == (i + 1))
            {
				buttonState = true;
			}
			
			chapterButtons[i].brodcastCollider.collider.enabled = buttonState;
			chapterButtons[i].cover.SetActive(!buttonState);

			Int32 bestResult = Saver.Instance.GetLevelBestResult(i);
            chapterButtons[i].text.Text = bestResult.ToString();
		}
	}

	/// <summary>
	/// Paired with DisconnectChapterDifficultyPopupButtons, so the popup buttons are subscribed
	/// only while the popup is shown.
	/// </summary>
	private void ConnectChapterDifficultyPopupButtons()
    {
		for (int i = 0; i < chapterDifficultyPopupButtons.Length; i++)
        {
			chapterDifficultyPopupButtons[i].brodcastCollider.Input += ChapterDifficultyPopupButtonInput;
		}
	}

	private void DisconnectChapterDifficultyPopupButtons()
    {
		for (int i = 0; i < chapterDifficultyPopupButtons.Length; i++)
        {
			chapterDifficultyPopupButtons[i].brodcastCollider.Input -= ChapterDifficultyPopupButtonInput;
		}
	}

	/// <summary>
	/// Levels 0 and above 8 are always playable; others need that level, or the one before it,
	/// finished at the same difficulty. E.g. level 5 on Hard opens if level 5 or 4 is finished on
	/// Hard; level 9 always opens.
	/// </summary>
	private Boolean IsLevelEnabled(Int32 level, Enums.Difficulty diff)
    {
		if (level == 0 || level > 8)
        {
			return true;
		}

		if (Saver.Instance.IsLevelFinished(level, diff) || Saver.Instance.IsLevelFinished(level - 1, diff))
        {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The level number comes from stageToLevelNumberDict[sceneToLoad], so sceneToLoad must be set
	/// first and be a key there. The loop stops before the last row (Back) and treats row i as
	/// Enums.Difficulty value i, matching the popup enum's first four values.
	/// </summary>
	private void DisplayChapterDifficultyPopup()
    {
		if (currentBoard != MenuBorads.ChapterSelect)
        {
            return;
        }

		ConnectChapterDifficultyPopupButtons();

		chapterDifficultyPopup.SetActive(true);
		for(Int32 i = 0; i < chapterDifficultyPopupButtons.Length - 1; i++)
        {
			Boolean enabled = IsLevelEnabled(Saver.Instance.stageToLevelNumberDict[Saver.Instance.sceneToLoad], (Enums.Difficulty)i);
			// Deactivates the parent of the row's collider, which takes the whole row away when
			// that difficulty is locked.
			chapterDifficultyPopupButtons[i].brodcastCollider.transform.parent.gameObject.SetActive(enabled);

			Level.LevelResults results = Saver.Instance.GetLevelResults((Enums.Difficulty)i, Saver.Instance.stageToLevelNumberDict[Saver.Instance.sceneToLoad]);
			chapterDifficultyPopupButtons[i].text.Text = results.score.ToString();
			
			for (Int32 j = 0; j < chapterDifficultyPopupButtons[i].stars.Length; j++)
            {
                // Star j lights when j < starCount; e.g. a star count of 2 with three stars lights
                // the first two.
                chapterDifficultyPopupButtons[i].stars[j].SetActive(j < results.starCount);
            }
		}
	}
	
	/// <summary>
	/// Returns without unsubscribing when the board is not ChapterSelect, which is why callers
	/// switch the board first.
	/// </summary>
	private void HideChapterDifficultyPopup()
    {
		if (currentBoard != MenuBorads.ChapterSelect)
        {
            return;
        }
		DisconnectChapterDifficultyPopupButtons();
		chapterDifficultyPopup.SetActive(false);
	}

	private void ChapterDifficultyPopupButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.ChapterSelect)
        {
            return;
        }
		
		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < chapterDifficultyPopupButtons.Length; i++)
            {
				if (chapterDifficultyPopupButtons[i].brodcastCollider.Equals(brodcastCollider))
                {
					ChapterDifficultyPopupButtonAction((ChapterDifficultyPopupButtons)i);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Each difficulty deletes the save, sets chapter-select mode, the difficulty and
	/// OpponentWonSpecial, then loads scene 0 with sceneToLoad already set by ChapterButtonAction.
	/// Back only closes the popup.
	/// </summary>
	private void ChapterDifficultyPopupButtonAction(ChapterDifficultyPopupButtons button)
    {
		if (currentBoard != MenuBorads.ChapterSelect)
        {
            return;
        }

		switch (button)
        {
		case ChapterDifficultyPopupButtons.Easy:
            FredericSaveGame.DeleteSaveGame();
			
			Saver.Instance.gameMode = Saver.GAMEMODE_CHAPTERSELECT;
			Saver.Instance.difficulty = Enums.Difficulty.Easy;
			Saver.Instance.OpponentWonSpecial = true;
			
			Application.LoadLevel(0);
			break;
		case ChapterDifficultyPopupButtons.Normal:
            FredericSaveGame.DeleteSaveGame();
			
			Saver.Instance.gameMode = Saver.GAMEMODE_CHAPTERSELECT;
			Saver.Instance.difficulty = Enums.Difficulty.Normal;
			Saver.Instance.OpponentWonSpecial = true;
			
			Application.LoadLevel(0);
			break;
		case ChapterDifficultyPopupButtons.Hard:
            FredericSaveGame.DeleteSaveGame();
			
			Saver.Instance.gameMode = Saver.GAMEMODE_CHAPTERSELECT;
			Saver.Instance.difficulty = Enums.Difficulty.Hard;
			Saver.Instance.OpponentWonSpecial = true;
			
			Application.LoadLevel(0);
			break;
		case ChapterDifficultyPopupButtons.Chopin:
            FredericSaveGame.DeleteSaveGame();
			
			Saver.Instance.gameMode = Saver.GAMEMODE_CHAPTERSELECT;
			Saver.Instance.difficulty = Enums.Difficulty.Chopin;
			Saver.Instance.OpponentWonSpecial = true;
			
			Application.LoadLevel(0);
			break;
		case ChapterDifficultyPopupButtons.Back:
			audioSource.PlayOneShot(outClip);
			HideChapterDifficultyPopup();
			break;
		}
	}

	private void ConnectCreditsButtons()
    {
		for (Int32 i = 0; i < creditsButtons.Length; i++)
        {
			creditsButtons[i].Input += CreditsButtonInput;
		}
	}

	/// <summary>
	/// Invoke calls DisplayMainBoard by name once the clip length has passed, so the credits return
	/// to main on their own; CreditsButtonAction cancels it, and the string must change if the
	/// method is renamed.
	/// </summary>
	private void DisplayCreditsBoard()
    {
		DisplayBoard(MenuBorads.Credits, false);
		DisplayBackground(MenuBackgrounds.Bkg2, false);

		creditsAnimation.Play("Credits");
        Invoke("DisplayMainBoard", creditsAnimation["Credits"].clip.length);
	}

	private void CreditsButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.Credits)
        {
            return;
        }

		if (inputPhase == InputPhase.InputBegan)
        {
			for (Int32 i = 0; i < creditsButtons.Length; i++)
            {
				if (creditsButtons[i].Equals(brodcastCollider))
                {
					CreditsButtonAction((CreditsBoardButtons)i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// outClip plays before the switch, so it is heard even when the default throws.
	/// </summary>
	private void CreditsButtonAction(CreditsBoardButtons button)
    {
		if (currentBoard != MenuBorads.Credits)
        {
            return;
        }
		
		audioSource.PlayOneShot(outClip);
		switch (button)
        {
		case CreditsBoardButtons.Back:
            // Without CancelInvoke, the pending timer would later pull the player back to main
            // from whatever board they had opened.
            CancelInvoke("DisplayMainBoard");
			DisplayMainBoard();
			break;
		default:
			throw new UnityException("BUTTON IS MISSING");
		}
    }

	private void ConnectHelpButtons()
    {
		for (Int32 i = 0; i < helpButtons.Length; i++)
        {
			helpButtons[i].Input += HelpButtonInput;
		}
    }

	/// <summary>
	/// Each visit starts on page 0 with the other pages hidden, Previous hidden, Next shown and
	/// every page-0 popup closed (the popups are the parents of the popup buttons).
	/// </summary>
	private void DisplayHelpBoard()
    {
		DisplayBoard(MenuBorads.Help, false);
		DisplayBackground(MenuBackgrounds.Bkg3, false);

        currentSingleHelpBoard = SingleHelpBoards.HelpBoard0;
        singleHelpBoards[0].SetActive(true);
        for (Int32 i = 1; i < singleHelpBoards.Length; i++)
        {
            singleHelpBoards[i].SetActive(false);
        }

        helpButtons[(Int32)HelpBoardButtons.Previous].gameObject.SetActive(false);
        helpButtons[(Int32)HelpBoardButtons.Next].gameObject.SetActive(true);

        for (Int32 i = 0; i < singleHelp0PopupButtons.Length; i++)
        {
            singleHelp0PopupButtons[i].transform.parent.gameObject.SetActive(false);
        }
	}

	private void HelpButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.Help)
        {
            return;
        }

		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < helpButtons.Length; i++)
            {
				if (helpButtons[i].Equals(brodcastCollider))
                {
					HelpButtonAction((HelpBoardButtons)i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Back plays outClip and the paging buttons play inClip.
	/// </summary>
	private void HelpButtonAction(HelpBoardButtons button)
    {
		if (currentBoard != MenuBorads.Help)
        {
            return;
        }

		if (button != HelpBoardButtons.Back)
        {
			audioSource.PlayOneShot(inClip);
		}else
        {
			audioSource.PlayOneShot(outClip);
		}

		switch (button)
        {
		case HelpBoardButtons.Previous:
			SwitchSingleHelpBoard(HelpBoardButtons.Previous);
			break;
		case HelpBoardButtons.Next:
			SwitchSingleHelpBoard(HelpBoardButtons.Next);
			break;
		case HelpBoardButtons.Back:
			DisplayMainBoard();
			break;
		default:
			throw new UnityException("BUTTON IS MISSING");
		}
	}

    private void ConnectSingleHelp0Buttons()
    {
        for (Int32 i = 0; i < singleHelp0Buttons.Length; i++)
        {
            singleHelp0Buttons[i].Input += SingleHelp0ButtonInput;
        }
    }

    /// <summary>
    /// Requires both the Help board and page 0, so the info buttons of a hidden page cannot open
    /// popups.
    /// </summary>
    private void SingleHelp0ButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.Help || currentSingleHelpBoard != SingleHelpBoards.HelpBoard0)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < singleHelp0Buttons.Length; i++)
            {
                if (singleHelp0Buttons[i].Equals(brodcastCollider))
                {
                    SingleHelp0ButtonAction((SingleHelp0Buttons)i);
                    break;
                }
            }
        }
    }

    private void SingleHelp0ButtonAction(SingleHelp0Buttons button)
    {
        if (currentBoard != MenuBorads.Help || currentSingleHelpBoard != SingleHelpBoards.HelpBoard0)
        {
            return;
        }

        audioSource.PlayOneShot(inClip);
        DisplayHelp0Popup(button);
    }

    /// <summary>
    /// Loops over the count of singleHelp0Buttons while indexing singleHelp0PopupButtons, so the
    /// two arrays are paired by index and the popup array needs at least as many entries.
    /// </summary>
    private void ConnectSingleHelp0PopupButtons()
    {
        for (Int32 i = 0; i < singleHelp0Buttons.Length; i++)
        {
            singleHelp0PopupButtons[i].Input += SingleHelp0PopupButtonInput;
        }
    }

    private void SingleHelp0PopupButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.Help || currentSingleHelpBoard != SingleHelpBoards.HelpBoard0)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < singleHelp0PopupButtons.Length; i++)
            {
                if (singleHelp0PopupButtons[i].Equals(brodcastCollider))
                {
                    SingleHelp0PopupButtonAction((SingleHelp0Buttons)i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Closes only the popup that owns the pressed button; the index goes through
    /// SingleHelp0Buttons and back to an int.
    /// </summary>
    private void SingleHelp0PopupButtonAction(SingleHelp0Buttons button)
    {
        if (currentBoard != MenuBorads.Help || currentSingleHelpBoard != SingleHelpBoards.HelpBoard0)
        {
            return;
        }

        audioSource.PlayOneShot(outClip);
        singleHelp0PopupButtons[(Int32)button].transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the current page, moves one step within HelpBoard0 to HelpBoard5 and shows the result;
    /// e.g. Next on HelpBoard5 stays on 5 and shows it again. singleHelpBoards needs at least six
    /// entries.
    /// </summary>
    private void SwitchSingleHelpBoard(HelpBoardButtons direction)
    {
        singleHelpBoards[(Int32)currentSingleHelpBoard].SetActive(false);
        switch (direction)
        {
            case HelpBoardButtons.Next:
                if (currentSingleHelpBoard < SingleHelpBoards.HelpBoard5)
                {
                    currentSingleHelpBoard++;
                }

                break;
            case HelpBoardButtons.Previous:
                if (currentSingleHelpBoard > SingleHelpBoards.HelpBoard0)
                {
                    currentSingleHelpBoard--;
                }

                break;
        }
        singleHelpBoards[(Int32)currentSingleHelpBoard].SetActive(true);

        // Next is hidden on the last page and Previous on the first; otherwise each is re-shown if
        // a previous step hid it.
        if (currentSingleHelpBoard == SingleHelpBoards.HelpBoard5)
        {
            helpButtons[(Int32)HelpBoardButtons.Next].gameObject.SetActive(false);
        }
        else if (!helpButtons[(Int32)HelpBoardButtons.Next].gameObject.activeInHierarchy)
        {
            helpButtons[(Int32)HelpBoardButtons.Next].gameObject.SetActive(true);
        }

        if (currentSingleHelpBoard == SingleHelpBoards.HelpBoard0)
        {
            helpButtons[(Int32)HelpBoardButtons.Previous].gameObject.SetActive(false);
        }
        else if (!helpButtons[(Int32)HelpBoardButtons.Previous].gameObject.activeInHierarchy)
        {
            helpButtons[(Int32)HelpBoardButtons.Previous].gameObject.SetActive(true);
        }

        // Returning to page 0 closes any info popup left open there.
        if (currentSingleHelpBoard == SingleHelpBoards.HelpBoard0)
        {
            for (Int32 i = 0; i < singleHelp0PopupButtons.Length; i++)
            {
                singleHelp0PopupButtons[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the popup paired with the pressed button and closes all others, so at most one is
    /// open.
    /// </summary>
    private void DisplayHelp0Popup(SingleHelp0Buttons popup)
    {
        for (Int32 i = 0; i < singleHelp0Buttons.Length; i++)
        {
            if (i == (Int32)popup)
            {
                singleHelp0PopupButtons[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                singleHelp0PopupButtons[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

	private void ConnectPlayButtons()
    {
		for (Int32 i = 0; i < playButtons.Length; i++)
        {
			playButtons[i].Input += PlayButtonInput;
		}
	}

	/// <summary>
	/// Continue is hidden only when the save file fails validation and SaveGameLevel is negative;
	/// an invalid file with SaveGameLevel 2 keeps the button and continues from that stored
	/// chapter.
	/// </summary>
	private void DisplayPlayBoard()
    {
		DisplayBoard(MenuBorads.Play, false);
		DisplayBackground(MenuBackgrounds.Bkg0, false);
		
		if (Saver.Instance.isBuyBonusLevel())
        {
			playButtons[(Int32)PlayBoradButtons.Unlock].gameObject.SetActive(false);
		}
		
		if (!FredericSaveGame.ValidateSaveGame() && Saver.Instance.SaveGameLevel < 0)
        {
			playButtons[(Int32)PlayBoradButtons.Continue].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Taps are ignored while any arena popup is open above the board.
	/// </summary>
	private void PlayButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.Play || arenaPadlockPopup.activeInHierarchy || arenaDifficultyPopup.activeInHierarchy || arenaUnlockPopup.activeInHierarchy)
        {
			return;
		}

		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < playButtons.Length; i++)
            {
				if (playButtons[i].Equals(brodcastCollider))
                {
					PlayButtonAction((PlayBoradButtons)i);
					break;
				}
			}
		}
	}
	
	private void PlayButtonAction(PlayBoradButtons button)
    {
		if (currentBoard != MenuBorads.Play || arenaPadlockPopup.activeInHierarchy || arenaDifficultyPopup.activeInHierarchy || arenaUnlockPopup.activeInHierarchy)
        {
			return;
		}
		
		switch (button)
        {
		case PlayBoradButtons.Arena:
			audioSource.PlayOneShot(inClip);
			DisplayArenaChapterSelect(true);
			break;
		case PlayBoradButtons.NewGame:
			audioSource.PlayOneShot(inClip);
			DisplayNewGameDifficultyBoard();
			break;
		case PlayBoradButtons.Continue:
			// A positive level from the save file comes first: sceneToLoad becomes level - 1 and
			// the intro is skipped, e.g. 7 gives scene 6. Otherwise the stored SaveGameLevel 0 to
			// 8 gives scene 2 * (n + 1), e.g. 3 gives 8, with the stored difficulty; other values
			// leave sceneToLoad unchanged.
			Int32 level = FredericSaveGame.GetSaveGameLevel();
			if (level > 0)
            {
                if (DebuggerLog.GlobalLog) Debug.Log("Continue on level: " + level);
				Saver.Instance.sceneToLoad = level - 1;
				Saver.Instance.dontPlayIntro = true;
			}
			else
			{
				Saver.Instance.dontPlayIntro = false;
				Saver.Instance.difficulty = Saver.Instance.SaveDifficulty;
				switch (Saver.Instance.SaveGameLevel)
                {
				case 0:
					Saver.Instance.sceneToLoad = 2;
					break;
				case 1:
					Saver.Instance.sceneToLoad = 4;
					break;
				case 2:
					Saver.Instance.sceneToLoad = 6;
					break;
				case 3:
					Saver.Instance.sceneToLoad = 8;
					break;
				case 4:
					Saver.Instance.sceneToLoad = 10;
					break;
				case 5:
					Saver.Instance.sceneToLoad = 12;
					break;
				case 6:
					Saver.Instance.sceneToLoad = 14;
					break;
				case 7:
					Saver.Instance.sceneToLoad = 16;
					break;
				case 8:
					Saver.Instance.sceneToLoad = 18;
					break;
				}
			}

            // Scene 0 is loaded on both paths of Continue.
            Application.LoadLevel(0);
			break;
		case PlayBoradButtons.Back:
			audioSource.PlayOneShot(outClip);
			DisplayMainBoard();
			break;
		// Opens the arena board with Back leading to Play, then the unlock popup on top.
		case PlayBoradButtons.Unlock:
			DisplayArenaChapterSelect(true);
			DisplayArenaUnlockPopup();
			break;
		default:
			throw new UnityException("BUTTON IS MISSING");
		}
	}

    /// <summary>
    /// The arena buttons and the optional Back and Unlock objects all feed ArenaButtonInput. The
    /// Back and Unlock objects must carry a BroadcastCollider, because the lookup result is used
    /// without a check. Arena button i shows the best result of level i + 9.
    /// </summary>
    private void ConnectArenaChapterSelectButtons()
    {
		for (int i = 0; i < arenaButtons.Length; i++)
        {
			arenaButtons[i].brodcastCollider.Input += ArenaButtonInput;
			
			Int32 bestResult = Saver.Instance.GetLevelBestResult(i + 9);
			arenaButtons[i].text.Text = bestResult.ToString();
		}
		
		if (arenaChapterSelectBack != null)
        {
			BroadcastCollider brodcastCollider = arenaChapterSelectBack.GetComponent(typeof(BroadcastCollider)) as BroadcastCollider;
			brodcastCollider.Input += ArenaButtonInput;
		}
		
		if (arenaChapterSelectUnlock != null)
        {
			BroadcastCollider brodcastCollider = arenaChapterSelectUnlock.GetComponent(typeof(BroadcastCollider)) as BroadcastCollider;
			brodcastCollider.Input += ArenaButtonInput;
		}
	}

	/// <summary>
	/// Forced so the board is applied again even when already shown, e.g. when a bonus purchase
	/// finishes. All three popups are closed and lock states refreshed; the backdrop is left as it
	/// was.
	/// </summary>
	private void DisplayArenaChapterSelect(Boolean returnToPlay)
    {
		arenaReturnToPlay = returnToPlay;
		DisplayBoard(MenuBorads.ArenaChapterSelect, true);
		arenaPadlockPopup.SetActive(false);
		arenaDifficultyPopup.SetActive(false);
		arenaUnlockPopup.SetActive(false);
		
		if (Saver.Instance.isBuyBonusLevel())
        {
			arenaChapterSelectUnlock.SetActive(false);
		}
		
		SetArenaChapterButtons();
	}
	
	/// <summary>
	/// Button 0 opens when GetFinishedLevel(Enums.Difficulty.Hard) is at least 9, and the others
	/// when the bonus level is bought. Only the cover changes; colliders stay enabled, so a locked
	/// button still reaches ArenaButtonInput, which shows the padlock or unlock popup.
	/// </summary>
	private void SetArenaChapterButtons()
    {
		for (Int32 i = 0; i < arenaButtons.Length; i++)
        {
			Boolean buttonState = false;
			
			switch (i)
            {
			case 0:
				buttonState = Saver.Instance.GetFinishedLevel(Enums.Difficulty.Hard) >= 9;
				break;
			default:
				buttonState = Saver.Instance.isBuyBonusLevel();
				break;
			}
			
			arenaButtons[i].cover.SetActive(!buttonState);

			Int32 bestResult = Saver.Instance.GetLevelBestResult(i + 9);
            arenaButtons[i].text.Text = bestResult.ToString();
		}
	}

	/// <summary>
	/// Ignored while any arena popup is open. The first three buttons pick scenes 20, 22 and 24; a
	/// locked one shows the padlock popup (button 0) or the unlock popup (buttons 1 and 2) instead.
	/// </summary>
	private void ArenaButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.ArenaChapterSelect || arenaDifficultyPopup.activeInHierarchy || arenaPadlockPopup.activeInHierarchy || arenaUnlockPopup.activeInHierarchy)
        {
			return;
		}
		
		if (inputPhase == InputPhase.InputBegan)
        {
			for (Int32 i = 0; i < arenaButtons.Length; i++)
            {
				if (arenaButtons[i].brodcastCollider.Equals(brodcastCollider))
                {
					switch (i)
                    {
					case 0:
						//bonus level 1
						if (Saver.Instance.GetFinishedLevel(Enums.Difficulty.Hard) < 9)
                        {
							DisplayArenaPadlockPopup(Enums.Difficulty.Hard);
						}else
                        {
							Saver.Instance.sceneToLoad = 20;
							DisplayArenaDifficultyPopup(Enums.Difficulty.Normal);
						}
						break;
					case 1:
						//bonus level 2
						if (Saver.Instance.isBuyBonusLevel())
                        {
							Saver.Instance.sceneToLoad = 22;
							DisplayArenaDifficultyPopup(Enums.Difficulty.Hard);
						}else
                        {
							DisplayArenaUnlockPopup();
						}
						break;
					case 2:
						//bonus level 3
						if (Saver.Instance.isBuyBonusLevel())
                        {
							Saver.Instance.sceneToLoad = 24;
							DisplayArenaDifficultyPopup(Enums.Difficulty.Chopin);
						}else
                        {
							DisplayArenaUnlockPopup();
						}
						break;
					}
					break;
				}
			}
			
			// Back and Unlock share this handler with the arena buttons, so they are recognised by
			// comparing their BroadcastCollider with the sender; Back returns according to
			// arenaReturnToPlay.
			if (arenaChapterSelectBack != null && (arenaChapterSelectBack.GetComponent(typeof(BroadcastCollider)) as BroadcastCollider) == brodcastCollider)
            {
				if (arenaReturnToPlay)
                {
					DisplayPlayBoard();
				}else
                {
					DisplayChapterSelectBoard();
				}
			}
			
			// Unlock only opens the popup while the bonus level is not bought.
			if (arenaChapterSelectUnlock != null && (arenaChapterSelectUnlock.GetComponent(typeof(BroadcastCollider)) as BroadcastCollider) == brodcastCollider && (!Saver.Instance.isBuyBonusLevel()))
            {
				DisplayArenaUnlockPopup();
			}
		}
	}
	
	/// <summary>
	/// The label shows the enum name in capitals, e.g. Hard gives HARD; the popup's Back button is
	/// subscribed on each show.
	/// </summary>
	private void DisplayArenaPadlockPopup(Enums.Difficulty diff)
    {
		arenaDifficultyText.Text = diff.ToString().ToUpper();
		arenaPadlockPopup.SetActive(true);
		
		ConnectArenaPadlockPopupButtons();
	}
	
	/// <summary>
	/// Unsubscribes before hiding, pairing with DisplayArenaPadlockPopup.
	/// </summary>
	private void HideArenaPadlockPopup()
    {
		DisconnectAreanPadlockPopupButtons();
		arenaPadlockPopup.SetActive(false);
	}
	
	private void ConnectArenaPadlockPopupButtons()
    {
		for (int i = 0; i < arenaPadlockPopupButtons.Length; i++)
        {
			arenaPadlockPopupButtons[i].Input += ArenaPadlockPopupButtonInput;
		}
	}

	private void DisconnectAreanPadlockPopupButtons()
    {
		for (int i = 0; i < arenaPadlockPopupButtons.Length; i++)
        {
			arenaPadlockPopupButtons[i].Input -= ArenaPadlockPopupButtonInput;
		}
	}

	private void ArenaPadlockPopupButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.ArenaChapterSelect)
        {
            return;
        }

		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < arenaPadlockPopupButtons.Length; i++)
            {
				if (arenaPadlockPopupButtons[i].Equals(brodcastCollider))
                {
					ArenaPadlockPopupButtonAction((ArenaPadlockPopupButtons)i);
					break;
				}
			}
		}
	}
	
	private void ArenaPadlockPopupButtonAction(ArenaPadlockPopupButtons button)
    {
		if (currentBoard != MenuBorads.ArenaChapterSelect)
        {
            return;
        }

		switch (button)
        {
		case ArenaPadlockPopupButtons.Back:
			audioSource.PlayOneShot(outClip);
			HideArenaPadlockPopup();
			break;
		default:
			throw new UnityException("BUTTON IS MISSING");
		}
	}

	/// <summary>
	/// Shows the unlock popup and connects its buttons once, even when it is shown again after a
	/// transaction closed it; HideArenaUnlockPopup undoes both.
	/// </summary>
	private void DisplayArenaUnlockPopup()
    {
		DisconnectAreanUnlockPopupButtons();
		ConnectArenaUnlockPopupButtons();
		
		arenaUnlockPopup.SetActive(true);
	}
	
	/// <summary>
	/// Unsubscribes and hides; UnlockFullGame and the popup's Back use it.
	/// </summary>
	private void HideArenaUnlockPopup()
    {
		DisconnectAreanUnlockPopupButtons();
		arenaUnlockPopup.SetActive(false);
	}
	
	private void ConnectArenaUnlockPopupButtons()
    {
		for (int i = 0; i < arenaUnlockPopupButtons.Length; i++)
        {
			arenaUnlockPopupButtons[i].Input += ArenaUnlockPopupButtonInput;
		}
	}

	private void DisconnectAreanUnlockPopupButtons()
    {
		for (int i = 0; i < arenaUnlockPopupButtons.Length; i++)
        {
			arenaUnlockPopupButtons[i].Input -= ArenaUnlockPopupButtonInput;
		}
	}

	private void ArenaUnlockPopupButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.ArenaChapterSelect)
        {
            return;
        }

		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < arenaUnlockPopupButtons.Length; i++)
            {
				if (arenaUnlockPopupButtons[i].Equals(brodcastCollider))
                {
					ArenaUnlockPopupButtonAction((ArenaUnlockPopupButtons)i);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Unlock calls BuyBonusLevel, which disables input; the popup stays up, showing the waiting
	/// image, until OnTransactionFinishedWait closes it.
	/// </summary>
	private void ArenaUnlockPopupButtonAction(ArenaUnlockPopupButtons button)
    {
		if (currentBoard != MenuBorads.ArenaChapterSelect)
        {
            return;
        }

		switch (button)
        {
		case ArenaUnlockPopupButtons.Back:
			audioSource.PlayOneShot(outClip);
			HideArenaUnlockPopup();
			break;
		case ArenaUnlockPopupButtons.Unlock:
			audioSource.PlayOneShot(outClip);
			BuyBonusLevel();
			break;
		default:
			throw new UnityException("BUTTON IS MISSING");
		}
	}

	/// <summary>
	/// Public callback; the status string is only logged. It refreshes arena locks and closes the
	/// unlock popup, or reapplies the main-board rules, then enables TraceCollider if it is
	/// disabled, undoing the DisableInput made by Restore.
	/// </summary>
	public void UnlockFullGame(String status)
    {
		if (DebuggerLog.GlobalLog)
			Debug.Log("UNLOCK FULL GAME " + status);
		
		if (currentBoard == MenuBorads.ArenaChapterSelect)
        {
			SetArenaChapterButtons();
			HideArenaUnlockPopup();
		}else if (currentBoard == MenuBorads.Main)
        {
			DisplayMainBoard();
		}
		
		if ((Camera.main.GetComponent(typeof(TraceCollider)) as TraceCollider).IsDisabled())
        {
			(Camera.main.GetComponent(typeof(TraceCollider)) as TraceCollider).EnableInput();
		}
	}
	
	/// <summary>
	/// Fills rows 0 to 3 from stageToLevelNumberDict[sceneToLoad], which ArenaButtonInput sets just
	/// before the call; unlike the chapter popup, no row is hidden.
	/// </summary>
	private void DisplayArenaDifficultyPopup(Enums.Difficulty diff)
    {
		arenaDifficultyPopup.SetActive(true);
		ConnectArenaDifficultyPopupButtons();
		
		for(Int32 i = 0; i < arenaDifficultyPopupButtons.Length - 1; i++)
        {
			Level.LevelResults results = Saver.Instance.GetLevelResults((Enums.Difficulty)i, Saver.Instance.stageToLevelNumberDict[Saver.Instance.sceneToLoad]);
			arenaDifficultyPopupButtons[i].text.Text = results.score.ToString();

			for (Int32 j = 0; j < arenaDifficultyPopupButtons[i].stars.Length; j++)
            {
                arenaDifficultyPopupButtons[i].stars[j].SetActive(j < results.starCount);
            }
		}
	}
	
	private void HideArenaDifficultyPopup()
    {
		DisconnectArenaDifficultyPopupButtons();
		arenaDifficultyPopup.SetActive(false);
	}
	
	private void ConnectArenaDifficultyPopupButtons()
    {
		for (int i = 0; i < arenaDifficultyPopupButtons.Length; i++)
        {
			arenaDifficultyPopupButtons[i].brodcastCollider.Input += ArenaDifficultyPopupButtonInput;
		}
	}

	private void DisconnectArenaDifficultyPopupButtons()
    {
		for (int i = 0; i < arenaDifficultyPopupButtons.Length; i++)
        {
			arenaDifficultyPopupButtons[i].brodcastCollider.Input -= ArenaDifficultyPopupButtonInput;
		}
	}

	private void ArenaDifficultyPopupButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.ArenaChapterSelect)
        {
            return;
        }
		
		if (inputPhase == InputPhase.InputBegan)
        {
			for (int i = 0; i < arenaDifficultyPopupButtons.Length; i++)
            {
				if (arenaDifficultyPopupButtons[i].brodcastCollider.Equals(brodcastCollider))
                {
					ArenaDifficultyPopupButtonAction((ChapterDifficultyPopupButtons)i);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Back returns before the save is deleted; any difficulty deletes the save and loads scene 0
	/// with the arena sceneToLoad.
	/// </summary>
	private void ArenaDifficultyPopupButtonAction(ChapterDifficultyPopupButtons button)
    {
		if (currentBoard != MenuBorads.ArenaChapterSelect)
        {
            return;
        }

		switch (button)
        {
		case ChapterDifficultyPopupButtons.Easy:
			Saver.Instance.difficulty = Enums.Difficulty.Easy;
			break;
		case ChapterDifficultyPopupButtons.Normal:
			Saver.Instance.difficulty = Enums.Difficulty.Normal;
			break;
		case ChapterDifficultyPopupButtons.Hard:
			Saver.Instance.difficulty = Enums.Difficulty.Hard;
			break;
		case ChapterDifficultyPopupButtons.Chopin:
			Saver.Instance.difficulty = Enums.Difficulty.Chopin;
			break;
		case ChapterDifficultyPopupButtons.Back:
			audioSource.PlayOneShot(outClip);
			HideArenaDifficultyPopup();
			return;
		}
		
		FredericSaveGame.DeleteSaveGame();
		Application.LoadLevel(0);
	}

	private void ConnectNewGameDifficultyButtons()
    {
		for (Int32 i = 0; i < newGameDifficultyButtons.Length; ++i)
        {
			newGameDifficultyButtons[i].Input += NewGameDifficultyButtonInput;
		}
	}

	private void DisplayNewGameDifficultyBoard()
    {
		DisplayBoard(MenuBorads.NewGameDifficulty, false);
		DisplayBackground(MenuBackgrounds.Bkg0, false);
	}
	
	private void NewGameDifficultyButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
		if (currentBoard != MenuBorads.NewGameDifficulty)
        {
            return;
        }
		
		if (inputPhase == InputPhase.InputBegan)
        {
			for (Int32 i = 0; i < newGameDifficultyButtons.Length; ++i)
            {
				if (newGameDifficultyButtons[i].Equals(brodcastCollider))
                {
					NewGameDifficultyButtonAction((NewGameDifficultyBoardButtons)i);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Writes SaveGameLevel 0 and the difficulty both as saved and current, so a later Continue
	/// without a save file maps SaveGameLevel 0 to scene 2 with this difficulty. Back returns
	/// before anything loads.
	/// </summary>
	private void NewGameDifficultyButtonAction(NewGameDifficultyBoardButtons button)
    {
		if (currentBoard != MenuBorads.NewGameDifficulty)
        {
            return;
        }
		
		switch (button)
        {
		case NewGameDifficultyBoardButtons.Easy:
			Saver.Instance.SaveGameLevel = 0;
			Saver.Instance.SaveDifficulty = Enums.Difficulty.Easy;
			Saver.Instance.difficulty = Enums.Difficulty.Easy;
			break;
		case NewGameDifficultyBoardButtons.Normal:
			Saver.Instance.SaveGameLevel = 0;
			Saver.Instance.SaveDifficulty = Enums.Difficulty.Normal;
			Saver.Instance.difficulty = Enums.Difficulty.Normal;
			break;
		case NewGameDifficultyBoardButtons.Hard:
			Saver.Instance.SaveGameLevel = 0;
			Saver.Instance.SaveDifficulty = Enums.Difficulty.Hard;
			Saver.Instance.difficulty = Enums.Difficulty.Hard;
			break;
		case NewGameDifficultyBoardButtons.Chopin:
			Saver.Instance.SaveGameLevel = 0;
			Saver.Instance.SaveDifficulty = Enums.Difficulty.Chopin;
			Saver.Instance.difficulty = Enums.Difficulty.Chopin;
			break;
		case NewGameDifficultyBoardButtons.Back:
			audioSource.PlayOneShot(outClip);
			DisplayPlayBoard();
			return;
		default:
			throw new UnityException("BUTTON IS MISSING");
		}
		
		// Every new game starts in campaign mode from scene 2 with OpponentWonSpecial cleared and
		// no save file.
		Saver.Instance.gameMode = Saver.GAMEMODE_CAMPAIGN;
		Saver.Instance.sceneToLoad = 2;
		Saver.Instance.OpponentWonSpecial = false;
		FredericSaveGame.DeleteSaveGame();
		Application.LoadLevel(0);
	}

    private void ConnectMovieSelectButtons()
    {
        for (int i = 0; i < movieSelectButtons.Length; i++)
        {
            movieSelectButtons[i].Input += MovieSelectButtonInput;
        }
    }

    /// <summary>
    /// Each visit starts on page 0 with the other pages hidden, Previous hidden and Next shown.
    /// </summary>
    private void DisplayMovieSelectBoard()
    {
        DisplayBoard(MenuBorads.MovieSelect, false);
        DisplayBackground(MenuBackgrounds.Bkg0, false);

        currentMovieSelectBoard = 0;
        for (Int32 i = 1; i < movieSelectBoards.Length; i++)
        {
            movieSelectBoards[i].SetActive(false);
        }
        movieSelectBoards[0].SetActive(true);

        movieSelectButtons[(Int32)MovieSelectBoardButtons.Previous].gameObject.SetActive(false);
        movieSelectButtons[(Int32)MovieSelectBoardButtons.Previous].gameObject.SetActive(false);
        movieSelectButtons[(Int32)MovieSelectBoardButtons.Next].gameObject.SetActive(true);
    }

    private void MovieSelectButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.MovieSelect)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (int i = 0; i < movieSelectButtons.Length; i++)
            {
                if (movieSelectButtons[i].Equals(brodcastCollider))
                {
                    MovieSelectButtonAction((MovieSelectBoardButtons)i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Back returns to ChapterSelect, the board this one is opened from; Next and Previous page
    /// through movieSelectBoards.
    /// </summary>
    private void MovieSelectButtonAction(MovieSelectBoardButtons button)
    {
		if (currentBoard != MenuBorads.MovieSelect)
        {
            return;
        }

        switch (button)
        {
            case MovieSelectBoardButtons.Back:
                audioSource.PlayOneShot(outClip);
                DisplayChapterSelectBoard();
                break;
            case MovieSelectBoardButtons.Next:
                audioSource.PlayOneShot(inClip);
                SwitchMovieSelection(MovieSelectBoardButtons.Next);
                break;
            case MovieSelectBoardButtons.Previous:
                audioSource.PlayOneShot(inClip);
                SwitchMovieSelection(MovieSelectBoardButtons.Previous);
                break;
        }
    }

    private void ConnectMovieSelectionButtons()
    {
        for (Int32 i = 0; i < movieSelection.Length; i++)
        {
            for (Int32 j = 0; j < movieSelection[i].movieButtons.Length; j++)
            {
                movieSelection[i].movieButtons[j].brodcastCollider.Input += MovieSelectionButtonInput;
            }
        }
    }

    /// <summary>
    /// A movie that is available gets its collider and mesh enabled with the question mark hidden;
    /// one that is not is the reverse, so it cannot be tapped.
    /// </summary>
    private void SetMoviesSelection()
    {
        for (Int32 i = 0; i < movieSelection.Length; i++)
        {
            for (Int32 j = 0; j < movieSelection[i].movieButtons.Length; j++)
            {
                Boolean moviePlayabble = Saver.Instance.GetMovieAvailability(i, (Enums.LevelMovie)j);
                
                movieSelection[i].movieButtons[j].brodcastCollider.collider.enabled = moviePlayabble;
                (movieSelection[i].movieButtons[j].brodcastCollider.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = moviePlayabble;
                movieSelection[i].movieButtons[j].questionMark.enabled = !moviePlayabble;
            }
        }
    }

    /// <summary>
    /// movieChoosen is checked first, so taps during playback do nothing. All pages' buttons are
    /// searched, and return leaves both loops once the match is played.
    /// </summary>
    private void MovieSelectionButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (movieChoosen)
        {
            return;
        }

        if (currentBoard != MenuBorads.MovieSelect)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < movieSelection.Length; i++)
            {
                for (Int32 j = 0; j < movieSelection[i].movieButtons.Length; j++)
                {
                    if (movieSelection[i].movieButtons[j].brodcastCollider.Equals(brodcastCollider))
                    {
                        TraceCollider.Instance.DisableInput();
                        PlayMovie(movieSelection[i].movieButtons[j].movieName);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks the movie as chosen, sets AutoHideInterval to 2, pauses menu music and stores the
    /// name. With advertisements on, playback waits for the advertisement; otherwise it starts at
    /// once. MovieFinishedPlaying receives the end in both cases.
    /// </summary>
    private void PlayMovie(String movieName)
    {
        if (movieChoosen)
        {
            return;
        }
        DisableIntput();

        movieChoosen = true;
        Saver.Instance.AutoHideInterval = 2f;
        audioSource.Pause();

        moviePlaybackName = movieName;
    
        if (Saver.Instance.ShowAdvertisement)
        {
            StartCoroutine(ShowAdvertisement());
        }
        else
        {
            Saver.Instance.MoviePlayback.PlayMovie(moviePlaybackName, true, MovieFinishedPlaying);
        }
    }

    /// <summary>
    /// Shows the ads popup in its waiting state for 0.5 s, then asks for the advertisement with
    /// onAdvertisementFinished as the callback.
    /// </summary>
    private IEnumerator ShowAdvertisement()
    {
        adsPopup.SetActive(true);
        adsPopupMessage.SetActive(false);
        adsPopupWaiting.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Saver.Instance.DisplayAdvertisement(onAdvertisementFinished);
    }

    /// <summary>
    /// The state argument is not consulted, so the movie starts after the advertisement callback
    /// with either value.
    /// </summary>
    private void onAdvertisementFinished(Boolean state)
    {
        StartCoroutine(HideAdvertisememnt());
    }

    /// <summary>
    /// Puts the ads popup back in its message state so the next remove-ads popup opens correctly;
    /// yield return 0 waits one frame before playback starts.
    /// </summary>
    private IEnumerator HideAdvertisememnt()
    {
        adsPopupMessage.SetActive(true);
        adsPopupWaiting.SetActive(false);
        adsPopup.SetActive(false);
        yield return 0;

        Saver.Instance.MoviePlayback.PlayMovie(moviePlaybackName, true, MovieFinishedPlaying);
    }

    /// <summary>
    /// Does nothing unless a movie is chosen. It restores AutoHideInterval to -1, stops playback
    /// and, 0.5 s later by name, FalseMovieChoosenFlag enables input again.
    /// </summary>
    private void StopMovie()
    {
        if (!movieChoosen)
        {
            return;
        }
        Saver.Instance.AutoHideInterval = -1f;
        movieChoosen = false;
        Saver.Instance.MoviePlayback.Stop(true);
        Invoke("FalseMovieChoosenFlag", 0.5f);
    }

    private void EnableInput()
    {
        TraceCollider.Instance.EnableInput();
    }

    private void DisableIntput()
    {
        TraceCollider.Instance.DisableInput();
    }

    /// <summary>
    /// Resumes the menu music paused in PlayMovie; the name and status are not used.
    /// </summary>
    private void MovieFinishedPlaying(String movieName, MovieFinishStatus status)
    {
        Debug.Log("FINISHEd");
        StopMovie();
        audioSource.Play();
    }

    private void FalseMovieChoosenFlag()
    {
        TraceCollider.Instance.EnableInput();
        movieChoosen = false;
    }

    /// <summary>
    /// Exits at once when no movie is chosen; otherwise it plays the named movie after 1 s with no
    /// finish callback and clears the flag 1 s later.
    /// </summary>
    private IEnumerator PlaySelectedMovie(String name)
    {
        if (!movieChoosen)
        {
            yield break;
        }
        yield return new WaitForSeconds(1f);
        Saver.Instance.MoviePlayback.PlayMovie(name, true, null);
        yield return new WaitForSeconds(1f);
        movieChoosen = false;
    }

    /// <summary>
    /// Steps within 0 to Length - 1 and then shows or hides the arrows; e.g. with three pages, Next
    /// on page 2 changes nothing and the Next arrow is hidden.
    /// </summary>
    private void SwitchMovieSelection(MovieSelectBoardButtons button)
    {
        if (currentBoard == MenuBorads.MovieSelect)
        {
            switch (button)
            {
                case MovieSelectBoardButtons.Previous:
                    if (currentMovieSelectBoard > 0)
                    {
                        movieSelectBoards[currentMovieSelectBoard].SetActive(false);
                        currentMovieSelectBoard--;
                        movieSelectBoards[currentMovieSelectBoard].SetActive(true);
                    }
                    break;
                case MovieSelectBoardButtons.Next:
                    if (currentMovieSelectBoard < movieSelectBoards.Length - 1)
                    {
                        movieSelectBoards[currentMovieSelectBoard].SetActive(false);
                        currentMovieSelectBoard++;
                        movieSelectBoards[currentMovieSelectBoard].SetActive(true);
                    }
                    break;
            }

            if (currentMovieSelectBoard == 0)
            {
                movieSelectButtons[(Int32)MovieSelectBoardButtons.Previous].gameObject.SetActive(false);
            }
            else if (!movieSelectButtons[(Int32)MovieSelectBoardButtons.Previous].gameObject.activeInHierarchy)
            {
                movieSelectButtons[(Int32)MovieSelectBoardButtons.Previous].gameObject.SetActive(true);
            }

            if (currentMovieSelectBoard == movieSelectBoards.Length - 1)
            {
                movieSelectButtons[(Int32)MovieSelectBoardButtons.Next].gameObject.SetActive(false);
            }
            else if (!movieSelectButtons[(Int32)MovieSelectBoardButtons.Next].gameObject.activeInHierarchy)
            {
                movieSelectButtons[(Int32)MovieSelectBoardButtons.Next].gameObject.SetActive(true);
            }
        }
    }

    private void ConnectBTWiFiTwoPlayersButtons()
    {
        for (Int32 i = 0; i < btwifiTwoPlayersButtons.Length; i++)
        {
            btwifiTwoPlayersButtons[i].Input += BTWiFiTwoPlayersButtonInput;
        }
    }

    /// <summary>
    /// The notification text is shown here and reused as the status line on the server and client
    /// boards until Back hides it.
    /// </summary>
    private void DisplayBTWiFiTwoPlayersBoard()
    {
        DisplayBoard(MenuBorads.BTWiFiTwoPlayers, false);
        DisplayBackground(MenuBackgrounds.Bkg0, false);
        btwifiNotification.gameObject.SetActive(true);
        btwifiNotification.Text = "MAKE SURE THAT BLUETOOTH IS ENABLED";
    }

    private void BTWiFiTwoPlayersButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.BTWiFiTwoPlayers)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < btwifiTwoPlayersButtons.Length; i++)
            {
                if (btwifiTwoPlayersButtons[i].Equals(brodcastCollider))
                {
                    BTWiFiTwoPlayersButtonAction((BTWiFiTwoPlayersBoardButtons)i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Connect switches boards before browsing starts, because PeerAvailable ignores peers unless
    /// the client board is current.
    /// </summary>
    private void BTWiFiTwoPlayersButtonAction(BTWiFiTwoPlayersBoardButtons button)
    {
        if (currentBoard != MenuBorads.BTWiFiTwoPlayers)
        {
            return;
        }

        switch (button)
        {
            case BTWiFiTwoPlayersBoardButtons.CreateServer:
                audioSource.PlayOneShot(inClip);
                DisplayBTWiFiServerBoard(true);
                break;
            case BTWiFiTwoPlayersBoardButtons.Connect:
                audioSource.PlayOneShot(inClip);
                DisplayBTWiFiClientBoard();
                GKExtension.StartBrowsing();
                break;
            case BTWiFiTwoPlayersBoardButtons.Back:
                audioSource.PlayOneShot(outClip);
                btwifiNotification.gameObject.SetActive(false);
                DisplayMainBoard();
                break;
        }
    }

    private void ConnectBTWiFiServerButtons()
    {
        for (Int32 i = 0; i < btwifiServerButtons.Length; i++)
        {
            btwifiServerButtons[i].Input += BTWiFiServerButtonInput;
        }
    }

    /// <summary>
    /// startServer false shows the board again after a client is lost without starting a second
    /// server.
    /// </summary>
    private void DisplayBTWiFiServerBoard(Boolean startServer)
    {
        DisplayBoard(MenuBorads.BTWiFiServer, false);
        DisplayBackground(MenuBackgrounds.Bkg0, false);

        // Runs after DisplayBoard has made BTWiFiServer current, so it deactivates menuBoards[9],
        // re-shows button 2 (Back) and clears clientID; that board stays hidden until
        // ConnectionRequested activates it.
        HideServerBoardContent();

        if (startServer)
        {
            btwifiNotification.Text = "WAITING FOR CONNECTION...";
            GKExtension.StartServer();
        }
    }

    private void BTWiFiServerButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.BTWiFiServer)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < btwifiServerButtons.Length; i++)
            {
                if (btwifiServerButtons[i].Equals(brodcastCollider))
                {
                    BTWiFiServerButtonAction((BTWiFiServerBoardButtons)i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Accept only answers the request; the board changes when ClientConnected reports the same
    /// peer. Reject denies it and returns to waiting.
    /// </summary>
    private void BTWiFiServerButtonAction(BTWiFiServerBoardButtons button)
    {
        if (currentBoard != MenuBorads.BTWiFiServer)
        {
            return;
        }
        switch (button)
        {
            case BTWiFiServerBoardButtons.Accept:
                audioSource.PlayOneShot(inClip);
                GKExtension.AcceptConnectionRequest(clientID);
                break;
            case BTWiFiServerBoardButtons.Reject:
                audioSource.PlayOneShot(inClip);
                GKExtension.DenyConnectionRequest(clientID);
                HideServerBoardContent();
                btwifiNotification.Text = "WAITING FOR CONNECTION...";
                break;
            case BTWiFiServerBoardButtons.Back:
                audioSource.PlayOneShot(outClip);
                DisconnectBTWiFiServer();
                break;
        }
    }

    /// <summary>
    /// Only the first request is taken; later ones are ignored while clientID is set. menuBoards[9]
    /// is the BTWiFiServer board, shown here with its Accept and Reject buttons.
    /// </summary>
    private void ConnectionRequested(String peerID)
    {
        if (!String.IsNullOrEmpty(clientID))
        {
            return;
        }
        clientID = peerID;

        connectionRequestedTitle.Text = "REQUEST FROM:";
        btwifiNotification.Text = "CONNECTION REQUEST...";
        menuBoards[9].SetActive(true);
    }

    /// <summary>
    /// Only the accepted peer counts; this device then chooses the chapter and difficulty as the
    /// server.
    /// </summary>
    private void ClientConnected(String peerID)
    {
        if (!peerID.Equals(clientID))
        {
            return;
        }

        DisplayBTWiFiChapterSelectBoard();
        Saver.Instance.peer = Enums.Peer.Server;
    }

    /// <summary>
    /// On the chapter-select board, HideServerBoardContent calls DisplayBTWiFiServerBoard(false),
    /// which switches to the server board and clears clientID through a second
    /// HideServerBoardContent call.
    /// </summary>
    private void ClientDisconected(String peerID)
    {
        if (!peerID.Equals(clientID))
        {
            return;
        }

        btwifiNotification.Text = "CLIENT DISCONECTED...";
        HideServerBoardContent();
    }

    private void ClientConnectionFailed(String peerID)
    {
        if (!peerID.Equals(clientID))
        {
            return;
        }

        btwifiNotification.Text = "CONNECTION FAILED...";
        HideServerBoardContent();
    }

    /// <summary>
    /// Ignored when no client was recorded.
    /// </summary>
    private void ServerSessionLost()
    {
        if (String.IsNullOrEmpty(clientID))
        {
            return;
        }

        btwifiNotification.Text = "SESSION LOST...";
        HideServerBoardContent();
    }

    /// <summary>
    /// Only acts on the server and two-device chapter-select boards; on any other board it does
    /// nothing.
    /// </summary>
    private void HideServerBoardContent()
    {
        switch (currentBoard)
        {
            case MenuBorads.BTWiFiServer:
                menuBoards[(Int32)MenuBorads.BTWiFiServer].SetActive(false);
                btwifiServerButtons[2].gameObject.SetActive(true);
                clientID = String.Empty;
                break;
            case MenuBorads.BTWiFiChapterSelect:
                DisplayBTWiFiServerBoard(false);
                break;
        }
    }

    /// <summary>
    /// Ends the session, clears the peer role and goes back to the two-player board.
    /// </summary>
    private void DisconnectBTWiFiServer()
    {  
        GKExtension.Disconnect();
        Saver.Instance.peer = Enums.Peer.None;
        DisplayBTWiFiTwoPlayersBoard();
    }
    
    /// <summary>
    /// Sends three Int32 values, which BinaryWriter writes little-endian, 12 bytes in all:
    /// difficulty, sceneToLoad, and GetFinishedLevel() minus one but not below 0, e.g. 4 gives 3
    /// and 0 stays 0. ClientDataReceived reads them in the same order.
    /// </summary>
    private void BrodcastData()
    {
        using (MemoryStream mem = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(mem))
            {
                writer.Write((Int32)Saver.Instance.difficulty);
                writer.Write(Saver.Instance.sceneToLoad);
                if (Saver.Instance.GetFinishedLevel() == 0)
                {
                    writer.Write(Saver.Instance.GetFinishedLevel());
                }
                else
                {
                    writer.Write(Saver.Instance.GetFinishedLevel() - 1);
                }
            }
            // The writer is disposed first so its output is flushed; MemoryStream.ToArray still
            // works after the stream is closed.
            GKExtension.SendData(mem.ToArray());
        }

        // The host also deletes its save and loads scene 0 after sending.
        FredericSaveGame.DeleteSaveGame();
        Application.LoadLevel(0);
    }

    private void ConnectBTWiFiClientButtons()
    {
        for (Int32 i = 0; i < btwifiClientButtons.Length; i++)
        {
            btwifiClientButtons[i].Input += BTWiFiClientButtonInput;
        }
    }

    /// <summary>
    /// Clears the server list display and serverID before browsing fills them in.
    /// </summary>
    private void DisplayBTWiFiClientBoard()
    {
        DisplayBoard(MenuBorads.BTWiFiClient, false);
        DisplayBackground(MenuBackgrounds.Bkg0, false);
        HideAvailableServerButtons();
        btwifiNotification.Text = "SEARCHING FOR SERVERS...";
        serverID = String.Empty;
    }

    private void BTWiFiClientButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.BTWiFiClient)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < btwifiClientButtons.Length; i++)
            {
                if (btwifiClientButtons[i].Equals(brodcastCollider))
                {
                    BTWiFiClientButtonAction((BTWiFiClientBoardButtons)i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Back ends the session, forgets discovered peers and clears the peer role.
    /// </summary>
    private void BTWiFiClientButtonAction(BTWiFiClientBoardButtons button)
    {
        if (currentBoard != MenuBorads.BTWiFiClient)
        {
            return;
        }

        switch (button)
        {
            case BTWiFiClientBoardButtons.Back:
                audioSource.PlayOneShot(outClip);
                GKExtension.Disconnect();
                peerIDList.Clear();
                Saver.Instance.peer = Enums.Peer.None;
                DisplayBTWiFiTwoPlayersBoard();
                break;
        }
    }

    private void ConnectAvailableServerButtons()
    {
        for (Int32 i = 0; i < availableServerButtons.Length; i++)
        {
            availableServerButtons[i].brodcastCollider.Input += AvailableServerButtonInput;
        }
    }

    private void AvailableServerButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.BTWiFiClient)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < availableServerButtons.Length; i++)
            {
                if (availableServerButtons[i].brodcastCollider.Equals(brodcastCollider))
                {
                    AvailableServerButtonAction((AvailableServerButtons)i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Only buttons with index below peerIDList.Count are enabled, so the pressed index names a
    /// discovered peer; the list is then hidden while the connection is made.
    /// </summary>
    private void AvailableServerButtonAction(AvailableServerButtons button)
    {
        if (currentBoard != MenuBorads.BTWiFiClient)
        {
            return;
        }

        audioSource.PlayOneShot(inClip);
        switch (button)
        {
            case AvailableServerButtons.Server0:
                serverID = peerIDList[0];
                break;
            case AvailableServerButtons.Server1:
                serverID = peerIDList[1];
                break;
            case AvailableServerButtons.Server2:
                serverID = peerIDList[2];
                break;
            case AvailableServerButtons.Server3:
                serverID = peerIDList[3];
                break;
            case AvailableServerButtons.Server4:
                serverID = peerIDList[4];
                break;
        }

        HideAvailableServerButtons();
        btwifiNotification.Text = "WAITING FOR SERVER...";
        GKExtension.ConnectToServer(serverID);
    }

    /// <summary>
    /// Accepted only on the client board; a peer already in the list is not added twice.
    /// </summary>
    private void PeerAvailable(String peerID)
    {
        if (currentBoard != MenuBorads.BTWiFiClient)
        {
            return;
        }

        if (!peerIDList.Contains(peerID))
        {
            peerIDList.Add(peerID);
        }

        RedisplayAvailableServerButtons();
    }

    /// <summary>
    /// Removes the peer and rebuilds the buttons so their indexes match the list again.
    /// </summary>
    private void PeerUnavailable(String peerID)
    {
        if (currentBoard != MenuBorads.BTWiFiClient)
        {
            return;
        }

        if (peerID.Contains(peerID))
        {
            peerIDList.Remove(peerID);
        }

        RedisplayAvailableServerButtons();
    }

    private void HideAvailableServerButtons()
    {
        for (Int32 i = 0; i < availableServerButtons.Length; i++)
        {
            availableServerButtons[i].brodcastCollider.collider.enabled = false;
            availableServerButtons[i].meshRenderer.enabled = false;
            availableServerButtons[i].text.Text = String.Empty;
        }
    }

    /// <summary>
    /// Enables buttons 0 to Count - 1 and leaves the rest off; e.g. two peers enable buttons 0 and
    /// 1 only.
    /// </summary>
    private void RedisplayAvailableServerButtons()
    {
        if (currentBoard != MenuBorads.BTWiFiClient)
        {
            return;
        }

        HideAvailableServerButtons();

        for (Int32 i = 0; i < availableServerButtons.Length; i++)
        {
            if (i < peerIDList.Count)
            {
                availableServerButtons[i].brodcastCollider.collider.enabled = true;
                availableServerButtons[i].meshRenderer.enabled = true;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Only the chosen server counts; the client then waits on this board until the host's data
    /// arrives.
    /// </summary>
    private void ServerConnected(String peerID)
    {
        if (!peerID.Equals(serverID))
        {
            return;
        }

        Saver.Instance.peer = Enums.Peer.Client;
    }

    private void ServerDisconected(String peerID)
    {
        if (!peerID.Equals(serverID))
        {
            return;
        }

        btwifiNotification.Text = "SERVER DISCONNECTED";
    }

    private void ServerConnectionFailed(String peerID)
    {
        if (!peerID.Equals(serverID))
        {
            return;
        }

        btwifiNotification.Text = "CONNECTION FAILED";
    }

    private void ClientSessionLost()
    {
        btwifiNotification.Text = "SESSION LOST";
    }

    /// <summary>
    /// Reads the three values in the order BrodcastData writes them; data shorter than 12 bytes
    /// makes ReadInt32 throw EndOfStreamException. It then deletes the save and loads scene 0.
    /// </summary>
    private void ClientDataReceived(byte[] data)
    {
        using (MemoryStream mem = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(mem))
            {
                Saver.Instance.difficulty = (Enums.Difficulty)reader.ReadInt32();
                Saver.Instance.sceneToLoad = reader.ReadInt32();
                Saver.Instance.serverFinishedLevel = reader.ReadInt32();
            }
        }

        FredericSaveGame.DeleteSaveGame();
        Application.LoadLevel(0);
    }

    /// <summary>
    /// These are static events, so every subscription here is matched by a removal in OnDestroy; a
    /// handler added here needs its removal there.
    /// </summary>
    private void ConnectGKExtensionEvents()
    {
        GKExtension.ConnectionRequested += ConnectionRequested;
        GKExtension.ClientConnected += ClientConnected;
        GKExtension.ClientDisconnected += ClientDisconected;
        GKExtension.ClientConnectionFailed += ClientConnectionFailed;
        GKExtension.ServerSessionLost += ServerSessionLost;
        GKExtension.PeerAvailable += PeerAvailable;
        GKExtension.PeerUnavailable += PeerUnavailable;
        GKExtension.ServerConnected += ServerConnected;
        GKExtension.ServerDisconnected += ServerDisconected;
        GKExtension.ServerConnectionFailed += ServerConnectionFailed;
        GKExtension.ClientSessionLost += ClientSessionLost;
        GKExtension.DataReceived += ClientDataReceived;
    }

    /// <summary>
    /// The handlers go with the menu: a session that goes on into a level is heard by the level.
    /// </summary>
    private void OnDestroy()
    {
        GKExtension.ConnectionRequested -= ConnectionRequested;
        GKExtension.ClientConnected -= ClientConnected;
        GKExtension.ClientDisconnected -= ClientDisconected;
        GKExtension.ClientConnectionFailed -= ClientConnectionFailed;
        GKExtension.ServerSessionLost -= ServerSessionLost;
        GKExtension.PeerAvailable -= PeerAvailable;
        GKExtension.PeerUnavailable -= PeerUnavailable;
        GKExtension.ServerConnected -= ServerConnected;
        GKExtension.ServerDisconnected -= ServerDisconected;
        GKExtension.ServerConnectionFailed -= ServerConnectionFailed;
        GKExtension.ClientSessionLost -= ClientSessionLost;
        GKExtension.DataReceived -= ClientDataReceived;
    }

    private void ConnectBTWiFiChapterSelectButtons()
    {
        for (Int32 i = 0; i < btwifiChapterSelectButtons.Length; i++)
        {
            btwifiChapterSelectButtons[i].Input += BTWiFiChapterSelectButtonInput;
        }
    }

    /// <summary>
    /// DisplayBoard first, so HideBTWiFiChapterDifficultyPopup passes its board check and closes
    /// the popup.
    /// </summary>
    private void DisplayBTWiFiChapterSelectBoard()
    {
        DisplayBoard(MenuBorads.BTWiFiChapterSelect, false);
        DisplayBackground(MenuBackgrounds.Bkg0, false);
        HideBTWiFiChapterDifficultyPopup();

        SetBTWiFiChapterButtons();
    }

    private void BTWiFiChapterSelectButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }

        if (btwifiChapterDifficultyPopup.activeInHierarchy)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < btwifiChapterSelectButtons.Length; i++)
            {
                if (btwifiChapterSelectButtons[i].Equals(brodcastCollider))
                {
                    BTWiFiChapterSelectButtonAction((BTWiFiChapterSelectBoardButtons)i);
                    break;
                }
            }
        }
    }

    private void BTWiFiChapterSelectButtonAction(BTWiFiChapterSelectBoardButtons button)
    {
        if (currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }

        switch (button)
        {
            case BTWiFiChapterSelectBoardButtons.Back:
                audioSource.PlayOneShot(outClip);
                DisconnectBTWiFiServer();
                break;
            default:
                throw new UnityException("BUTTON IS MISSING");
        }
    }

    private void ConnectBTWiFiChapterButtons()
    {
        for (Int32 i = 0; i < btwifichapterButtons.Length; i++)
        {
            btwifichapterButtons[i].brodcastCollider.Input += BTWiFiChapterButtonInput;
        }
    }

    private void BTWiFiChapterButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }

        if (btwifiChapterDifficultyPopup.activeInHierarchy)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < btwifichapterButtons.Length; i++)
            {
                if (btwifichapterButtons[i].brodcastCollider.Equals(brodcastCollider))
                {
                    BTWiFiChapterButtonAction((ChapterButtons)i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Two-device chapters use the odd scene numbers 3 to 21, one above each campaign chapter, with
    /// JapanBonus at 21.
    /// </summary>
    private void BTWiFiChapterButtonAction(ChapterButtons button)
    {
        if (currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }

        audioSource.PlayOneShot(inClip);
        switch (button)
        {
            case ChapterButtons.France:
                Saver.Instance.sceneToLoad = 3;
                break;
            case ChapterButtons.Jamaica:
                Saver.Instance.sceneToLoad = 5;
                break;
            case ChapterButtons.WildWest:
                Saver.Instance.sceneToLoad = 7;
                break;
            case ChapterButtons.NewYork:
                Saver.Instance.sceneToLoad = 9;
                break;
            case ChapterButtons.Japan:
                Saver.Instance.sceneToLoad = 11;
                break;
            case ChapterButtons.Moscow:
                Saver.Instance.sceneToLoad = 13;
                break;
            case ChapterButtons.Ireland:
                Saver.Instance.sceneToLoad = 15;
                break;
            case ChapterButtons.Warsaw1:
                Saver.Instance.sceneToLoad = 17;
                break;
            case ChapterButtons.Warsaw2:
                Saver.Instance.sceneToLoad = 19;
                break;
            case ChapterButtons.JapanBonus:
                Saver.Instance.sceneToLoad = 21;
                break;
            default:
                throw new UnityException("BUTTON IS MISSING");
        }

        DisplayBTWiFiChapterDifficultyPopup();
    }

    /// <summary>
    /// Button 0 is always open; button i opens when i &lt;= GetFinishedLevel() - 1, e.g. 4 opens 0
    /// to 3, and 0 opens only button 0. The last button is not forced open as in SetChapterButtons.
    /// </summary>
    private void SetBTWiFiChapterButtons()
    {
        for (Int32 i = 0; i < btwifichapterButtons.Length; i++)
        {
            Boolean buttonState;
            if (i == 0)
            {
                buttonState = true;
            }
            else
            {
                buttonState = i <= (Saver.Instance.GetFinishedLevel() - 1);
            }

            btwifichapterButtons[i].brodcastCollider.collider.enabled = buttonState;
            btwifichapterButtons[i].cover.SetActive(!buttonState);

            Int32 bestResult = Saver.Instance.GetLevelBestResult(i);
            btwifichapterButtons[i].text.Text = bestResult.ToString();
        }
    }

    private void ConnectBTWiFiChapterDifficultyPopupButtons()
    {
        for (Int32 i = 0; i < btwifiChapterDifficultyPopupButtons.Length; i++)
        {
            btwifiChapterDifficultyPopupButtons[i].brodcastCollider.Input += BTWiFiChapterDifficultyPopupButtonInput;
        }
    }

    private void DisconnectBTWiFiChapterDifficultyPopupButtons()
    {
        for (Int32 i = 0; i < btwifiChapterDifficultyPopupButtons.Length; i++)
        {
            btwifiChapterDifficultyPopupButtons[i].brodcastCollider.Input -= BTWiFiChapterDifficultyPopupButtonInput;
        }
    }

    /// <summary>
    /// Same row filling as the chapter popup, for the odd two-device sceneToLoad, without hiding
    /// any difficulty.
    /// </summary>
    private void DisplayBTWiFiChapterDifficultyPopup()
    {
        if (currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }
        ConnectBTWiFiChapterDifficultyPopupButtons();

        btwifiChapterDifficultyPopup.SetActive(true);
        for (Int32 i = 0; i < btwifiChapterDifficultyPopupButtons.Length - 1; i++)
        {
            Level.LevelResults results = Saver.Instance.GetLevelResults((Enums.Difficulty)i, Saver.Instance.stageToLevelNumberDict[Saver.Instance.sceneToLoad]);
            btwifiChapterDifficultyPopupButtons[i].text.Text = results.score.ToString();

            for (Int32 j = 0; j < btwifiChapterDifficultyPopupButtons[i].stars.Length; j++)
            {
                btwifiChapterDifficultyPopupButtons[i].stars[j].SetActive(j < results.starCount);
            }
        }
    }

    private void HideBTWiFiChapterDifficultyPopup()
    {
        if (currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }

        DisconnectBTWiFiChapterDifficultyPopupButtons();
        btwifiChapterDifficultyPopup.SetActive(false);
    }

    private void BTWiFiChapterDifficultyPopupButtonInput(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        if (currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }

        if (inputPhase == InputPhase.InputBegan)
        {
            for (Int32 i = 0; i < btwifiChapterDifficultyPopupButtons.Length; i++)
            {
                if (btwifiChapterDifficultyPopupButtons[i].brodcastCollider.Equals(brodcastCollider))
                {
                    BTWiFiChapterDifficultyPopupButtonAction((ChapterDifficultyPopupButtons)i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Any difficulty sends the choice to the client and loads the level; Back only closes the
    /// popup.
    /// </summary>
    private void BTWiFiChapterDifficultyPopupButtonAction(ChapterDifficultyPopupButtons button)
    {
        if (currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }

        switch (button)
        {
            case ChapterDifficultyPopupButtons.Easy:
                Saver.Instance.difficulty = Enums.Difficulty.Easy;
                BrodcastData();
                break;
            case ChapterDifficultyPopupButtons.Normal:
                Saver.Instance.difficulty = Enums.Difficulty.Normal;
                BrodcastData();
                break;
            case ChapterDifficultyPopupButtons.Hard:
                Saver.Instance.difficulty = Enums.Difficulty.Hard;
                BrodcastData();
                break;
            case ChapterDifficultyPopupButtons.Chopin:
                Saver.Instance.difficulty = Enums.Difficulty.Chopin;
                BrodcastData();
                break;
            case ChapterDifficultyPopupButtons.Back:
                audioSource.PlayOneShot(outClip);
                HideBTWiFiChapterDifficultyPopup();
                break;
        }
    }
    
    /// <summary>
    /// Draws with immediate-mode GUI only when both Saver.cheats and showDebugUI are on and one of
    /// the two chapter-select boards is current.
    /// </summary>
    private void OnGUI()
    {
        if (!Saver.cheats || !Saver.Instance.showDebugUI)
        {
            return;
        }

        if (currentBoard != MenuBorads.ChapterSelect && currentBoard != MenuBorads.BTWiFiChapterSelect)
        {
            return;
        }

        // Below 10, the button marks level GetFinishedLevel() finished on all four difficulties
        // with scores 1000 to 4000 and 0 to 3 stars; e.g. a value of 3 shows Uncover 3 and
        // finishes level 3. The board's buttons are then refreshed.
        if (Saver.Instance.GetFinishedLevel() < 10)
        {
            if (GUI.Button(uncoverLevelBtnRect, "Uncover " + Saver.Instance.GetFinishedLevel()))
            {
                Int32 levelToFinish = Saver.Instance.GetFinishedLevel();
                Saver.Instance.SetLevelResults(Enums.Difficulty.Easy, levelToFinish, true, 1000, 0, false);
                Saver.Instance.SetLevelResults(Enums.Difficulty.Normal, levelToFinish, true, 2000, 1, false);
                Saver.Instance.SetLevelResults(Enums.Difficulty.Hard, levelToFinish, true, 3000, 2, false);
                Saver.Instance.SetLevelResults(Enums.Difficulty.Chopin, levelToFinish, true, 4000, 3, false);

                if (currentBoard == MenuBorads.ChapterSelect)
                {
                    SetChapterButtons();
                }
                if (currentBoard == MenuBorads.BTWiFiChapterSelect)
                {
                    SetBTWiFiChapterButtons();
                }
            }
        }
        else
        {
            if (GUI.Button(clearResultsBtnRect, "Clear Results"))
            {
                Saver.Instance.ClearLevelsResults(false);

                if (currentBoard == MenuBorads.ChapterSelect)
                {
                    SetChapterButtons();
                }
                if (currentBoard == MenuBorads.BTWiFiChapterSelect)
                {
                    SetBTWiFiChapterButtons();
                }
            }
        }
    }
    /// <summary>
    /// Order must match mainButtons: MainButtonInput casts indices to these values and Start uses
    /// indices 3, 4, 5, 6, 10, 11, 12 and 13 directly.
    /// </summary>
    private enum MainBoardButtons
    {
        Play,
        BTWiFiTwoPlayers,
        Competition,
        ChapterSelect,
        Credits,
        Help,
        Logo,
        GCL,
        GCA,
        Music,
        Restore,
        InputOptions,
        Exit,
        BuyFrederic1,
        RemoveAds,
    }

    private enum CompetitionBoardButtons
    {
        Facebook,
        Twitter,
        Back,
        Link,
    }

    private enum ChapterSelectBoardButtons
    {
        MovieSelection,
        Back,
        Unlock,
    }

    /// <summary>
    /// Shared by the campaign and two-device chapter arrays; each value picks a different scene
    /// number in ChapterButtonAction and BTWiFiChapterButtonAction.
    /// </summary>
    private enum ChapterButtons {
		France,
		Jamaica,
		WildWest,
		NewYork,
		Japan,
		Moscow,
		Ireland,
		Warsaw1,
		Warsaw2,
		JapanBonus,
	}
	
	/// <summary>
	/// The first four values line up with Enums.Difficulty by position, since the popup loops cast
	/// row indices to it; Back must stay last because those loops stop at Length - 1.
	/// </summary>
	private enum ChapterDifficultyPopupButtons
	{
		Easy,
		Normal,
		Hard,
		Chopin,
		Back,
	}

	private enum CreditsBoardButtons
	{
		Back,
	}

	private enum HelpBoardButtons
    {
        Previous,
        Next,
        Back
	}

	private enum PlayBoradButtons
    {
        Arena,
        NewGame,
        Continue,
        Back,
        Unlock
	}

	private enum ArenaPadlockPopupButtons
	{
		Back,
	}
	
	/// <summary>
	/// Unlock is index 0 and Back index 1 in arenaUnlockPopupButtons.
	/// </summary>
	private enum ArenaUnlockPopupButtons
	{
		Unlock,
		Back,
	}

	private enum InputOptionsBoardButtons
    {
        Back
	}

	private enum NewGameDifficultyBoardButtons
	{
		Easy,
		Normal,
		Hard,
		Chopin,
		Back,
	}

	/// <summary>
	/// Unlock is index 0 and Back index 1 in adsOptionsButtons.
	/// </summary>
	private enum AdsOptionsBoardButtons
    {
		Unlock,
		Back,
	}

    private enum BTWiFiTwoPlayersBoardButtons
    {
        CreateServer,
        Connect,
        Back
    }

    private enum BTWiFiServerBoardButtons
    {
        Accept,
        Reject,
        Back
    }

    private enum BTWiFiClientBoardButtons
    {
        Back
    }

    /// <summary>
    /// Each value is the index into peerIDList used by AvailableServerButtonAction.
    /// </summary>
    private enum AvailableServerButtons
    {
        Server0,
        Server1,
        Server2,
        Server3,
        Server4,
    }

    private enum BTWiFiChapterSelectBoardButtons
    {
        Back
    }

    private enum MovieSelectBoardButtons
    {
        Previous,
        Next,
        Back,
    }

    /// <summary>
    /// Order must match menuBoards; BTWiFiServer is 9, the index ConnectionRequested uses directly.
    /// </summary>
    private enum MenuBorads
    {
        Main,
        Competition,
        ChapterSelect,
        Credits,
        Help,
        Play,
        NewGameDifficulty,
        MovieSelect,
        BTWiFiTwoPlayers,
        BTWiFiServer,
        BTWiFiClient,
        BTWiFiChapterSelect,
        ArenaChapterSelect,
        InputOptions,
    }

    private enum MenuBackgrounds
    {
        Bkg0,
        Bkg1,
        Bkg2,
        Bkg3,
    }

    /// <summary>
    /// HelpBoard5 is the last page and the upper bound in SwitchSingleHelpBoard.
    /// </summary>
    private enum SingleHelpBoards
    {
        HelpBoard0,
        HelpBoard1,
        HelpBoard2,
        HelpBoard3,
        HelpBoard4,
        HelpBoard5,
    }

    /// <summary>
    /// Indexes both singleHelp0Buttons and singleHelp0PopupButtons, which are paired by position.
    /// </summary>
    private enum SingleHelp0Buttons
    {
        Messages,
        Multiplier,
        Pause,
        PianoKeys,
        PowerIndicator,
        Score,
        Strings,
        SuperAttacks,
    }
}
