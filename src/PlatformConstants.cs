/// <summary>
/// Composite format templates with one {0} slot, plus achievement and leaderboard counts.
/// </summary>
public static class PlatformConstants
{
	public const string ACHIEVEMENT_TEMPLATE = "ACHIEVEMENT_{0}";
	public const int ACHIEVEMENT_COUNT = 18;
	public const string LEADERBOARD_TEMPLATE = "LEADERBOARD_{0}";
	public const int LEADERBOARD_COUNT = 13;
}
