/// <summary>
/// Chooses the platform services for the machine the game runs on; Initialize is called by every
/// scene and sets them up once.
/// </summary>
public static class Platform
{
	private static IPlatform current;

	public static IPlatform Current
	{
		get { return current; }
	}

	public static void Initialize()
	{
		if (current != null)
			return;
		current = new DesktopPlatform();
		current.Initialize();
	}

	/// <summary>
	/// Writes a file whole: through tempPath first, then moved over path, when the platform asks
	/// for it.
	/// </summary>
	public static bool WriteFile(string path, string tempPath, byte[] data)
	{
		if (!current.ShouldWriteTempFirst)
			return current.WriteFile(path, data);
		if (!current.WriteFile(tempPath, data))
			return false;
		current.MoveFile(tempPath, path);
		return true;
	}
}
