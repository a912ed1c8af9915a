using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The engine and the game keep their state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {
	/// <summary>
	/// Each test starts the game afresh, as a first start on a new machine: an empty data folder, no
	/// objects, a new Saver. It drives the game through the start program's commands.
	/// </summary>
	public abstract class GameTest : IDisposable {
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

		static GameTest() {
			Scenes.Register();
		}

		protected GameTest() {
			EngineHost.Reset();
			Saver.Reset();
			EngineHost.DataPath = DataPath;
			Scenes.Bot = false;
		}

		/// <summary>
		/// Runs the start program's commands, one a line.
		/// </summary>
		protected static void Run(params string[] commands) {
			foreach (string command in commands)
				Program.Run(command);
		}

		/// <summary>
		/// Loads a scene and runs its first frame, as the start program does.
		/// </summary>
		protected static void Load(int scene) {
			EngineHost.LoadScene(scene);
			EngineHost.Frame();
		}

		public virtual void Dispose() {
			EngineHost.Reset();
			Saver.Reset();
			Directory.Delete(DataPath, true);
		}
	}
}
