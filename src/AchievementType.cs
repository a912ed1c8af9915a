/// <summary>
/// Values start at 1: GameGUI shows achievement a with achievementsIcon[(int)a - 1].
/// </summary>
public enum AchievementType
{
	FredericChopin = 1,
	SaviourofHumankind,
	SaviouroftheWorld
}
