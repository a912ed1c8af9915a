using System;
using System.IO;
using System.Linq;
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

		/// <summary>
		/// The object of that name (under a parent of that name, if given): the shown one, else the
		/// last one built.
		/// </summary>
		protected static GameObject Find(string name, string parent = null) {
			return EngineHost.AllObjects.Where(go => go.name == name && (parent == null || go.transform.parent.name == parent))
				.OrderBy(go => go.activeInHierarchy).Last();
		}

		protected static string Text(string name, string parent = null) {
			return Find(name, parent).GetComponent<SpriteText>().Text;
		}

		public virtual void Dispose() {
			EngineHost.Reset();
			Saver.Reset();
			Directory.Delete(DataPath, true);
		}
	}
}
