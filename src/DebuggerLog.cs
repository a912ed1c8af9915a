/// <summary>
/// Switches for the debug logging of each part of the game.
/// </summary>
public static class DebuggerLog
{
	public static bool GlobalLog = true;
	public static bool Admob = true;
	public static bool Soomla = true;
	public static bool Animate = false;
}
