/*
 * Provides desktop platform services: files under Application.persistentDataPath, and achievements
 * kept as one enum name per line in achievements.txt. Initialize sets the status, then reads that
 * file into the in-memory set. SetAchievement changes the set and rewrites the whole file. Both
 * paths go through ReadFile and WriteFile, which catch exceptions and report success as a bool.
 * Authentication, leaderboards, URLs and CopyFile do nothing or return empty or false results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Platform services of a desktop: files in the data folder and achievements kept in a local
/// file. What no script asks of a platform does nothing here.
/// </summary>
public class DesktopPlatform : IPlatform
{
	private const string AchievementsFile = "achievements.txt";

	private PlatformStatus status = PlatformStatus.NotInitialized;
	/// <summary>
	/// Being a set, a repeated SetAchievement adds nothing, so the file lists each achievement
	/// once.
	/// </summary>
	private HashSet<AchievementType> achieved = new HashSet<AchievementType>();

	/// <summary>
	/// Adding or removing a handler does nothing, so no subscriber is ever called.
	/// </summary>
	public event GameShutdownEventHandler GameShutdown { add { } remove { } }

	private string Folder
	{
		get { return Application.persistentDataPath; }
	}

	public GamePlatform Platform
	{
		get { return GamePlatform.Desktop; }
	}

	public bool IsPlatform(GamePlatform platform)
	{
		return platform == Platform;
	}

	public PlatformStatus Status
	{
		get { return status; }
	}

	public void Initialize(Action<bool> initComplete = null)
	{
		// The status is set before reading, so it stays Initalized even when the file is missing;
		// the callback then gets false.
		status = PlatformStatus.Initalized;
		ReadAchievements(initComplete);
	}

	public void Shutdown()
	{
	}

	public void Authenticate(Action<bool> authComplete = null)
	{
	}

	public void ReadAchievements(Action<bool> achieviementsRead = null)
	{
		// Clearing first means a failed read leaves no achievements rather than stale ones.
		achieved.Clear();
		byte[] data;
		bool read = ReadFile(Path.Combine(Folder, AchievementsFile), out data);
		if (read)
		{
			foreach (string line in System.Text.Encoding.UTF8.GetString(data).Split('\n'))
			{
				AchievementType type;
				// Trim drops a trailing carriage return. Lines that fail to parse, such as an
				// empty last line, are skipped.
				if (Enum.TryParse(line.Trim(), out type))
					achieved.Add(type);
			}
		}
		if (achieviementsRead != null)
			achieviementsRead(read);
	}

	public void SetAchievement(AchievementType achievement, Action<bool> achievementSendComplete = null, bool state = true)
	{
		if (state)
			achieved.Add(achievement);
		else
			achieved.Remove(achievement);
		bool written = WriteAchievements();
		if (achievementSendComplete != null)
			achievementSendComplete(written);
	}

	public void ResetAchievements(Action<bool> resetComplete = null)
	{
	}

	private bool WriteAchievements()
	{
		// Enum values join as their names, e.g. "FredericChopin\nSaviouroftheWorld", which is the
		// form ReadAchievements parses back.
		string text = string.Join("\n", achieved);
		return WriteFile(Path.Combine(Folder, AchievementsFile), System.Text.Encoding.UTF8.GetBytes(text));
	}

	public IPlatformAchievement[] GetAchievements()
	{
		return new IPlatformAchievement[0];
	}

	public int GetAchivementsCount()
	{
		return 0;
	}

	public void UploadScore(LeaderboardID leaderboardID, int score)
	{
	}

	public IPlatformLeaderboard[] GetLeaderboards()
	{
		return new IPlatformLeaderboard[0];
	}

	public string GetSaveGameFilePath(int slot, bool temp = false)
	{
		// For example, slot 2 with temp gives "savegame2.sav.tmp".
		return Path.Combine(Folder, string.Format("savegame{0}.sav{1}", slot, temp ? ".tmp" : string.Empty));
	}

	public string GetPrefsPath(bool temp = false)
	{
		return Path.Combine(Folder, "progress.dat" + (temp ? ".tmp" : string.Empty));
	}

	public string[] GetSaveGamesFiles()
	{
		return new string[0];
	}

	public bool IsFileExists(string filePath)
	{
		return File.Exists(filePath);
	}

	public bool ReadFile(string filePath, out byte[] data)
	{
		try
		{
			// Any failure, including a missing file, returns false with data set to null.
			data = File.ReadAllBytes(filePath);
			return true;
		}
		catch (Exception)
		{
			data = null;
			return false;
		}
	}

	public bool WriteFile(string filePath, byte[] data)
	{
		try
		{
			// Creates the folder on first write; exceptions are logged and returned as false.
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			File.WriteAllBytes(filePath, data);
			return true;
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			return false;
		}
	}

	public void DeleteFile(string filePath)
	{
		File.Delete(filePath);
	}

	public void MoveFile(string srcFilePath, string dstFilePath)
	{
		// The true argument overwrites an existing destination; unlike the read and write methods,
		// this call does not catch exceptions.
		File.Move(srcFilePath, dstFilePath, true);
	}

	public void CopyFile(string srcFilePath, string dstFilePath)
	{
	}

	public bool ShouldWriteTempFirst
	{
		get { return true; }
	}

	public bool EnableTheadedSave
	{
		get { return false; }
	}

	public MovieQuality MovieQuality
	{
		get { return MovieQuality.High; }
	}

	public bool OpenURL(string url)
	{
		return false;
	}

	public bool OpenURLApp(uint appID)
	{
		return false;
	}

	public int Language
	{
		get { return 0; }
	}
}
