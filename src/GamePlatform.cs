/// <summary>
/// The platforms an IPlatform can stand for.
/// </summary>
public enum GamePlatform
{
	Desktop
}

public delegate void GameShutdownEventHandler();
