using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Enums;
using Soomla.Store;
using Soomla.Store.Example;

/// <summary>
/// The game's state across scenes: the run's choices, the progress kept in the platform's prefs
/// file (results, unlocked movies, campaign position, purchases), the level data, and the objects
/// kept across scenes for movie playback, the store and advertisements.
/// </summary>
public class Saver {
	public const int GAMEMODE_CAMPAIGN = 0;
	public const int GAMEMODE_CHAPTERSELECT = 1;

	/// <summary>
	/// The raw score of a run that catches every note of the chart at Perfect and answers the
	/// special (the bot's run), which counts as 100 percent for the stars.
	/// </summary>
	private const int NormalChartMaxScore = 5458;
	private const int HardChartMaxScore = 10140;

	public static bool cheats;
	/// <summary>
	/// Set when a scene hands over to the loader; the loader shows an advertisement first.
	/// </summary>
	public static bool advertisementRequest;

	private static Saver instance;

	/// <summary>
	/// Level names in level-number order: the names of the odd Enums.Stage values.
	/// </summary>
	private static readonly string[] levelNames = LevelNamesOfStages();
	private static readonly int difficultyCount = Enum.GetValues(typeof(Difficulty)).Length;
	private static readonly int movieCount = Enum.GetValues(typeof(LevelMovie)).Length;
	/// <summary>
	/// The campaign runs France to Warsaw2; the bonus levels follow it.
	/// </summary>
	private static readonly int campaignLevelCount = LevelNumber((int)Stage.Warsaw2) + 1;
	private static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { IncludeFields = true };

	public float AutoHideInterval = -1f;
	/// <summary>
	/// The scene the loader (scene 0) opens next; the menu at first.
	/// </summary>
	public int sceneToLoad = 1;
	/// <summary>
	/// The campaign's next level number, -1 before a campaign is started; stored when set.
	/// </summary>
	public int SaveGameLevel {
		get { return saveGameLevel; }
		set { saveGameLevel = value; CloudSave(false); }
	}
	public Difficulty SaveDifficulty {
		get { return saveDifficulty; }
		set { saveDifficulty = value; CloudSave(false); }
	}
	public int serverFinishedLevel;
	public int gameMode = GAMEMODE_CAMPAIGN;
	public Difficulty difficulty;
	public Peer peer = Peer.None;
	public bool OpponentWonSpecial;
	public bool dontPlayIntro;
	public bool showDebugUI;
	public AudioClip[] animSfx;

	public Dictionary<string, Dictionary<Difficulty, Level.LevelContent>> levelContents = BuildLevelContents();
	public Dictionary<Difficulty, float> difficultyMultiplier = new Dictionary<Difficulty, float> {
		{ Difficulty.Easy, 1f },
		{ Difficulty.Normal, 1.5f },
		{ Difficulty.Hard, 2f },
		{ Difficulty.Chopin, 3f }
	};
	/// <summary>
	/// Percent of the level's maxScoreValue needed for each star.
	/// </summary>
	public List<float> rankPercent = new List<float> { 30f, 60f, 90f };
	/// <summary>
	/// Scene index to level number: the versus scene 2k and the level scene 2k+1 are level k-1.
	/// </summary>
	public Dictionary<int, int> stageToLevelNumberDict = BuildStageToLevelNumber();

	/// <summary>
	/// Best results, indexed [level number][difficulty].
	/// </summary>
	private Level.LevelResults[][] results = NewResults();
	/// <summary>
	/// Unlocked movies, indexed [level number][Enums.LevelMovie].
	/// </summary>
	private bool[][] movies = NewMovies();
	private int saveGameLevel = -1;
	private Difficulty saveDifficulty;
	private bool adsRemoved;
	private bool bonusLevelBought;
	private bool loaded;

	private GameObject keeper;
	private AVProMoviePlayback moviePlayback;
	private AdvertisementManager advertisementManager;

	/// <summary>
	/// The progress file's content, written as JSON.
	/// </summary>
	private class ProgressFile {
		public Level.LevelResults[][] results;
		public bool[][] movies;
		public int saveGameLevel;
		public Difficulty saveDifficulty;
		public Difficulty difficulty;
		public int gameMode;
		public bool adsRemoved;
		public bool bonusLevelBought;
	}

	public static Saver Instance {
		get {
			if (instance == null)
				instance = new Saver();
			return instance;
		}
	}

	/// <summary>
	/// Forgets the instance and its kept objects, so the next Instance starts as after a restart and
	/// reads the progress file again (for tests).
	/// </summary>
	public static void Reset() {
		if (instance != null && instance.keeper != null)
			UnityEngine.Object.Destroy(instance.keeper);
		instance = null;
		cheats = false;
		advertisementRequest = false;
	}

	/// <summary>
	/// The note delay of a level; no level sets its own, so every level plays with defaultValue.
	/// </summary>
	public static float GetDelay(string levelName, float defaultValue) {
		return defaultValue;
	}

	/// <summary>
	/// Called by every scene: reads the progress file once, and creates the objects kept across
	/// scenes when they are missing.
	/// </summary>
	public void Init() {
		Platform.Initialize();
		if (!loaded) {
			loaded = true;
			Load();
		}
		if (keeper == null) {
			keeper = new GameObject("Saver");
			UnityEngine.Object.DontDestroyOnLoad(keeper);
			moviePlayback = keeper.AddComponent<AVProMoviePlayback>();
			moviePlayback.movie = keeper.AddComponent<AVProWindowsMediaMovie>();
			keeper.AddComponent<SoomlaStoreManager>();
			advertisementManager = keeper.AddComponent<AdvertisementManager>();
		}
	}

	public IMoviePlayback MoviePlayback {
		get {
			Init();
			return moviePlayback;
		}
	}

	/// <summary>
	/// True until the store reports the ads removed.
	/// </summary>
	public bool ShowAdvertisement {
		get { return !adsRemoved; }
	}

	public bool isBuyBonusLevel() {
		return bonusLevelBought;
	}

	#region Results

	/// <summary>
	/// Keeps the better of the stored and the given result, field by field; save writes the
	/// progress file.
	/// </summary>
	public void SetLevelResults(Difficulty difficulty, int level, bool won, int score, int stars, bool save) {
		Level.LevelResults best = results[level][(int)difficulty];
		best.won = best.won || won;
		best.score = Math.Max(best.score, score);
		best.starCount = Math.Max(best.starCount, stars);
		if (save)
			CloudSave(false);
	}

	public void SetLevelResults(Difficulty difficulty, string levelName, bool won, int score, int stars, bool save) {
		SetLevelResults(difficulty, LevelNumber(levelName), won, score, stars, save);
	}

	public Level.LevelResults GetLevelResults(Difficulty difficulty, int level) {
		return results[level][(int)difficulty];
	}

	/// <summary>
	/// Whether the level is won on any difficulty.
	/// </summary>
	public bool IsLevelFinished(int level) {
		foreach (Level.LevelResults result in results[level]) {
			if (result.won)
				return true;
		}
		return false;
	}

	public bool IsLevelFinished(int level, Difficulty difficulty) {
		return results[level][(int)difficulty].won;
	}

	/// <summary>
	/// How many levels are won in a row from the first, on any difficulty: the number of the first
	/// level not won yet.
	/// </summary>
	public int GetFinishedLevel() {
		int level = 0;
		while (level < levelNames.Length && IsLevelFinished(level))
			level++;
		return level;
	}

	/// <summary>
	/// How many levels are won in a row from the first on the difficulty.
	/// </summary>
	public int GetFinishedLevel(Difficulty difficulty) {
		int level = 0;
		while (level < levelNames.Length && IsLevelFinished(level, difficulty))
			level++;
		return level;
	}

	/// <summary>
	/// The best score on the level over all difficulties.
	/// </summary>
	public int GetLevelBestResult(int level) {
		int best = 0;
		foreach (Level.LevelResults result in results[level])
			best = Math.Max(best, result.score);
		return best;
	}

	/// <summary>
	/// Whether every campaign level is won on the difficulty.
	/// </summary>
	public bool IsFinished(Difficulty difficulty) {
		return GetFinishedLevel(difficulty) >= campaignLevelCount;
	}

	public void ClearLevelsResults(bool save) {
		results = NewResults();
		if (save)
			CloudSave(false);
	}

	#endregion

	#region Movies

	public void SetMovieAvailability(string levelName, LevelMovie movie, bool available) {
		movies[LevelNumber(levelName)][(int)movie] = available;
	}

	/// <summary>
	/// row is the level number: the gallery lists the levels in campaign order.
	/// </summary>
	public bool GetMovieAvailability(int row, LevelMovie movie) {
		return movies[row][(int)movie];
	}

	#endregion

	#region Progress file

	/// <summary>
	/// Writes the progress to the platform's prefs file. cloud asks for a copy in cloud storage as
	/// well, which no platform here offers, so the file is written the same either way.
	/// </summary>
	public void CloudSave(bool cloud) {
		ProgressFile file = new ProgressFile {
			results = results,
			movies = movies,
			saveGameLevel = SaveGameLevel,
			saveDifficulty = SaveDifficulty,
			difficulty = difficulty,
			gameMode = gameMode,
			adsRemoved = adsRemoved,
			bonusLevelBought = bonusLevelBought
		};
		byte[] data = JsonSerializer.SerializeToUtf8Bytes(file, fileOptions);
		Platform.WriteFile(Platform.Current.GetPrefsPath(), Platform.Current.GetPrefsPath(true), data);
	}

	private void Load() {
		byte[] data;
		if (!Platform.Current.ReadFile(Platform.Current.GetPrefsPath(), out data))
			return;
		try {
			ProgressFile file = JsonSerializer.Deserialize<ProgressFile>(data, fileOptions);
			results = file.results;
			movies = file.movies;
			saveGameLevel = file.saveGameLevel;
			saveDifficulty = file.saveDifficulty;
			difficulty = file.difficulty;
			gameMode = file.gameMode;
			adsRemoved = file.adsRemoved;
			bonusLevelBought = file.bonusLevelBought;
		} catch (JsonException e) {
			Debug.LogException(e);
		}
	}

	#endregion

	#region Store and advertisements

	public void buyRemoveAds() {
		StoreInventory.BuyItem(FredericROMAssets.NO_ADS_LIFETIME_PRODUCT_ID);
	}

	public void buyBonusLevel() {
		StoreInventory.BuyItem(FredericROMAssets.BONUS_LEVELS_PRODUCT_ID);
	}

	public void restoreTransactions() {
		SoomlaStore.RestoreTransactions();
	}

	/// <summary>
	/// The store's answer about the remove-ads purchase.
	/// </summary>
	public void OnAdsRemoved(bool state) {
		adsRemoved = state;
		CloudSave(false);
	}

	/// <summary>
	/// The store's answer about the bonus-level purchase.
	/// </summary>
	public void OnBonusLevelBought(bool state) {
		bonusLevelBought = state;
		CloudSave(false);
	}

	/// <summary>
	/// A store transaction has ended: the main menu, when it is open, closes its waiting popup.
	/// </summary>
	public void OnTransactionFinished() {
		GameMainMenu menu = UnityEngine.Object.FindObjectOfType<GameMainMenu>();
		if (menu != null)
			menu.OnTransactionFinished();
	}

	/// <summary>
	/// Asks for an interstitial while ads are shown; callback is told when it is over, or at once
	/// (false) with the ads removed.
	/// </summary>
	public void DisplayAdvertisement(Action<bool> callback) {
		if (ShowAdvertisement) {
			Init();
			advertisementManager.RequestInterstitial(callback);
		} else if (callback != null) {
			callback(false);
		}
	}

	#endregion

	#region Level data

	private static string[] LevelNamesOfStages() {
		List<string> names = new List<string>();
		foreach (Stage stage in Enum.GetValues(typeof(Stage))) {
			if ((int)stage % 2 == 1)
				names.Add(stage.ToString());
		}
		return names.ToArray();
	}

	private static int LevelNumber(int sceneIndex) {
		return sceneIndex / 2 - 1;
	}

	private static int LevelNumber(string levelName) {
		return LevelNumber((int)Enum.Parse<Stage>(levelName));
	}

	private static Dictionary<int, int> BuildStageToLevelNumber() {
		Dictionary<int, int> levels = new Dictionary<int, int>();
		foreach (Stage stage in Enum.GetValues(typeof(Stage)))
			levels[(int)stage] = LevelNumber((int)stage);
		return levels;
	}

	/// <summary>
	/// Easy and Normal play the normal chart, Hard and Chopin the hard one, on every level.
	/// </summary>
	private static Dictionary<string, Dictionary<Difficulty, Level.LevelContent>> BuildLevelContents() {
		Level.LevelContent normal = ChartContent("Charts/normal", NormalChartMaxScore);
		Level.LevelContent hard = ChartContent("Charts/hard", HardChartMaxScore);
		Dictionary<string, Dictionary<Difficulty, Level.LevelContent>> contents = new Dictionary<string, Dictionary<Difficulty, Level.LevelContent>>();
		foreach (string name in levelNames) {
			contents[name] = new Dictionary<Difficulty, Level.LevelContent> {
				{ Difficulty.Easy, normal },
				{ Difficulty.Normal, normal },
				{ Difficulty.Hard, hard },
				{ Difficulty.Chopin, hard }
			};
		}
		return contents;
	}

	/// <summary>
	/// noteAmount counts the chart's normal, long and slide notes.
	/// </summary>
	private static Level.LevelContent ChartContent(string chartPath, int maxScoreValue) {
		CommandDataContainer chart = Resources.Load(chartPath, typeof(CommandDataContainer)) as CommandDataContainer;
		int notes = 0;
		foreach (CommandData command in chart.data) {
			if (command.cmd == Command.NormalNote || command.cmd == Command.LongNote || command.cmd == Command.SlideNote)
				notes++;
		}
		return new Level.LevelContent { noteAmount = notes, maxScoreValue = maxScoreValue };
	}

	private static Level.LevelResults[][] NewResults() {
		Level.LevelResults[][] newResults = new Level.LevelResults[levelNames.Length][];
		for (int level = 0; level < newResults.Length; level++) {
			newResults[level] = new Level.LevelResults[difficultyCount];
			for (int d = 0; d < difficultyCount; d++)
				newResults[level][d] = new Level.LevelResults();
		}
		return newResults;
	}

	private static bool[][] NewMovies() {
		bool[][] newMovies = new bool[levelNames.Length][];
		for (int level = 0; level < newMovies.Length; level++)
			newMovies[level] = new bool[movieCount];
		return newMovies;
	}

	#endregion
}
