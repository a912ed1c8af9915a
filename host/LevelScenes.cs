using System;
using System.Collections.Generic;
using Enums;
using UnityEngine;

namespace Host {
	/// <summary>
	/// The stages' scenes as a scene file holds them: each stage's versus intro (scene 2k) and its
	/// level (scene 2k+1), the components of src/ with their serialized fields filled, blank art and
	/// sound. Tappable objects: the piano keys Key0..Key6, Pause, the pause popup's Resume,
	/// PausePlayAgain and PauseMainMenu, the win popup's Next, WinPlayAgain and WinMainMenu, the lose
	/// popup's LosePlayAgain and LoseMainMenu (one name each, as taps find the object by name), the
	/// bonus notes Bonus0..Bonus2 and the special prompt's SpecialTouch.
	/// </summary>
	public static class LevelScenes {
		/// <summary>
		/// Seconds into a note's path clip ("0".."6") of each zone event: the note reaches Perfect
		/// 1.75 s after its release, and Good runs from 1.55 s to 2.05 s (half a second). The clip
		/// ends with Drop.
		/// </summary>
		private static readonly object[] PathEvents = {
			1.55f, "EnterKey_PreGood",
			1.675f, "PreExcellent",
			1.75f, "Perfect",
			1.85f, "PostExcellent",
			1.925f, "PostGood",
			2.05f, "ExitKey",
			2.5f, "Drop"
		};
		private const float PathLength = 2.5f;

		/// <summary>
		/// A bonus note flies for BonusLength seconds and can be tapped from BonusTappable on.
		/// </summary>
		private const float BonusLength = 3.5f;
		private const float BonusTappable = 0.5f;

		/// <summary>
		/// The music runs this long past the chart's last command.
		/// </summary>
		private const float MusicTail = 2f;

		private const int NotesPerPool = 6;
		private const int BonusNotes = 3;
		private const int SingleScores = 8;
		private const int Keys = 7;

		/// <summary>
		/// Each stage's opponent. The player's figure is always a BobFigure.
		/// </summary>
		private static readonly Dictionary<Stage, Type> Opponents = new Dictionary<Stage, Type> {
			{ Stage.France, typeof(JarryFigure) },
			{ Stage.Jamaica, typeof(WitchDoctorFigure) },
			{ Stage.WildWest, typeof(MariacziFigure) },
			{ Stage.NewYork, typeof(NeNFigure) },
			{ Stage.Japan, typeof(OtakuFigure) },
			{ Stage.Moscow, typeof(VasilyFigure) },
			{ Stage.Ireland, typeof(TheGooseberriesFigure) },
			{ Stage.Warsaw, typeof(MasterMindX0Figure) },
			{ Stage.Warsaw2, typeof(MasterMindX1Figure) },
			{ Stage.JapanBonus, typeof(OtakuBonusFigure) },
			{ Stage.JapanBonusMariaczi, typeof(MariacziFigure) },
			{ Stage.JapanBonusWitchDoctor, typeof(WitchDoctorFigure) }
		};

		/// <summary>
		/// Each figure class's Animation fields ("field: clips") with the clips its code plays.
		/// </summary>
		private static readonly Dictionary<Type, string[]> FigureParts = new Dictionary<Type, string[]> {
			{ typeof(BobFigure), new[] {
				"leftArmAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh",
				"rightArmAnimation: Idle1 Idle2 Disapproval",
				"headAnimation: Idle1 Idle2 MoveLeft MoveRight Damage",
				"pianoAnimation: Idle MoveHigh MoveAverage MoveLow" } },
			{ typeof(JarryFigure), new[] {
				"leftHandAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh",
				"rightHandAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh",
				"leftPianoAnimation: Move",
				"rightPianoAnimation: Move",
				"headAnimation: Idle Approval",
				"frontAnimation: Disapproval" } },
			{ typeof(MariacziFigure), new[] {
				"legsAnimation: Idle",
				"bodyAnimation: Idle Idle2",
				"headAnimation: Idle MoveLeft MoveRight",
				"guitarAnimation: Idle MoveLow MoveMedium MoveHigh",
				"sombreroAnimation: Normal Damage Disapproval" } },
			{ typeof(MasterMindX0Figure), new[] {
				"leftArmAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh",
				"rightArmAnimation: Idle Idle2 Disapproval",
				"faceAnimation: Disapproval",
				"pianoAnimation: Idle MoveHigh MoveAverage MoveLow" } },
			{ typeof(MasterMindX1Figure), new[] {
				"leftArmAnimation: Idle Dissaproval",
				"rightArmAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh",
				"headAnimation: Idle MoveRight MoveLeft Dissaproval Damage",
				"shoeAnimation: Idle MoveHigh MoveLow",
				"ipadAnimation: Idle Damage" } },
			{ typeof(NeNFigure), new[] {
				"leftArmAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh Dissaproval",
				"headAnimation: Idle MoveRight MoveLeft Dissaproval Damage",
				"speakerAnimation: Idle MoveHigh MoveAverage MoveLow" } },
			{ typeof(OtakuBonusFigure), new[] {
				"otakuBonusFigureAnimation: Rise0 Rise1 Rise2",
				"bodyAnimation: Special",
				"headAnimation: Idle Disapproval0 Disapproval1 Disapproval2",
				"leftArmAnimation: Idle Move0 Move1 Move2",
				"rightArmAnimation: Idle Move0 Move1 Move2" } },
			{ typeof(OtakuFigure), new[] {
				"rightArmAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh",
				"headAnimation: Idle MoveRight MoveLeft Disapproval Damage",
				"shoeAnimation: Idle MoveHigh MoveLow",
				"consoleAnimation: Damage Disapproval" } },
			{ typeof(TheGooseberriesFigure), new[] {
				"rightArmAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh Damage",
				"headAnimation: Idle MoveRight MoveLeft Disapproval Damage",
				"legAnimation: Idle Damage" } },
			{ typeof(VasilyFigure), new[] {
				"rightArmAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh Disapproval",
				"leftArmAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh MoveSlideLow MoveSlideMedium MoveSlideHigh",
				"headAnimation: Idle MoveRight MoveLeft Damage",
				"shoeAnimation: Idle MoveHigh MoveLow",
				"frontAnimation: Idle Disapproval" } },
			{ typeof(WitchDoctorFigure), new[] {
				"bodyAnimation: Idle Idle2 Disapproval",
				"headAnimation: Idle MoveLeft MoveRight",
				"faceAnimation: Normal Damage Disapproval",
				"armAnimation: Idle MoveNormalLow MoveNormalMedium MoveNormalHigh" } }
		};

		#region Versus intro

		/// <summary>
		/// Scene 2k: VersusAnimation with both figures, "VS", the song title, the announcement and the
		/// fade plane as its children. Takes the versus stage or its level.
		/// </summary>
		public static void Versus(Stage stage) {
			Stage level = LevelOf(stage);
			Kit.BeginScene();
			Kit.Camera("Main Camera", true, 5f);

			GameObject root = Kit.Obj("Versus");
			VersusAnimation versus = root.AddComponent<VersusAnimation>();
			SpriteAsset figures = Kit.Atlas("VersusFigures", 2, 6f, 9f);
			versus.stageToLoadName = level.ToString();
			versus.stageIntroName = level + "Intro";
			versus.frederic = Kit.Sprite(Kit.Obj("Frederic", root.transform, new Vector3(-5f, 0f, 0f)), figures, 0).transform;
			versus.opponent = Kit.Sprite(Kit.Obj("Opponent", root.transform, new Vector3(5f, 0f, 0f)), figures, 1).transform;
			versus.vs = Kit.Renderer("VS", root.transform).transform;
			versus.songTitle = Kit.Text("SongTitle", root.transform, level.ToString()).transform;
			versus.audioSource = Kit.Source(Kit.Obj("Audio", root.transform));
			versus.announcement = Kit.Sound("Announcement", 2f);
			versus.sfx = Kit.Sound("Whoosh", 0.5f);
			versus.fadePlaneMaterial = Kit.Material();
			Kit.Renderer("FadePlane", root.transform).material = versus.fadePlaneMaterial;
		}

		#endregion

		#region Level

		/// <summary>
		/// Scene 2k+1, created in Start order: cameras, scenery, SoundEffects, Piano, note paths,
		/// ScoreEmitter, GameGUI, figures, note pools, and NoteEmitter last (its Start may read a
		/// mid-level save through all the others). Takes the level or its versus stage.
		/// </summary>
		public static void Level(Stage stage) {
			Stage level = LevelOf(stage);
			CommandDataContainer normalChart = Resources.Load("Charts/normal", typeof(CommandDataContainer)) as CommandDataContainer;
			CommandDataContainer hardChart = Resources.Load("Charts/hard", typeof(CommandDataContainer)) as CommandDataContainer;
			CommandDataContainer chart = Saver.Instance.difficulty >= Difficulty.Hard ? hardChart : normalChart;
			float musicLength = chart.data[chart.data.Length - 1].time + MusicTail;
			Kit.BeginScene();

			// Cameras: the main one raycasts the taps and carries the music and the key sounds.
			Camera main = Kit.Camera("Main Camera", true, 10f);
			AudioSource music = main.GetComponent<AudioSource>();
			music.clip = Kit.Sound(level + "Music", musicLength);
			music.playOnAwake = false;
			Animation fakeSounds = Anim(main.gameObject, Clips(0.3f, "FakeSound0", "FakeSound1", "FakeSound2", "FakeSound3", "FakeSound4", "FakeSound5", "FakeSound6"));
			Camera uiCamera = Kit.Camera("UICamera", false, 10f);
			Kit.Camera("SpecialCamera", false, 5f).tag = "SpecialCamera";

			Animation sceneAnimation = Scenery(level, musicLength);
			Kit.Add<SoundEffects>("SoundEffects").mainCameraAnimation = fakeSounds;
			BuildPiano();
			NotePath[] paths = NotePaths();
			BuildScoreEmitter();
			GameGUI gui = Gui(uiCamera);

			GameObject figures = Kit.Obj("Figures");
			GameObject frederic = Figure("Frederic", typeof(BobFigure), figures.transform);
			GameObject opponent = Figure(Opponents[level].Name.Replace("Figure", ""), Opponents[level], figures.transform);
			LookAtCamera look = figures.AddComponent<LookAtCamera>();
			look.objectArray = new[] { frederic.transform, opponent.transform };
			look.cam = main.transform;
			Special[] specialBackgrounds = SpecialBackgrounds();

			Transform notes = Kit.Obj("Notes").transform;
			AnimationClip[] moves = PathClips();

			NoteEmitter emitter = Kit.Add<NoteEmitter>("NoteEmitter");
			emitter.gameGUI = gui;
			emitter.figure1 = frederic;
			emitter.figure2 = opponent;
			emitter.specialBackgroungs = specialBackgrounds;
			emitter.musicAudioSource = music;
			emitter.notePaths = paths;
			emitter.normalWhiteNotes = Pool<NormalNote>("NormalWhite", NotesPerPool, notes, moves);
			emitter.normalBlackNotes = Pool<NormalNote>("NormalBlack", NotesPerPool, notes, moves);
			emitter.longWhiteNotes = Pool<LongNote>("LongWhite", NotesPerPool, notes, moves);
			emitter.longBlackNotes = Pool<LongNote>("LongBlack", NotesPerPool, notes, moves);
			emitter.slideWhiteNote = Pool<SlideNote>("SlideWhite", NotesPerPool, notes, moves);
			emitter.slideBlackNote = Pool<SlideNote>("SlideBlack", NotesPerPool, notes, moves);
			emitter.bonusNotes = Pool<BonusNote>("Bonus", BonusNotes, notes, moves);
			emitter.enableBot = Scenes.Bot;
			emitter.sceneAnimation = sceneAnimation;
			emitter.normalContainer = normalChart;
			emitter.hardContainer = hardChart;
		}

		/// <summary>
		/// The Scene scenery: its 2DCamera, three parallax plans and two background characters that
		/// the scene animation (as long as the music) starts through PlayNPCClip.
		/// </summary>
		private static Animation Scenery(Stage level, float length) {
			GameObject root = Kit.Obj("Scenery");
			Scene scene = root.AddComponent<Scene>();
			root.AddComponent<AnimationSFXPlayer>();
			Camera camera2D = Kit.Camera("2DCamera", false, 5f);
			camera2D.transform.SetParent(root.transform, false);
			Transform content = Kit.Obj("Scene", root.transform).transform;
			Transform back = Kit.Obj("Background", content).transform;
			Transform middle = Kit.Obj("Middle", content).transform;
			Transform front = Kit.Obj("Foreground", content).transform;
			Animation npc0 = Anim(Kit.Obj("Npc0", middle, new Vector3(-4f, -1f, 0f)), Clips(2f, "Dance", "Move"));
			Animation npc1 = Anim(Kit.Obj("Npc1", middle, new Vector3(4f, -1f, 0f)), Clips(2f, "Wave", "Move"));

			scene.planList = new List<Scene.Plan> {
				new Scene.Plan { transfigure = back, minPosition = new Vector2(-1f, 0f), maxPosition = new Vector2(1f, 0f) },
				new Scene.Plan { transfigure = middle, minPosition = new Vector2(-3f, -0.5f), maxPosition = new Vector2(3f, 0.5f) },
				new Scene.Plan { transfigure = front, minPosition = new Vector2(-6f, -1f), maxPosition = new Vector2(6f, 1f) }
			};
			scene.pointList = new List<Scene.Point> { new Scene.Point(Vector2.zero, 5f) };
			scene.NPCAnimationArray = new[] { npc0, npc1 };
			scene.NPCList = new List<Scene.NPC> { new Scene.NPC(npc0), new Scene.NPC(npc1) };
			scene.sceneCamera = camera2D;
			scene.sceneCameraTransfigure = camera2D.transform;
			scene.sceneTransfigure = content;
			scene.sceneCameraSize = new Scene.FloatMinMax { minValue = 4f, maxValue = 6f };
			scene.sceneCameraPositionMinSize = new Scene.Vector2MinMax { minValue = new Vector2(-10f, -3f), maxValue = new Vector2(10f, 3f) };
			scene.sceneCameraPositionMaxSize = new Scene.Vector2MinMax { minValue = new Vector2(-8f, -1f), maxValue = new Vector2(8f, 1f) };
			scene.clampSceneCamera = true;
			scene.clampScenePlans = true;
			scene.MaxAspectPosition = 0f;

			AnimationClip clip = Kit.Clip(level + "Scene", length, 4f, "playSound:0");
			NpcEvent(clip, 2f, "Npc0");
			NpcEvent(clip, 6f, "Npc1");
			NpcEvent(clip, 12f, "Npc0");
			NpcEvent(clip, 20f, "Npc1");
			return Anim(root, clip);
		}

		/// <summary>
		/// Piano with keys Key0..Key6 (tappable, each with its "Press" clip and its letter), bound to
		/// a w s e d r f until Piano.Start reads "PianoInput".
		/// </summary>
		private static Piano BuildPiano() {
			KeyCode[] codes = { KeyCode.A, KeyCode.W, KeyCode.S, KeyCode.E, KeyCode.D, KeyCode.R, KeyCode.F };
			Piano piano = Kit.Add<Piano>("Piano");
			AnimationClip press = Kit.Clip("Press", 0.2f);
			piano.keys = new Piano.Key[Keys];
			piano.Letters = new SpriteText[Keys];
			for (int i = 0; i < Keys; i++) {
				BroadcastCollider key = Kit.Button("Key" + i, piano.transform);
				piano.keys[i] = new Piano.Key { id = i, keyNr = i, keyCode = codes[i], brodcastCollider = key, animation = Anim(key.gameObject, press), mesh = key.GetComponent<MeshRenderer>() };
				piano.Letters[i] = Kit.Text("Letter", key.transform, codes[i].ToString());
			}
			return piano;
		}

		/// <summary>
		/// The seven lanes Path0..Path6: line, bezier points, zone markers and the "Shake" clip.
		/// </summary>
		private static NotePath[] NotePaths() {
			Transform root = Kit.Obj("NotePaths").transform;
			AnimationClip shake = Kit.Clip("Shake", 0.3f);
			NotePath[] paths = new NotePath[Keys];
			for (int i = 0; i < Keys; i++) {
				NotePath path = Kit.Add<NotePath>("Path" + i, root);
				Transform t = path.transform;
				path.lineRenderer = path.GetComponent<LineRenderer>();
				path.bezierPathPoints = new[] { Kit.Obj("Start", t).transform, Kit.Obj("Control0", t).transform, Kit.Obj("Control1", t).transform, Kit.Obj("End", t).transform };
				path.enterKey_PreGood = Kit.Obj("EnterKey_PreGood", t).transform;
				path.preExcellent = Kit.Obj("PreExcellent", t).transform;
				path.perfect = Kit.Obj("Perfect", t).transform;
				path.postExcellent = Kit.Obj("PostExcellent", t).transform;
				path.postGood = Kit.Obj("PostGood", t).transform;
				path.exitKey = Kit.Obj("ExitKey", t).transform;
				path.endPath = Kit.Obj("EndPath", t).transform;
				path.animationComponent = Anim(path.gameObject, shake);
				paths[i] = path;
			}
			return paths;
		}

		/// <summary>
		/// ScoreEmitter with its floating scores Score0..Score7: "ScaleUp", then "ScaleDown" ending
		/// in OnScaleDownFinished, which adds the score to the total.
		/// </summary>
		private static ScoreEmitter BuildScoreEmitter() {
			ScoreEmitter emitter = Kit.Add<ScoreEmitter>("ScoreEmitter");
			AnimationClip scaleUp = Kit.Clip("ScaleUp", 0.5f);
			AnimationClip scaleDown = Kit.Clip("ScaleDown", 0.5f, 0.5f, "OnScaleDownFinished");
			emitter.singleScores = new SingleScore[SingleScores];
			for (int i = 0; i < SingleScores; i++) {
				SingleScore score = Kit.Add<SingleScore>("Score" + i, emitter.transform);
				score.animationComponent = Anim(score.gameObject, scaleUp, scaleDown);
				score.transfigure = score.transform;
				score.spriteText = score.gameObject.AddComponent<SpriteText>();
				emitter.singleScores[i] = score;
			}
			return emitter;
		}

		/// <summary>
		/// GameGUI: score board, bars, the Pause button, the pause, win and lose popups (hidden at
		/// zero scale, their buttons in the middle of them), the special prompt with SpecialTouch and
		/// the fade plane.
		/// </summary>
		private static GameGUI Gui(Camera uiCamera) {
			GameGUI gui = Kit.Add<GameGUI>("GUI");
			Transform root = gui.transform;
			SpriteAsset atlas = Kit.Atlas("GUI", 20, 1f, 1f);
			SpriteAsset bars = Kit.Atlas("Bars", 1, 10f, 1f);

			gui.totalScoreSpriteText = Kit.Text("TotalScore", root, "0");
			gui.totalScoreAnimationComponent = Anim(gui.totalScoreSpriteText.gameObject, Kit.Clip("ScoreBump", 0.3f));
			gui.bonusScoreSpriteText = Kit.Text("BonusScore", root);
			gui.bonusScoreAnimationComponent = Anim(gui.bonusScoreSpriteText.gameObject, Kit.Clip("BonusScore", 1.5f));
			gui.perfectBounsAnimationComponent = Anim(Kit.Renderer("PerfectBonus", root).gameObject, Kit.Clip("PerfectBonus", 1.5f));
			gui.excellentBonusAnimationComponent = Anim(Kit.Renderer("ExcellentBonus", root).gameObject, Kit.Clip("ExcellentBonus", 1.5f));

			gui.advantageGreenBar = Kit.Sprite(Kit.Renderer("AdvantageBar", root).gameObject, bars);
			gui.advantagePointer = Kit.Renderer("AdvantagePointer", root).transform;
			gui.multiplierOrangeBar = Kit.Sprite(Kit.Renderer("MultiplierBar", root).gameObject, bars);
			gui.multiplierXOnArray = new[] { Hidden("X2", root), Hidden("X3", root), Hidden("X4", root), Hidden("X5", root) };

			Transform pauseHolder = Kit.Obj("PauseButton", root).transform;
			gui.playPauseButton = Kit.Button("Pause", pauseHolder);
			Kit.Sprite(gui.playPauseButton.gameObject, atlas, 19);
			Centre(pauseHolder, 0f);

			Transform pause = Kit.Obj("PausePopup", root).transform;
			BroadcastCollider[] pauseButtons = Kit.Buttons(pause, "Resume", "PausePlayAgain", "PauseMainMenu");
			Centre(pause, -3f);
			gui.pausePopup = pause;
			ProgressIndicator progress = Kit.Add<ProgressIndicator>("Progress", pause);
			progress.levels = Objects(progress.transform, LevelNames());
			progress.difficulty = Objects(progress.transform, Enum.GetNames(typeof(Difficulty)));

			Transform win = Kit.Obj("WinPopup", root).transform;
			BroadcastCollider[] winButtons = Kit.Buttons(win, "Next", "WinPlayAgain", "WinMainMenu");
			Centre(win, -3f);
			gui.winPopup = win;
			gui.winChopin = Kit.Renderer("WinChopin", win);
			gui.winNotification = Kit.Renderer("WinNotification", win);
			gui.winPopupStars = new[] { Kit.Renderer("Star0", win), Kit.Renderer("Star1", win), Kit.Renderer("Star2", win) };
			gui.winTotalScoreSprite = Kit.Text("WinTotalScore", win);
			gui.winAccuracy = Kit.Text("WinAccuracy", win);
			gui.winComboAmount = Kit.Text("WinComboAmount", win);
			gui.achievementsIcon = Array.ConvertAll(Enum.GetNames(typeof(AchievementType)), name => Kit.Renderer(name, win).gameObject);

			Transform lose = Kit.Obj("LosePopup", root).transform;
			BroadcastCollider[] loseButtons = Kit.Buttons(lose, "LosePlayAgain", "LoseMainMenu");
			Centre(lose, -3f);
			gui.losePopup = lose;
			gui.loseChopin = Kit.Renderer("LoseChopin", lose);
			gui.loseNotification = Kit.Renderer("LoseNotification", lose);
			gui.losePopupStars = new[] { Kit.Renderer("Star0", lose), Kit.Renderer("Star1", lose), Kit.Renderer("Star2", lose) };
			gui.loseTotalScoreSprite = Kit.Text("LoseTotalScore", lose);
			gui.loseAccuracy = Kit.Text("LoseAccuracy", lose);
			gui.loseComboAmount = Kit.Text("LoseComboAmount", lose);

			pause.localScale = win.localScale = lose.localScale = new Vector3(0f, 0f, 1f);
			gui.resumeBCs = new[] { pauseButtons[0] };
			gui.nextBCs = new[] { winButtons[0] };
			gui.playAgainBCs = new[] { pauseButtons[1], winButtons[1], loseButtons[0] };
			gui.mainMenuBCs = new[] { pauseButtons[2], winButtons[2], loseButtons[1] };

			Transform special = Kit.Obj("SpecialPopup", root).transform;
			gui.specialPCTouch = Kit.Button("SpecialTouch", special);
			Centre(special, -3f);
			Kit.Text("Prompt", special, "Special attack!");
			special.localScale = new Vector3(0f, 0f, 1f);
			gui.specialsEvents = new[] { special };

			gui.fadePlaneMaterial = Kit.Material();
			MeshRenderer fade = Kit.Renderer("FadePlane", root);
			fade.material = gui.fadePlaneMaterial;
			gui.fadePlaneObject = Kit.Hidden(fade.gameObject);
			gui.uiCamera = uiCamera;
			gui.shakes = new Renderer[] { Kit.Renderer("Shake0", root), Kit.Renderer("Shake1", root), Kit.Renderer("Shake2", root) };
			return gui;
		}

		/// <summary>
		/// A figure: its class, one child with an Animation per Animation field (FigureParts), and two
		/// attacks and two hits.
		/// </summary>
		private static GameObject Figure(string name, Type type, Transform parent) {
			GameObject go = Kit.Obj(name, parent);
			Component figure = go.AddComponent(type);
			foreach (string part in FigureParts[type]) {
				string[] fieldAndClips = part.Split(':');
				string field = fieldAndClips[0];
				GameObject child = Kit.Obj(char.ToUpper(field[0]) + field.Substring(1).Replace("Animation", ""), go.transform);
				Kit.Set(figure, field, Anim(child, Clips(1f, fieldAndClips[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))));
			}
			Kit.Set(figure, "Attacks", Specials(go.transform, "Attack", 1.5f));
			Kit.Set(figure, "Hits", Specials(go.transform, "Hit", 1.5f));
			return go;
		}

		/// <summary>
		/// The backgrounds shown behind a special attack, fitted to the screen by AspectAlign.
		/// </summary>
		private static Special[] SpecialBackgrounds() {
			Special[] backgrounds = Specials(Kit.Obj("SpecialBackgrounds").transform, "SpecialBackground", 3f);
			foreach (Special background in backgrounds) {
				AspectAlign align = background.gameObject.AddComponent<AspectAlign>();
				align.scaled = true;
				align.maxScale = new Vector3(1.3333334f, 1f, 1f);
			}
			return backgrounds;
		}

		/// <summary>
		/// Two effects (name0, name1), each an object with a renderer and one clip of the length.
		/// </summary>
		private static Special[] Specials(Transform parent, string name, float length) {
			Special[] specials = new Special[2];
			for (int i = 0; i < specials.Length; i++) {
				GameObject go = Kit.Renderer(name + i, parent).gameObject;
				specials[i] = new Special { gameObject = go, animation = Anim(go, Kit.Clip(name, length)) };
			}
			return specials;
		}

		/// <summary>
		/// The path clips "0".."6", each with the zone events of PathEvents.
		/// </summary>
		private static AnimationClip[] PathClips() {
			AnimationClip[] clips = new AnimationClip[Keys];
			for (int i = 0; i < Keys; i++)
				clips[i] = Kit.Clip(i.ToString(), PathLength, PathEvents);
			return clips;
		}

		/// <summary>
		/// A pool of notes name0..: each note object carries the Note and the path clips (so the zone
		/// events reach it), and a Body child rotating ("SlowRotation", "FastRotation") and shrinking
		/// ("ScaleDown") with its flare. Long notes add a Trail, slide notes an Arrow, bonus notes
		/// "BonusMove" (ConnectDelegate, then Drop) before the path clips (Note.Write reads the clip of
		/// a note's path when saving), a tappable button Bonus0.. and a text.
		/// </summary>
		private static T[] Pool<T>(string name, int count, Transform parent, AnimationClip[] moves) where T : Note {
			AnimationClip slow = Kit.Clip("SlowRotation", 2f);
			slow.wrapMode = WrapMode.Loop;
			AnimationClip fast = Kit.Clip("FastRotation", 0.5f);
			fast.wrapMode = WrapMode.Loop;
			AnimationClip scaleDown = Kit.Clip("ScaleDown", 0.5f);
			AnimationClip bonusMove = Kit.Clip("BonusMove", BonusLength, BonusTappable, "ConnectDelegate", BonusLength, "Drop");
			AnimationClip arrowLeft = Kit.Clip("ArrowLeft", 1f);
			arrowLeft.wrapMode = WrapMode.Loop;
			AnimationClip arrowRight = Kit.Clip("ArrowRight", 1f);
			arrowRight.wrapMode = WrapMode.Loop;

			T[] notes = new T[count];
			for (int i = 0; i < count; i++) {
				GameObject go = Kit.Obj(name + "Note" + i, parent);
				T note = go.AddComponent<T>();
				GameObject body = Kit.Renderer("Body", go.transform).gameObject;
				note.parentTransform = go.transform;
				note.noteTransform = body.transform;
				note.noteAnimation = Anim(body, slow, fast, scaleDown);
				note.lanceFlareComponent = body.AddComponent<LensFlare>();
				note.lanceFlareComponent.brightness = 0f;
				if (note is BonusNote bonus) {
					note.parentAnimation = Anim(go, bonusMove);
					Anim(go, moves);
					bonus.noteBrodcastCollider = Kit.Button(name + i, go.transform);
					bonus.boxCollider = bonus.noteBrodcastCollider.GetComponent<BoxCollider>();
					bonus.boxCollider.enabled = false;
					bonus.emitter = body.AddComponent<ParticleEmitter>();
					bonus.emitter.emit = false;
					bonus.text = new[] { Kit.Text("Text", go.transform) };
				} else {
					note.parentAnimation = Anim(go, moves);
				}
				if (note is LongNote longNote) {
					longNote.trail = Kit.Add<TrailRenderer>("Trail", go.transform);
					longNote.trail.enabled = false;
					longNote.trail.time = 0f;
				}
				if (note is SlideNote slide) {
					GameObject arrow = Kit.Renderer("Arrow", go.transform).gameObject;
					slide.arrowAnimation = Anim(arrow, arrowLeft, arrowRight);
					slide.arrowTransform = arrow.transform;
				}
				notes[i] = note;
			}
			return notes;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The level of a stage: France for FranceVersus and for France.
		/// </summary>
		private static Stage LevelOf(Stage stage) {
			return (Stage)((int)stage | 1);
		}

		/// <summary>
		/// The level names (odd stages) in level-number order, as ProgressIndicator indexes them.
		/// </summary>
		private static string[] LevelNames() {
			List<string> names = new List<string>();
			foreach (Stage stage in Enum.GetValues(typeof(Stage))) {
				if ((int)stage % 2 == 1)
					names.Add(stage.ToString());
			}
			return names.ToArray();
		}

		/// <summary>
		/// An Animation holding the clips (the first as its clip) that plays only when a script plays it.
		/// </summary>
		private static Animation Anim(GameObject go, params AnimationClip[] clips) {
			Animation animation = Kit.Anim(go, clips);
			animation.playAutomatically = false;
			return animation;
		}

		private static AnimationClip[] Clips(float length, params string[] names) {
			return Array.ConvertAll(names, name => Kit.Clip(name, length));
		}

		/// <summary>
		/// A PlayNPCClip event that starts the background character named npc.
		/// </summary>
		private static void NpcEvent(AnimationClip clip, float time, string npc) {
			AnimationEvent evt = new AnimationEvent();
			evt.time = time;
			evt.functionName = "PlayNPCClip";
			evt.stringParameter = npc;
			clip.AddEvent(evt);
		}

		private static MeshRenderer Hidden(string name, Transform parent) {
			MeshRenderer renderer = Kit.Renderer(name, parent);
			renderer.enabled = false;
			return renderer;
		}

		private static GameObject[] Objects(Transform parent, string[] names) {
			return Array.ConvertAll(names, name => Kit.Obj(name, parent));
		}

		/// <summary>
		/// Moves a holder to the middle of its buttons, at height y, leaving its children where they
		/// are: when a script scales the holder (a popup from 0 to 0.8 or 1), each button stays in its
		/// own column, and at zero scale they all shrink to a point below the columns.
		/// </summary>
		private static void Centre(Transform holder, float y) {
			BroadcastCollider[] buttons = holder.GetComponentsInChildren<BroadcastCollider>();
			float x = 0f;
			foreach (BroadcastCollider button in buttons)
				x += button.transform.position.x;
			List<Transform> children = new List<Transform>();
			List<Vector3> positions = new List<Vector3>();
			foreach (Transform child in holder) {
				children.Add(child);
				positions.Add(child.position);
			}
			holder.position = new Vector3(x / buttons.Length, y, 0f);
			for (int i = 0; i < children.Count; i++)
				children[i].position = positions[i];
		}

		#endregion
	}
}
