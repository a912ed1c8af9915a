/// <summary>
/// What Saver keeps about a level: its content per difficulty and the player's best result.
/// </summary>
public static class Level {
	/// <summary>
	/// The notes of a level's chart on one difficulty, and the raw score that counts as 100 percent
	/// for the stars.
	/// </summary>
	public class LevelContent {
		public int noteAmount;
		public int maxScoreValue;
	}

	/// <summary>
	/// The best result on one level and difficulty: won, the score with the difficulty multiplier,
	/// and the stars.
	/// </summary>
	public class LevelResults {
		public bool won;
		public int score;
		public int starCount;
	}
}
