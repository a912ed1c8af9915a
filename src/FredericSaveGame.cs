using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The mid-level save: one file that names the level scene it belongs to and holds every
/// ISaveGameSupport part of that level, written and read in one order. The file is the magic
/// "FROM", the level, the parts' data, then a SHA-256 of all that.
/// </summary>
public class FredericSaveGame
{
	private static readonly int Magic = BitConverter.ToInt32(System.Text.Encoding.ASCII.GetBytes("FROM"), 0);
	private const int HeaderSize = 8;
	private const int HashSize = 32;
	private const int Slot = 0;

	private static FredericSaveGame instance;
	private ISaveGameSupport[] parts;

	public static FredericSaveGame Instance {
		get {
			if (instance == null)
				instance = new FredericSaveGame();
			return instance;
		}
	}

	private static string FilePath {
		get {
			Platform.Initialize();
			return Platform.Current.GetSaveGameFilePath(Slot);
		}
	}

	/// <summary>
	/// Takes the parts of the level now loaded; the notes, note paths and score labels are saved by
	/// the emitters that hold them.
	/// </summary>
	public void Initialize() {
		parts = new ISaveGameSupport[] { Object.FindObjectOfType<NoteEmitter>(), Object.FindObjectOfType<ScoreEmitter>(), Object.FindObjectOfType<GameGUI>() };
	}

	public static bool HasSaveGame() {
		return Platform.Current.IsFileExists(FilePath);
	}

	public static void DeleteSaveGame() {
		if (HasSaveGame())
			Platform.Current.DeleteFile(FilePath);
	}

	/// <summary>
	/// A save is valid when it is whole and this game's.
	/// </summary>
	public static bool ValidateSaveGame() {
		return ReadFile() != null;
	}

	/// <summary>
	/// The level scene of a valid save, or -1.
	/// </summary>
	public static int GetSaveGameLevel() {
		byte[] data = ReadFile();
		return data == null ? -1 : BitConverter.ToInt32(data, 4);
	}

	private static byte[] ReadFile() {
		byte[] data;
		if (!HasSaveGame() || !Platform.Current.ReadFile(FilePath, out data) || data.Length < HeaderSize + HashSize)
			return null;
		int length = data.Length - HashSize;
		bool whole = SHA256.HashData(new ReadOnlySpan<byte>(data, 0, length)).AsSpan().SequenceEqual(new ReadOnlySpan<byte>(data, length, HashSize));
		return whole && BitConverter.ToInt32(data, 0) == Magic ? data : null;
	}

	/// <summary>
	/// Writes nothing unless the level's parts are all there and all can be written.
	/// </summary>
	public bool WriteSaveGame() {
		if (parts == null)
			return false;
		foreach (ISaveGameSupport part in parts) {
			if ((part as Object) == null || !part.CanWrite())
				return false;
		}

		MemoryStream stream = new MemoryStream();
		using (GameBinaryWriter writer = new GameBinaryWriter(stream)) {
			writer.Write(Magic);
			writer.Write(Application.loadedLevel);
			foreach (ISaveGameSupport part in parts)
				part.Write(writer);
			writer.Write(SHA256.HashData(stream.ToArray()));
		}
		return Platform.WriteFile(FilePath, Platform.Current.GetSaveGameFilePath(Slot, true), stream.ToArray());
	}

	/// <summary>
	/// Reads the save into the level's parts, then lets each finish its setup; false when the file
	/// is not valid or does not read.
	/// </summary>
	public bool ReadSaveGame() {
		byte[] data = ReadFile();
		if (data == null || parts == null)
			return false;
		try {
			using (GameBinaryReader reader = new GameBinaryReader(new MemoryStream(data, 0, data.Length - HashSize))) {
				reader.BaseStream.Position = HeaderSize;
				foreach (ISaveGameSupport part in parts)
					part.Read(reader);
			}
			foreach (ISaveGameSupport part in parts)
				part.InitializeAfterLoad();
			return true;
		} catch (Exception e) {
			Debug.LogException(e);
			return false;
		}
	}
}
