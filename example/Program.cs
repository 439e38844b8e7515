using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part on a console: loads MainScene, runs the frames, takes one command a line
/// from standard input and shows the screen as text after each.
/// </summary>
public static class Program {
	// The game time that a tap, a click or Escape takes: enough for a match to resolve.
	const float CommandSeconds = 0.2f;

	public static void Main () {
		Start ();
		Console.WriteLine (Screen ());
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Do (line);
			Console.WriteLine (Screen ());
		}
	}

	/// <summary>Loads MainScene as build index 1 and lets the level run for a second.</summary>
	public static void Start () {
		Engine.scenes[1] = MainSceneBuilder.Build;
		Engine.LoadScene (1);
		Engine.Run (1);
	}

	/// <summary>Runs one command: tap X Y, click NAME, esc or wait S.</summary>
	public static void Do (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		if (command == "tap" && words.Length == 3 && int.TryParse (words[1], out int x) && int.TryParse (words[2], out int y)) {
			Tap (x, y);
		} else if (command == "click" && words.Length == 2) {
			Click (words[1]);
		} else if (command == "esc" && words.Length == 1) {
			Press (Input.keys, KeyCode.Escape);
		} else if (command == "wait" && words.Length == 2 && float.TryParse (words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			Engine.Run (seconds);
		} else {
			Console.WriteLine ("unknown command '" + line + "': tap X Y, click NAME, esc, wait S, quit");
		}
	}

	static void Tap (int x, int y) {
		GameObject[,] board = MainScene.Instance ? MainScene.Instance.gameController.cardMatrix : null;
		if (board == null || x < 0 || y < 0 || x >= board.GetLength (0) || y >= board.GetLength (1)) {
			Console.WriteLine ("no slot " + x + " " + y + " on the board");
			return;
		}
		Input.mousePosition = board[x, y].transform.position;
		Press (Input.buttons, "Fire1");
	}

	static void Press<T> (HashSet<T> held, T input) {
		held.Add (input);
		Engine.Frame ();
		held.Remove (input);
		Engine.Run (CommandSeconds);
	}

	// What a button does: calls the public method on the active object that has it.
	static void Click (string name) {
		foreach (GameObject gameObject in Engine.objects.ToArray ()) {
			if (!gameObject.activeInHierarchy) continue;
			foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour> ()) {
				MethodInfo method = behaviour.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (method == null) continue;
				try {
					method.Invoke (behaviour, null);
				} catch (TargetInvocationException exception) {
					Console.WriteLine (exception.InnerException);
				}
				Engine.Run (CommandSeconds);
				return;
			}
		}
		Console.WriteLine ("nothing on the screen does " + name);
	}

	/// <summary>
	/// The labels, the timer, the board from the top row down (each tile's kind, * the selection,
	/// ! a hinted tile, . an empty slot) and the open popup with its labels.
	/// </summary>
	public static string Screen () {
		MainScene scene = MainScene.Instance;
		if (!scene) return "[" + Engine.sceneNames[Application.loadedLevel] + ": not part of this code, empty here]";
		GameController game = scene.gameController;
		StringBuilder screen = new StringBuilder ();
		screen.AppendLine (scene.lLevel.text + "   " + scene.lScore.text + "   Hints: " + scene.lNumFind.text
			+ "   Time left: " + (game.sTimerBar.fillAmount * 100).ToString ("0", CultureInfo.InvariantCulture) + "%");
		SpriteRenderer marker = game.sSelectItem.GetComponent<SpriteRenderer> ();
		for (int y = game.cardRow; y >= 1; y--) {
			screen.Append (y.ToString ().PadLeft (2));
			for (int x = 1; x <= game.cardColumn; x++) {
				GameObject card = game.cardMatrix[x, y];
				Vector3 position = card.transform.position;
				bool selected = marker.enabled && marker.transform.position.x == position.x && marker.transform.position.y == position.y;
				string mark = card.GetComponent<Animation> ().isPlaying ? "!" : selected ? "*" : " ";
				screen.Append (card.activeSelf ? " " + mark + card.GetComponent<CardScript> ().imageAnimal.sprite.name : "   .");
			}
			screen.AppendLine ();
		}
		screen.Append ("  ");
		for (int x = 1; x <= game.cardColumn; x++) screen.Append (x.ToString ().PadLeft (4));
		foreach (GameObject popup in new[] { scene.popupPause, scene.popupGameWin, scene.popupGameLose }) {
			if (!popup.activeSelf) continue;
			screen.AppendLine ().Append ("[" + popup.name + "]");
			foreach (Transform child in popup.transform) screen.Append ("  " + child.GetComponent<UILabel> ().text);
		}
		return screen.ToString ();
	}
}
