/// <summary>
/// One achievement as a platform reports it.
/// </summary>
public interface IPlatformAchievement
{
}

/// <summary>
/// One leaderboard as a platform reports it.
/// </summary>
public interface IPlatformLeaderboard
{
}
