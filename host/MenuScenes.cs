using System;
using System.Collections.Generic;
using UnityEngine;
using Enums;

namespace Host {
	/// <summary>
	/// What scenes 0 (loader), 1 (main menu), 26 (globe) and 27 (promo screen) hold, as a scene file
	/// would: objects, the scripts on them and their serialized fields. Art and sound are blanks.
	/// </summary>
	static class MenuScenes {
		/// <summary>
		/// Scene 0: the loader, with its loading sign and a hidden error message.
		/// </summary>
		public static void Loader() {
			Kit.BeginScene();
			Kit.Camera("Main Camera", true, 5f);
			SceneLoader loader = Kit.Add<SceneLoader>("SceneLoader");
			loader.loading = Kit.Renderer("Loading", loader.transform).gameObject;
			loader.errorMsg = Kit.Hidden(Kit.Renderer("ErrorMsg", loader.transform).gameObject);
		}

		/// <summary>
		/// Scene 1: the main menu. Its boards follow MenuBorads and their buttons the enum of each
		/// button array; a button sits on the board (or popup) that shows it.
		/// </summary>
		public static void Menu() {
			Kit.BeginScene();
			Kit.Camera("Main Camera", true, 384f);
			GameMainMenu menu = Kit.Add<GameMainMenu>("GameMainMenu");
			Transform root = menu.transform;
			menu.audioSource = Kit.Source(menu.gameObject, Kit.Sound("MenuMusic", 120f));
			menu.audioSource.loop = true;
			menu.inClip = Kit.Sound("In", 0.3f);
			menu.outClip = Kit.Sound("Out", 0.3f);

			menu.menuBackgrounds = Kit.Objs(root, Nested("MenuBackgrounds"));
			menu.menuBoards = Kit.Objs(root, Nested("MenuBorads"), "Board");
			for (int i = 1; i < menu.menuBoards.Length; i++)
				Kit.Hidden(menu.menuBoards[i]);
			Func<string, Transform> board = name => menu.menuBoards[(int)Enum.Parse(Nested("MenuBorads"), name)].transform;
			int chapters = Enum.GetNames(Nested("ChapterButtons")).Length;

			// Main board; the remove-ads popup is shown over it (and over the movie gallery).
			menu.mainButtons = Kit.Buttons(board("Main"), Nested("MainBoardButtons"));
			menu.adsPopup = Kit.Hidden(Kit.Obj("AdsPopup", root));
			menu.adsPopupMessage = Kit.Obj("AdsMessage", menu.adsPopup.transform);
			menu.adsPopupWaiting = Kit.Hidden(Kit.Obj("AdsWaiting", menu.adsPopup.transform));
			menu.adsOptionsButtons = PopupButtons(menu.adsPopupMessage.transform, "AdsOptionsBoardButtons");

			menu.competitionButtons = Kit.Buttons(board("Competition"), Nested("CompetitionBoardButtons"));

			// Chapter select and its difficulty popup.
			menu.chapterSelectButtons = Kit.Buttons(board("ChapterSelect"), Nested("ChapterSelectBoardButtons"));
			menu.chapterButtons = ChapterButtons(board("ChapterSelect"), "Chapter", chapters);
			menu.chapterDifficultyPopup = Kit.Hidden(Kit.Obj("ChapterDifficultyPopup", board("ChapterSelect")));
			menu.chapterDifficultyPopupButtons = DifficultyButtons(menu.chapterDifficultyPopup.transform);

			menu.creditsButtons = Kit.Buttons(board("Credits"), Nested("CreditsBoardButtons"));
			menu.creditsAnimation = Kit.Anim(Kit.Obj("CreditsRoll", board("Credits")), Kit.Clip("Credits", 5f));
			menu.creditsAnimation.playAutomatically = false;

			// Help: six pages; page 0 has hotspots, each opening a popup that its Close button shuts.
			menu.helpButtons = Kit.Buttons(board("Help"), Nested("HelpBoardButtons"));
			menu.singleHelpBoards = Kit.Objs(board("Help"), Nested("SingleHelpBoards"));
			Transform page0 = menu.singleHelpBoards[0].transform;
			menu.singleHelp0Buttons = Kit.Buttons(page0, Nested("SingleHelp0Buttons"));
			menu.singleHelp0PopupButtons = Array.ConvertAll(Enum.GetNames(Nested("SingleHelp0Buttons")),
				name => Kit.Button("Close", Kit.Hidden(Kit.Obj(name + "Popup", page0)).transform));
			menu.helpTouch = Kit.Renderer("HelpTouch", menu.singleHelpBoards[1].transform).gameObject;
			menu.helpPC = Kit.Renderer("HelpPC", menu.singleHelpBoards[1].transform).gameObject;

			menu.playButtons = Kit.Buttons(board("Play"), Nested("PlayBoradButtons"));
			menu.newGameDifficultyButtons = Kit.Buttons(board("NewGameDifficulty"), Nested("NewGameDifficultyBoardButtons"));

			// Movie gallery: three pages of three campaign levels, each with its intro, finisher and outro.
			menu.movieSelectButtons = Kit.Buttons(board("MovieSelect"), Nested("MovieSelectBoardButtons"));
			menu.movieSelectBoards = new GameObject[3];
			List<GameMainMenu.MovieSelection> movies = new List<GameMainMenu.MovieSelection>();
			for (Stage level = Stage.France; level <= Stage.Warsaw2; level += 2) {
				int page = movies.Count / 3;
				if (menu.movieSelectBoards[page] == null)
					menu.movieSelectBoards[page] = Kit.Obj("MovieBoard" + page, board("MovieSelect"));
				movies.Add(MovieRow(level.ToString(), menu.movieSelectBoards[page].transform));
			}
			menu.movieSelection = movies.ToArray();

			// Two players: the notification (with the server's Back) shows over the Bluetooth/Wi-Fi boards.
			menu.btwifiNotification = Kit.Text("BTWiFiNotification", root);
			Kit.Hidden(menu.btwifiNotification.gameObject);
			menu.btwifiTwoPlayersButtons = Kit.Buttons(board("BTWiFiTwoPlayers"), Nested("BTWiFiTwoPlayersBoardButtons"));
			menu.btwifiServerButtons = new BroadcastCollider[] { Kit.Button("Accept", board("BTWiFiServer")), Kit.Button("Reject", board("BTWiFiServer")),
				Kit.Button("StopServer", menu.btwifiNotification.transform) };
			Kit.Hidden(menu.btwifiServerButtons[2].gameObject);
			menu.connectionRequestedTitle = Kit.Text("ConnectionRequestedTitle", board("BTWiFiServer"));
			menu.connectionRequested = Kit.Text("ConnectionRequested", board("BTWiFiServer"));
			menu.btwifiClientButtons = Kit.Buttons(board("BTWiFiClient"), Nested("BTWiFiClientBoardButtons"));
			menu.availableServerButtons = Array.ConvertAll(Enum.GetNames(Nested("AvailableServerButtons")), name => {
				BroadcastCollider button = Kit.Button(name, board("BTWiFiClient"));
				return new GameMainMenu.ServerButton { brodcastCollider = button, meshRenderer = button.GetComponent<MeshRenderer>(),
					text = Kit.Text(name + "Name", button.transform) };
			});
			menu.btwifiChapterSelectButtons = Kit.Buttons(board("BTWiFiChapterSelect"), Nested("BTWiFiChapterSelectBoardButtons"));
			menu.btwifichapterButtons = ChapterButtons(board("BTWiFiChapterSelect"), "Chapter", chapters);
			menu.btwifiChapterDifficultyPopup = Kit.Hidden(Kit.Obj("BTWiFiChapterDifficultyPopup", board("BTWiFiChapterSelect")));
			menu.btwifiChapterDifficultyPopupButtons = DifficultyButtons(menu.btwifiChapterDifficultyPopup.transform);

			// Arena (bonus stages): three slots, Back and Unlock, and the padlock, unlock and difficulty popups.
			Transform arena = board("ArenaChapterSelect");
			menu.arenaButtons = ChapterButtons(arena, "Arena", 3);
			menu.arenaChapterSelectBack = Kit.Button("Back", arena).gameObject;
			menu.arenaChapterSelectUnlock = Kit.Button("Unlock", arena).gameObject;
			menu.arenaPadlockPopup = Kit.Hidden(Kit.Obj("ArenaPadlockPopup", arena));
			menu.arenaDifficultyText = Kit.Text("ArenaDifficulty", menu.arenaPadlockPopup.transform);
			menu.arenaPadlockPopupButtons = PopupButtons(menu.arenaPadlockPopup.transform, "ArenaPadlockPopupButtons");
			menu.arenaUnlockPopup = Kit.Hidden(Kit.Obj("ArenaUnlockPopup", arena));
			menu.arenaPopupMessage = Kit.Obj("ArenaUnlockMessage", menu.arenaUnlockPopup.transform);
			menu.arenaPopupWaiting = Kit.Hidden(Kit.Obj("ArenaUnlockWaiting", menu.arenaUnlockPopup.transform));
			menu.arenaUnlockPopupButtons = PopupButtons(menu.arenaPopupMessage.transform, "ArenaUnlockPopupButtons");
			menu.arenaDifficultyPopup = Kit.Hidden(Kit.Obj("ArenaDifficultyPopup", arena));
			menu.arenaDifficultyPopupButtons = DifficultyButtons(menu.arenaDifficultyPopup.transform);

			menu.InputOptionsButtons = Kit.Buttons(board("InputOptions"), Nested("InputOptionsBoardButtons"));
			menu.menuPiano = Piano(board("InputOptions"));
		}

		/// <summary>
		/// Scene 26: the globe. The camera flies the trip clips; the route is drawn behind the carriage.
		/// </summary>
		public static void Globe() {
			Kit.BeginScene();
			Camera camera = Kit.Camera("Main Camera", true, 5f);
			camera.audio.clip = Kit.Sound("GlobeMusic", 30f);
			Animation camAnim = Kit.Anim(camera.gameObject, Kit.Clip("trip_1_Anim", 4f), Kit.Clip("trip_2_Anim", 4f), Kit.Clip("trip_3_Anim", 4f),
				Kit.Clip("trip_4_Anim", 4f), Kit.Clip("trip_5_Anim", 4f), Kit.Clip("trip_6_Anim", 4f), Kit.Clip("trip_7_Anim", 4f));
			camAnim.playAutomatically = false;
			global::Globe globe = Kit.Add<global::Globe>("Globe");
			globe.camAnim = camAnim;
			globe.karoca = Kit.Renderer("Karoca", globe.transform).transform;
			globe.lrend = Kit.Add<LRend>("Route", globe.karoca);
			globe.lrend.lookAtObj = camera.transform;
			globe.lrend.example = Kit.Hidden(Kit.Renderer("RouteSegment", globe.transform).gameObject);
			globe.lrend.lineSegmentContainer = Kit.Obj("RouteSegments", globe.transform);
		}

		/// <summary>
		/// Scene 27: the promo screen with its Exit and Buy buttons.
		/// </summary>
		public static void Promo() {
			Kit.BeginScene();
			Kit.Camera("Main Camera", true, 5f);
			PromoTest promo = Kit.Add<PromoTest>("PromoTest");
			promo.exitBtn = Kit.Button("Exit", promo.transform);
			promo.BuyBtn = Kit.Button("Buy", promo.transform);
		}

		private static Type Nested(string name) {
			return Kit.Nested(typeof(GameMainMenu), name);
		}

		/// <summary>
		/// A popup's buttons after its enum; Back is "Close" and Unlock "Buy", so they differ from
		/// the buttons of the board under the popup.
		/// </summary>
		private static BroadcastCollider[] PopupButtons(Transform popup, string enumName) {
			return Kit.Buttons(popup, Array.ConvertAll(Enum.GetNames(Nested(enumName)),
				name => name == "Back" ? "Close" : name == "Unlock" ? "Buy" : name));
		}

		/// <summary>
		/// Chapter or arena buttons: the button, its cover (shown while locked) and its best score.
		/// </summary>
		private static GameMainMenu.ChapterButton[] ChapterButtons(Transform parent, string prefix, int count) {
			GameMainMenu.ChapterButton[] buttons = new GameMainMenu.ChapterButton[count];
			for (int i = 0; i < buttons.Length; i++) {
				BroadcastCollider button = Kit.Button(prefix + i, parent);
				buttons[i] = new GameMainMenu.ChapterButton { brodcastCollider = button,
					cover = Kit.Renderer(prefix + i + "Cover", button.transform).gameObject, text = Kit.Text(prefix + i + "Score", button.transform) };
			}
			return buttons;
		}

		/// <summary>
		/// A difficulty popup's buttons (ChapterDifficultyPopupButtons): each difficulty in a slot of
		/// its own (hidden while locked) with three stars and its score; then Close.
		/// </summary>
		private static GameMainMenu.ChapterPopupButton[] DifficultyButtons(Transform popup) {
			List<GameMainMenu.ChapterPopupButton> buttons = new List<GameMainMenu.ChapterPopupButton>();
			foreach (string name in Enum.GetNames(Nested("ChapterDifficultyPopupButtons"))) {
				if (name == "Back") {
					buttons.Add(new GameMainMenu.ChapterPopupButton { brodcastCollider = Kit.Button("Close", popup), stars = new GameObject[0],
						text = Kit.Text("CloseScore", popup) });
					continue;
				}
				Transform slot = Kit.Obj(name + "Slot", popup).transform;
				buttons.Add(new GameMainMenu.ChapterPopupButton { brodcastCollider = Kit.Button(name, slot),
					stars = new GameObject[] { Kit.Obj(name + "Star0", slot), Kit.Obj(name + "Star1", slot), Kit.Obj(name + "Star2", slot) },
					text = Kit.Text(name + "Score", slot) });
			}
			return buttons.ToArray();
		}

		/// <summary>
		/// A campaign level's row of the gallery: intro, finisher and outro, each with its question mark.
		/// </summary>
		private static GameMainMenu.MovieSelection MovieRow(string levelName, Transform page) {
			return new GameMainMenu.MovieSelection { levelName = levelName,
				movieButtons = Array.ConvertAll(Enum.GetNames(typeof(LevelMovie)), movie => new GameMainMenu.MovieButton {
					movieName = levelName + movie, brodcastCollider = Kit.Button(levelName + movie, page),
					questionMark = Kit.Renderer(levelName + movie + "Locked", page) }) };
		}

		/// <summary>
		/// The key-binding piano: seven keys, each with its letter, press clip and blur clips.
		/// </summary>
		private static MenuPiano Piano(Transform parent) {
			MenuPiano piano = Kit.Add<MenuPiano>("MenuPiano", parent);
			piano.keys = new MenuPiano.Key[7];
			for (int i = 0; i < piano.keys.Length; i++) {
				BroadcastCollider key = Kit.Button("Key" + i, piano.transform);
				piano.keys[i] = new MenuPiano.Key { BroadcastCollider = key, charText = Kit.Text("Key" + i + "Letter", key.transform),
					animation = Kit.Anim(key.gameObject, Kit.Clip("Press", 0.2f)),
					blurAnimation = Kit.Anim(Kit.Obj("Key" + i + "Blur", key.transform), Kit.Clip("BlurOn", 0.2f), Kit.Clip("BlurOff", 0.2f)) };
			}
			return piano;
		}
	}
}
