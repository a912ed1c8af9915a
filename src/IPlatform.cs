/*
 * Puts one game platform behind a single interface covering lifecycle, authentication,
 * achievements, leaderboard scores, save and preference file I/O, movie quality, URL opening and
 * language. Asynchronous steps take optional Action<bool> callbacks, null by default, that receive
 * a bool result when done, and Status reports the initialization state.
 */
using UnityEngine;
using System;

public interface IPlatform {

	event GameShutdownEventHandler GameShutdown;
    GamePlatform Platform { get; }
    bool IsPlatform(GamePlatform platform);
    PlatformStatus Status { get; }
    void Initialize(Action<bool> initComplete = null);
    void Shutdown();
    void Authenticate(Action<bool> authComplete = null);
    void ReadAchievements(Action<bool> achieviementsRead = null);
    void SetAchievement(AchievementType achievement, Action<bool> achievementSendComplete = null, bool state = true);
    void ResetAchievements(Action<bool> resetComplete = null);
    IPlatformAchievement[] GetAchievements();
    int GetAchivementsCount();
    void UploadScore(LeaderboardID leaderboardID, int score);
    IPlatformLeaderboard[] GetLeaderboards();
    string GetSaveGameFilePath(int slot, bool temp=false);
    string GetPrefsPath(bool temp = false);
    string[] GetSaveGamesFiles();
    bool IsFileExists(string filePath);
    /// <summary>
    /// Returns whether the read succeeded as a bool and hands back the file contents through data.
    /// </summary>
    bool ReadFile(string filePath, out byte[] data);
    bool WriteFile(string filePath, byte[] data);
    void DeleteFile(string filePath);
    void MoveFile(string srcFilePath, string dstFilePath);
    void CopyFile(string srcFilePath, string dstFilePath);
    bool ShouldWriteTempFirst { get; }
    bool EnableTheadedSave { get; }
    MovieQuality MovieQuality { get; }
    bool OpenURL(string url);
    bool OpenURLApp(uint appID);
    int Language { get; }
}
