// The host's part: starts the game at "Main Menu", reads one command a line from standard input
// and after each prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Scenes.Register ();
// The scene builders must be registered before Start, which loads and wakes "Main Menu" at once;
// the Frame that follows runs each behaviour's Start and first Update before the opening screen is
// printed.
Host.Start ("Main Menu");
Host.Frame ();
Console.WriteLine (Commands.Show ());
// Reading stops when standard input ends and ReadLine returns null; lines of only whitespace are
// skipped without echo.
for (string line; (line = Console.ReadLine ()) != null;) {
	if (line.Trim () != "") {
		Console.WriteLine ("> " + line);
		try {
			Console.WriteLine (Commands.Run (line));
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			// float.Parse on a non-number throws FormatException, and a missing argument indexes
			// past the words array; both print the usage line, while any other exception is not
			// caught here.
			Console.WriteLine ("usage: click NAME | slide NAME VALUE | tap X Y [X Y [X Y]] | wait SECONDS");
		}
	}
}

public static class Commands {
	/// <summary>
	/// Objects whose animator parameter shows or hides them.
	/// </summary>
	static readonly Dictionary<string, string> shownBy = new Dictionary<string, string> {
		["Title"] = "ShowTitle", ["Tip"] = "ShowTitle", ["MenuCube"] = "ShowCube", ["GameOverText"] = "GameOver", ["NewRecord"] = "GameOver"
	};

	/// <summary>
	/// Runs one command and returns what the screen then shows, or why the command was refused.
	/// </summary>
	public static string Run (string line) {
		// Splitting on spaces and dropping empty entries lets "click  PlayButton", with two
		// spaces, still put the name in words[1].
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
		case "click":
			GameObject clicked = GameObject.Find (words[1]);
			UIBehaviour control = clicked?.GetComponent<Button> () ?? (UIBehaviour)clicked?.GetComponent<Toggle> ();
			// A missing object, one with neither control, or a control that IsActive reports
			// inactive is refused, and no frame runs.
			if (control == null || !control.IsActive ()) {
				return "refused: " + words[1] + " is not shown";
			}
			if (control is Button button) {
				button.onClick.Invoke ();
			} else {
				((Toggle)control).isOn ^= true;
			}
			// Under the canvas a control's world position is its screen place, so the first frame
			// carries a touch there and the second runs with no touch, lifting it.
			Host.Frame (new Vector2 (clicked.transform.position.x, clicked.transform.position.y));
			Host.Frame ();
			break;
		case "slide":
			Slider slider = GameObject.Find (words[1])?.GetComponent<Slider> ();
			if (slider == null || !slider.IsActive ()) {
				return "refused: " + words[1] + " is not shown";
			}
			slider.value = Number (words[2]);
			Host.Frame ();
			break;
		case "tap":
			// Words after "tap" are read as X Y pairs, all touching in one frame; an odd last
			// number is dropped: "tap 100 200 300" gives (4 - 1) / 2 = 1 touch at (100, 200).
			Host.Frame (Enumerable.Range (0, (words.Length - 1) / 2).Select (i => new Vector2 (Number (words[1 + 2 * i]), Number (words[2 + 2 * i]))).ToArray ());
			Host.Frame ();
			break;
		case "wait":
			// Seconds become frames at 60 per second, rounded: "wait 1.5" runs 90 frames; zero or
			// a negative number runs none.
			for (int i = (int)Math.Round (Number (words[1]) * 60); i > 0; i--) {
				Host.Frame ();
			}
			break;
		default:
			return "refused: unknown command " + words[0];
		}
		return Show ();
	}

	static float Number (string word) {
		// The invariant culture reads "." as the decimal point on any machine locale.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The scene; shown texts, buttons, toggles and sliders; cubes with their kind and screen place;
	/// health and shield; the music and the last sound played.
	/// </summary>
	public static string Show () {
		List<string> lines = new List<string> { "scene: " + Application.loadedLevelName };
		// Button labels are skipped here because each button line prints its own label.
		foreach (Text text in Object.FindObjectsOfType<Text> ()) {
			if (text.transform.parent?.GetComponent<Button> () == null && Shown (text.gameObject)) {
				lines.Add ("text " + text.name + ": " + text.text + (text.name.StartsWith ("FloatyText") ? " (" + ColourName (text.color) + ")" : ""));
			}
		}
		foreach (Button button in Object.FindObjectsOfType<Button> ()) {
			lines.Add ("button " + button.name + " \"" + button.GetComponentInChildren<Text> ().text + "\" at " + Pixels (button.transform.position) + " local " + Pixels (button.transform.localPosition));
		}
		foreach (Toggle toggle in Object.FindObjectsOfType<Toggle> ()) {
			lines.Add ("toggle " + toggle.name + ": " + (toggle.isOn ? "on" : "off"));
		}
		foreach (Slider slider in Object.FindObjectsOfType<Slider> ()) {
			Animator anim = slider.GetComponent<Animator> ();
			// Only a slider with an Animator, which Scenes gives the health bar alone, can report
			// flags.
			string[] flags = anim == null ? new string[0] : new[] { "Below50Percent", "Below25Percent", "Dead" }.Where (anim.GetBool).ToArray ();
			lines.Add ("slider " + slider.name + ": " + slider.value.ToString ("0.##", CultureInfo.InvariantCulture) + (flags.Length > 0 ? " [" + string.Join (", ", flags) + "]" : ""));
		}
		foreach (MenuTarget cube in Object.FindObjectsOfType<MenuTarget> ().Where (c => Shown (c.gameObject))) {
			lines.Add ("menu cube spinning, turned " + Pixels (cube.transform.eulerAngles));
		}
		foreach (Target cube in Object.FindObjectsOfType<Target> ()) {
			lines.Add ("cube " + cube.name.Replace ("(Clone)", "") + " at " + OnScreen (cube) + (cube.isDead ? " (dead)" : ""));
		}
		foreach (CubeSlide cube in Object.FindObjectsOfType<CubeSlide> ()) {
			lines.Add ("cube " + cube.name + " at " + OnScreen (cube) + (cube.isSelected ? " (selected)" : ""));
		}
		foreach (GameManager game in Object.FindObjectsOfType<GameManager> ()) {
			lines.Add ("health " + game.hp + ", shield " + game.shield + (game.paused ? ", paused" : "") + (game.gameOver ? ", game over" : ""));
		}
		if (MusicManager.instance != null) {
			AudioSource music = MusicManager.instance.GetComponent<AudioSource> ();
			lines.Add ("music: " + music.clip?.name + ", volume " + music.volume.ToString ("0.##", CultureInfo.InvariantCulture) + ", pitch " + music.pitch.ToString ("0.##", CultureInfo.InvariantCulture) + (music.isPlaying ? ", playing" : ", stopped"));
		}
		if (SoundManager.instance != null) {
			AudioSource sound = SoundManager.instance.sound;
			lines.Add ("sound: " + (sound.isPlaying ? sound.clip.name + ", volume " + sound.volume.ToString ("0.##", CultureInfo.InvariantCulture) + ", pitch " + sound.pitch.ToString ("0.###", CultureInfo.InvariantCulture) : "none"));
		}
		return string.Join ("\n", lines);
	}

	static bool Shown (GameObject go) {
		// A name absent from shownBy always counts as shown; a listed one only while its Animator
		// bool is true, so every listed object needs an Animator.
		return !shownBy.TryGetValue (go.name, out string parameter) || go.GetComponent<Animator> ().GetBool (parameter);
	}

	/// <summary>
	/// A world object's place in screen pixels.
	/// </summary>
	static string OnScreen (Component worldObject) {
		return Pixels (UnityEngine.Camera.main.WorldToScreenPoint (worldObject.transform.position));
	}

	static string Pixels (Vector3 p) {
		// Only x and y are printed, rounded to whole numbers: (640.4, 460.6, 0) reads "(640,
		// 461)".
		return string.Format (CultureInfo.InvariantCulture, "({0:0}, {1:0})", p.x, p.y);
	}

	static string ColourName (Color c) {
		// The checks run in order: red 0 gives black first, then blue 1 white, blue under 0.5
		// yellow, else grey; (1, 0.8, 0.2) reads "yellow".
		return c.r == 0 ? "black" : c.b == 1 ? "white" : c.b < 0.5f ? "yellow" : "grey";
	}
}
