using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Platform services of a desktop: files in the data folder, achievements kept in a local file,
/// scores kept for the session, links opened through the engine.
/// </summary>
public class DesktopPlatform : IPlatform
{
	private class Achievement : IPlatformAchievement
	{
		public AchievementType Type { get; set; }
		public bool Achieved { get; set; }
	}

	private class Leaderboard : IPlatformLeaderboard
	{
		public LeaderboardID Id { get; set; }
		public int Score { get; set; }
	}

	private const string AchievementsFile = "achievements.txt";
	/// <summary>
	/// Two-letter culture names in the order of Localization.LanguageID.
	/// </summary>
	private static readonly string[] languageNames = { "en", "de", "es", "fr", "it", "ru", "pl", "ja" };

	private PlatformStatus status = PlatformStatus.NotInitialized;
	private HashSet<AchievementType> achieved = new HashSet<AchievementType>();
	private Dictionary<LeaderboardID, int> scores = new Dictionary<LeaderboardID, int>();

	public event GameShutdownEventHandler GameShutdown;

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
		status = PlatformStatus.Initalized;
		ReadAchievements(initComplete);
	}

	public void Shutdown()
	{
		if (GameShutdown != null)
			GameShutdown();
		status = PlatformStatus.NotInitialized;
	}

	public void Authenticate(Action<bool> authComplete = null)
	{
		if (authComplete != null)
			authComplete(true);
	}

	public void ReadAchievements(Action<bool> achieviementsRead = null)
	{
		achieved.Clear();
		byte[] data;
		bool read = ReadFile(Path.Combine(Folder, AchievementsFile), out data);
		if (read)
		{
			foreach (string line in System.Text.Encoding.UTF8.GetString(data).Split('\n'))
			{
				AchievementType type;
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
		achieved.Clear();
		bool written = WriteAchievements();
		if (resetComplete != null)
			resetComplete(written);
	}

	private bool WriteAchievements()
	{
		string text = string.Join("\n", achieved);
		return WriteFile(Path.Combine(Folder, AchievementsFile), System.Text.Encoding.UTF8.GetBytes(text));
	}

	public IPlatformAchievement[] GetAchievements()
	{
		List<IPlatformAchievement> list = new List<IPlatformAchievement>();
		foreach (AchievementType type in Enum.GetValues(typeof(AchievementType)))
			list.Add(new Achievement { Type = type, Achieved = achieved.Contains(type) });
		return list.ToArray();
	}

	public int GetAchivementsCount()
	{
		return Enum.GetValues(typeof(AchievementType)).Length;
	}

	public void UploadScore(LeaderboardID leaderboardID, int score)
	{
		int best;
		if (!scores.TryGetValue(leaderboardID, out best) || score > best)
			scores[leaderboardID] = score;
	}

	public IPlatformLeaderboard[] GetLeaderboards()
	{
		List<IPlatformLeaderboard> list = new List<IPlatformLeaderboard>();
		foreach (KeyValuePair<LeaderboardID, int> pair in scores)
			list.Add(new Leaderboard { Id = pair.Key, Score = pair.Value });
		return list.ToArray();
	}

	public string GetSaveGameFilePath(int slot, bool temp = false)
	{
		return Path.Combine(Folder, string.Format("savegame{0}.sav{1}", slot, temp ? ".tmp" : string.Empty));
	}

	public string GetPrefsPath(bool temp = false)
	{
		return Path.Combine(Folder, "progress.dat" + (temp ? ".tmp" : string.Empty));
	}

	public string[] GetSaveGamesFiles()
	{
		return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "savegame*.sav") : new string[0];
	}

	public bool IsFileExists(string filePath)
	{
		return File.Exists(filePath);
	}

	public bool ReadFile(string filePath, out byte[] data)
	{
		try
		{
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
		File.Move(srcFilePath, dstFilePath, true);
	}

	public void CopyFile(string srcFilePath, string dstFilePath)
	{
		File.Copy(srcFilePath, dstFilePath, true);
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
		Application.OpenURL(url);
		return true;
	}

	public bool OpenURLApp(uint appID)
	{
		return false;
	}

	public int Language
	{
		get { return Math.Max(0, Array.IndexOf(languageNames, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)); }
	}
}
