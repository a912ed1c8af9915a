using System;
using UnityEngine;
using Enums;

namespace Host {
	/// <summary>
	/// The build's scene list: 0 the loader, 1 the main menu, 2k a stage's versus intro and 2k+1 its
	/// level (named after Enums.Stage), 26 the globe, 27 the promo screen.
	/// </summary>
	public static class Scenes {
		/// <summary>
		/// Levels are built with NoteEmitter.enableBot set, so their notes are caught by themselves.
		/// </summary>
		public static bool Bot;

		public static void Register() {
			Add(0, "Loader", MenuScenes.Loader);
			Add(1, "MainMenu", MenuScenes.Menu);
			foreach (Stage stage in Enum.GetValues(typeof(Stage))) {
				if ((int)stage % 2 == 0)
					Add((int)stage, stage.ToString(), () => LevelScenes.Versus(stage));
				else
					Add((int)stage, stage.ToString(), () => LevelScenes.Level(stage));
			}
			Add(26, "Globe", MenuScenes.Globe);
			Add(27, "Promo", MenuScenes.Promo);
		}

		/// <summary>
		/// Registers a builder that prints the load first, so loads asked for by the scripts show too.
		/// </summary>
		private static void Add(int index, string name, Action build) {
			EngineHost.RegisterScene(index, name, () => {
				Console.WriteLine("== scene " + index + " " + name);
				build();
			});
		}
	}
}
