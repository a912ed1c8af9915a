/// <summary>
/// Campaign is 0 and stages run 1 to 12; Last, 13, equals LEADERBOARD_COUNT.
/// </summary>
public enum LeaderboardID
{
    Campaign = 0,
    France,
    Jamaica,
    WildWest,
    NewYork,
    Japan,
    Moscow,
    Ireland,
    Warsaw,
    Warsaw2,
    JapanBonus,
    JapanBonusMariaczi,
    JapanBonusWitchDoctor,
    Last
};
