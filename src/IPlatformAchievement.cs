/// <summary>
/// One achievement as a platform reports it.
/// </summary>
public interface IPlatformAchievement
{
	AchievementType Type { get; }
	bool Achieved { get; }
}

/// <summary>
/// One leaderboard as a platform reports it: the best score sent to it.
/// </summary>
public interface IPlatformLeaderboard
{
	LeaderboardID Id { get; }
	int Score { get; }
}
