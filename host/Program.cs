using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host {
	/// <summary>
	/// The start: plays the engine's part. Loads the start scene, then turns the commands read from
	/// standard input, one a line, into frames, touches and keys until quit or the end of input.
	/// </summary>
	public static class Program {
		private static readonly Dictionary<string, int> fingers = new Dictionary<string, int>();
		private static int nextFinger;

		public static int Main(string[] args) {
			int scene = 0;
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rhythm-piano");
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--scene" && i + 1 < args.Length && int.TryParse(args[i + 1], out scene))
					i++;
				else if (args[i] == "--data" && i + 1 < args.Length)
					data = args[++i];
				else if (args[i] == "--bot")
					Scenes.Bot = true;
				else {
					Console.Error.WriteLine("usage: Start [--scene N] [--data DIR] [--bot]");
					return 2;
				}
			}
			EngineHost.DataPath = data;
			Scenes.Register();
			EngineHost.LoadScene(scene);
			// The scene's first frame runs its Starts, as the engine does before anything is shown.
			EngineHost.Frame();
			string line;
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
				Run(line);
			if (!EngineHost.QuitRequested)
				EngineHost.Quit();
			return 0;
		}

		/// <summary>
		/// Runs one command line; tests drive the game through it as the console does.
		/// </summary>
		public static void Run(string line) {
			string[] command = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = command.Length > 1 ? command[1].Trim() : "";
			KeyCode key;
			GameObject target;
			switch (command.Length == 0 ? "" : command[0]) {
			case "":
				break;
			case "tap":
				if (!Find(arg, out target))
					break;
				int finger = nextFinger++;
				EngineHost.TouchBegin(finger, Camera.main.WorldToScreenPoint(target.transform.position));
				EngineHost.Frame();
				EngineHost.TouchEnd(finger);
				EngineHost.Frame();
				break;
			case "touch":
				if (Find(arg, out target)) {
					fingers[arg] = nextFinger++;
					EngineHost.TouchBegin(fingers[arg], Camera.main.WorldToScreenPoint(target.transform.position));
				}
				break;
			case "lift":
				if (fingers.Remove(arg, out finger))
					EngineHost.TouchEnd(finger);
				else
					Console.WriteLine("no touch on " + arg);
				break;
			case "key":
			case "hold":
			case "up":
				if (!Key(arg, out key)) {
					Console.WriteLine("unknown key: " + arg);
					break;
				}
				if (command[0] != "up")
					EngineHost.KeyDown(key);
				if (command[0] == "key") {
					EngineHost.Frame();
					EngineHost.KeyUp(key);
					EngineHost.Frame();
				}
				if (command[0] == "up")
					EngineHost.KeyUp(key);
				break;
			case "wait":
				float seconds;
				if (float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
					EngineHost.RunFor(seconds);
				else
					Console.WriteLine("wait needs seconds: " + arg);
				break;
			case "leave":
				EngineHost.ApplicationFocus(false);
				EngineHost.ApplicationPause(true);
				break;
			case "return":
				EngineHost.ApplicationPause(false);
				EngineHost.ApplicationFocus(true);
				break;
			case "show":
				Show();
				break;
			case "quit":
				EngineHost.Quit();
				break;
			default:
				Console.WriteLine("unknown command: " + string.Join(" ", command));
				break;
			}
		}

		/// <summary>
		/// The shown object of that name; the last one built when there are several (a popup lies over its board).
		/// </summary>
		private static bool Find(string name, out GameObject target) {
			target = EngineHost.AllObjects.LastOrDefault(go => go.name == name && Shown(go));
			if (target == null || Camera.main == null)
				Console.WriteLine("no active object " + name);
			return target != null && Camera.main != null;
		}

		/// <summary>
		/// Active and not scaled to nothing (popups grow from scale 0).
		/// </summary>
		private static bool Shown(GameObject go) {
			return go.activeInHierarchy && go.transform.lossyScale.x != 0 && go.transform.lossyScale.y != 0;
		}

		/// <summary>
		/// A letter, space, escape, tab (or another KeyCode named in letters).
		/// </summary>
		private static bool Key(string name, out KeyCode key) {
			key = KeyCode.None;
			return name.Length > 0 && name.All(char.IsLetter) && Enum.TryParse(name, true, out key);
		}

		/// <summary>
		/// The screen as text: scene, boards and popups shown, visible texts, tappable buttons, score.
		/// </summary>
		private static void Show() {
			List<GameObject> shown = EngineHost.AllObjects.Where(Shown).ToList();
			Console.WriteLine("scene: " + Application.loadedLevel + " " + Application.loadedLevelName);
			Console.WriteLine("boards: " + string.Join(" ", shown.Where(go => Regex.IsMatch(go.name, "(Board|Popup)\\d*$")).Select(go => go.name)));
			foreach (GameObject go in shown) {
				SpriteText text = go.GetComponent<SpriteText>();
				if (text != null && !string.IsNullOrEmpty(text.Text))
					Console.WriteLine(go.name + ": " + text.Text);
			}
			Console.WriteLine("buttons: " + string.Join(" ", shown.Where(go => go.GetComponent<BroadcastCollider>() != null
				&& go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled).Select(go => go.name)));
			GameGUI gui = Object.FindObjectOfType<GameGUI>();
			if (gui != null && gui.totalScoreSpriteText != null)
				Console.WriteLine("score: " + gui.totalScoreSpriteText.Text);
		}
	}
}
