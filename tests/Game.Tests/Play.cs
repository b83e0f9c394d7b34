using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes as the example does. The engine is static, so each start is a fresh
/// run of the program with its own save folder.
/// </summary>
static class Play {
	/// <summary>
	/// Starts at "Main Menu" as a new run of the program would, in the given save folder or a new one.
	/// </summary>
	public static string Start (string folder = null) {
		SaveLoad.savedHighScoresList = new List<int> ();
		SaveLoad.savedSettingsList0 = new List<float> ();
		SaveLoad.savedSettingsList1 = new List<bool> ();
		SaveLoad.savedSettingsSong = 0;
		Application.persistentDataPath = folder ?? Directory.CreateTempSubdirectory ().FullName;
		Scenes.Register ();
		Host.Start ("Main Menu");
		Host.Frame ();
		return Application.persistentDataPath;
	}

	/// <summary>
	/// Runs the commands and returns the screen after the last.
	/// </summary>
	public static string Do (params string[] commands) {
		string screen = null;
		foreach (string command in commands) {
			screen = Commands.Run (command);
		}
		return screen;
	}

	/// <summary>
	/// Starts, picks the difficulty and loads "Main".
	/// </summary>
	public static GameManager Launch (string difficultyButton, string folder = null) {
		Start (folder);
		Do ("wait 1.1", "click PlayButton", "click " + difficultyButton, "click GoButton");
		return Game;
	}

	public static GameManager Game => GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();

	/// <summary>
	/// Stops the waves and clears the cubes in flight, so that a test places its own.
	/// </summary>
	public static void Quiet () {
		Game.GetComponent<TargetSpawning> ().enabled = false;
		foreach (Target cube in Object.FindObjectsOfType<Target> ()) {
			Object.Destroy (cube.gameObject);
		}
		Host.Frame ();
	}

	/// <summary>
	/// Places a still cube from the scene's prefab at a world place.
	/// </summary>
	public static Target Spawn (string kind, float x, float y) {
		TargetSpawning spawning = Game.GetComponent<TargetSpawning> ();
		GameObject prefab = spawning.targets.Concat (spawning.bTargets).Concat (spawning.sTargets).Concat (spawning.eventTargets).First (p => p.name == kind);
		Target cube = ((GameObject)Object.Instantiate (prefab, new Vector3 (x, y, 0), Quaternion.identity)).GetComponent<Target> ();
		cube.spawnSpeed = cube.speed = new Vector3 (0, 0, 0);
		cube.gravity = -0.001f;
		return cube;
	}

	/// <summary>
	/// Taps the objects' screen places, all in one frame.
	/// </summary>
	public static string Tap (params Component[] objects) {
		return Do ("tap " + string.Join (" ", objects.Select (o => Camera.main.WorldToScreenPoint (o.transform.position)).Select (p => p.x + " " + p.y)));
	}

	public static T Find<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}
}
