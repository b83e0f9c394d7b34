/*
 * Checks the game scene after Play.Launch: waves and their motion, the spawn interval shrinking
 * with score, event cube thresholds, tap scoring with floating text, shield and health damage by
 * difficulty, the net below the screen, chain explosions, bar flags, the three-finger pause, the
 * saved toddler pause setting and the game-over report with its saved record. Most tests call
 * Play.Quiet and place still cubes with Play.Spawn, so that taps hit known screen points.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests {
	[Fact]
	public void WavesRiseFallAndSpinWithTheIntervalShrinkingToTheMinimum () {
		GameManager game = Play.Launch ("NormalButton");
		Target[] wave = Object.FindObjectsOfType<Target> ();
		Assert.Contains (wave, cube => cube.name == "RegularCube(Clone)");
		// Every cube of the first wave starts at y = -6.
		Assert.All (wave, cube => Assert.Equal (-6, cube.transform.position.y));
		Target first = wave[0];
		Play.Do ("wait 1");
		// After a second the cube is rising and has begun to spin.
		Assert.True (first.transform.position.y > -6 && first.speed.y > 0);
		Assert.NotEqual (0, first.transform.eulerAngles.x);
		// By 2.5 seconds it has passed its peak and keeps falling.
		Play.Do ("wait 1.5");
		float falling = first.transform.position.y;
		Play.Do ("wait 0.1");
		Assert.True (first.transform.position.y < falling);

		TargetSpawning spawning = game.GetComponent<TargetSpawning> ();
		// On Normal the interval starts at 3; a score of 1000 gives 2.5, and 5000 gives 1.5, the
		// Normal minimum, where it stops.
		Assert.Equal (3, spawning.spawnTimeIntervals);
		game.score = 1000;
		Play.Do ("wait 0.1");
		Assert.Equal (2.5f, spawning.spawnTimeIntervals, 3);
		game.score = 5000;
		Play.Do ("wait 0.1");
		Assert.Equal (1.5f, spawning.spawnTimeIntervals);
	}

	[Fact]
	public void EventCubesUnderTheirThresholdAreSkipped () {
		GameManager game = Play.Launch ("EasyButton");
		Play.Quiet ();
		TargetSpawning spawning = game.GetComponent<TargetSpawning> ();
		// With the chance at 100, an event cube would be picked whenever its score threshold is
		// met, so none may appear while the score is below 50.
		spawning.eventChance = 100;
		spawning.scoreValuesForEventSpawn = new[] { 50, 50, 50 };
		spawning.enabled = true;
		Play.Do ("wait 3.1");
		Assert.DoesNotContain (Object.FindObjectsOfType<Target> (), cube => new[] { "HealCube", "BlackCube", "MagentaCube" }.Contains (cube.tag));
		game.score = 50;
		Play.Do ("wait 3.1");
		Assert.Contains (Object.FindObjectsOfType<Target> (), cube => new[] { "HealCube", "BlackCube", "MagentaCube" }.Contains (cube.tag));
	}

	[Fact]
	public void TapDestroysTheCubeWithScoreTextAndPop () {
		GameManager game = Play.Launch ("EasyButton");
		Play.Quiet ();
		Target cube = Play.Spawn ("RegularCube", 0, 0);
		string screen = Play.Tap (cube);
		// A cube at world (0, 0) appears at screen (640, 360), the centre, and stays listed as
		// dead until it is destroyed within half a second.
		Assert.Equal (10, game.score);
		Assert.Contains ("text FloatyText(Clone): +10 (white)", screen);
		Assert.Contains ("cube RegularCube at (640, 360) (dead)", screen);
		screen = Play.Do ("wait 0.5");
		Assert.DoesNotContain ("cube", screen);
		Assert.Contains ("sound: pop", screen);

		// Both cubes are hit in one frame, and the score rises from 10 to 50 over the two.
		Target left = Play.Spawn ("RegularCube", -5, 0), right = Play.Spawn ("SuperCube", 5, 0);
		Play.Tap (left, right);
		Assert.True (left.isDead && right.isDead);
		Assert.Equal (50, game.score);
	}

	[Fact]
	public void TapAppliesDamageToShieldFirstThenHealthAndHeals () {
		GameManager game = Play.Launch ("HardButton");
		Play.Quiet ();
		// On Hard a SuperCube fills the shield by 20, and the next BadCube's -20 empties the
		// shield while hp stays at 100.
		Assert.Contains ("text FloatyText(Clone): +20 (grey)", Play.Tap (Play.Spawn ("SuperCube", 0, 0)));
		Assert.Equal (20, game.shield);
		Assert.Contains ("text FloatyText(Clone): -20 (black)", Play.Tap (Play.Spawn ("BadCube", 5, 3)));
		Assert.Equal ((0, 100), (game.shield, game.hp));
		Play.Tap (Play.Spawn ("BadCube", -5, 3));
		Assert.Equal (80, game.hp);
		// Healing stops at 100: a second HealCube leaves hp at 100.
		Assert.Contains ("text FloatyText(Clone): +20 (yellow)", Play.Tap (Play.Spawn ("HealCube", 5, -3)));
		Assert.Equal (100, game.hp);
		Play.Tap (Play.Spawn ("HealCube", -5, -3));
		Assert.Equal (100, game.hp);

		game = Play.Launch ("ToddlerButton");
		Play.Quiet ();
		// Toddler's multiplier 0 means a BadCube costs nothing and a RegularCube scores nothing,
		// and no negative floating text appears.
		string screen = Play.Tap (Play.Spawn ("BadCube", 0, 0), Play.Spawn ("RegularCube", 5, 0));
		Assert.Equal ((0, 100), (game.score, game.hp));
		Assert.DoesNotContain ("ScoreText", screen);
		Assert.DoesNotContain ("-", screen.Split ('\n').Where (line => line.StartsWith ("text FloatyText")));
	}

	[Fact]
	public void NetTakesMissedCubesAndTheirDamage () {
		GameManager game = Play.Launch ("NormalButton");
		Play.Quiet ();
		// A cube placed at y = -8 falls into the net at once; a missed HealCube costs 15 on
		// Normal, giving 85.
		Play.Spawn ("HealCube", 0, -8);
		Play.Do ("wait 0.1");
		Assert.Equal (85, game.hp);
		Play.Spawn ("BadCube", 0, -8);
		Play.Spawn ("RegularCube", 3, -8);
		Play.Do ("wait 0.1");
		// BadCube and RegularCube reaching the net leave hp unchanged.
		Assert.Equal (85, game.hp);
		Play.Spawn ("BlackCube", 0, -8);
		// A BlackCube in the net clears every cube and leaves hp at 1.
		Assert.DoesNotContain ("cube", Play.Do ("wait 0.1"));
		Assert.Equal (1, game.hp);
	}

	[Fact]
	public void ExplosionsDestroyTouchingCubesInAChainAndMagentaDetonates () {
		Play.Launch ("EasyButton");
		Play.Quiet ();
		// The first three cubes are 1.8 apart, so each explosion reaches the next; the last, 4.4
		// past the BadCube, survives.
		Target[] row = { Play.Spawn ("RegularCube", -6, 0), Play.Spawn ("RegularCube", -4.2f, 0), Play.Spawn ("BadCube", -2.4f, 0), Play.Spawn ("RegularCube", 2, 0) };
		Play.Tap (row[0]);
		Play.Do ("wait 0.1");
		Assert.Equal (new[] { true, true, true, false }, row.Select (cube => cube.isDead));

		Target magenta = Play.Spawn ("MagentaCube", 0, 3), other = Play.Spawn ("MagentaCube", 1.8f, 3), touched = Play.Spawn ("RegularCube", -1.8f, 3);
		// The magenta cube goes off on its own between 0.9 and 2.6 seconds after spawning, taking
		// the RegularCube 1.8 away but not the other magenta cube, and is gone itself.
		Play.Do ("wait 0.9");
		Assert.False (touched.isDead);
		Play.Do ("wait 1.7");
		Assert.True (touched.isDead);
		Assert.False (other.isDead);
		Assert.True (magenta == null);
	}

	[Fact]
	public void BarsAreCappedAndFlagLowAndEmptyHealth () {
		GameManager game = Play.Launch ("EasyButton");
		Play.Quiet ();
		// Values above 100 show as 100 on both bars.
		game.hp = 150;
		game.shield = 130;
		Assert.Contains ("slider HealthBar: 100\nslider ShieldBar: 100", Play.Do ("wait 0.1"));
		// Health below 50, below 25 and at 0 each add a flag to the bar.
		game.hp = 40;
		Assert.Contains ("slider HealthBar: 40 [Below50Percent]", Play.Do ("wait 0.1"));
		game.hp = 20;
		Assert.Contains ("slider HealthBar: 20 [Below50Percent, Below25Percent]", Play.Do ("wait 0.1"));
		game.hp = 0;
		Assert.Contains ("slider HealthBar: 0 [Below50Percent, Below25Percent, Dead]", Play.Do ("wait 0.1"));
	}

	[Fact]
	public void ThreeFingersPauseAndResume () {
		GameManager game = Play.Launch ("NormalButton");
		Target cube = Object.FindObjectsOfType<Target> ()[0];
		// The pause page has Resume, Options and Main Menu but no Restart.
		string screen = Play.Do ("wait 0.5", "tap 10 10 20 20 30 30");
		Assert.True (game.paused);
		Assert.Contains ("text DifficultyText: Difficulté Actuelle : Normal\ntext PauseText: Pause", screen);
		Assert.Contains ("button ResumeButton", screen);
		Assert.Contains ("button OptionsButton", screen);
		Assert.Contains ("button MainMenuButton", screen);
		Assert.DoesNotContain ("RestartButton", screen);
		int cubes = Object.FindObjectsOfType<Target> ().Length;
		Vector3 frozen = cube.transform.position;
		// During four seconds of pause the cube does not move and no cube is spawned; after Resume
		// it moves again.
		Play.Do ("wait 4");
		Assert.Equal (frozen, cube.transform.position);
		Assert.Equal (cubes, Object.FindObjectsOfType<Target> ().Length);
		screen = Play.Do ("click ResumeButton", "wait 0.2");
		Assert.False (game.paused);
		Assert.DoesNotContain ("PauseText", screen);
		Assert.NotEqual (frozen, cube.transform.position);
	}

	[Fact]
	public void ToddlerPauseFollowsTheSavedToggle () {
		string folder = Play.Start ();
		// With the toddler pause toggle saved off, a Toddler game ignores three taps while an Easy
		// game still pauses; a new folder has the toggle on, so Toddler pauses again.
		Play.Do ("wait 1.1", "click OptionsButton", "wait 1.1", "click ToddlerPauseToggle", "click BackButton");
		GameManager game = Play.Launch ("ToddlerButton", folder);
		Play.Do ("tap 10 10 20 20 30 30");
		Assert.False (game.paused);
		game = Play.Launch ("EasyButton", folder);
		Play.Do ("tap 10 10 20 20 30 30");
		Assert.True (game.paused);

		game = Play.Launch ("ToddlerButton");
		Play.Do ("tap 10 10 20 20 30 30");
		Assert.True (game.paused);
	}

	[Fact]
	public void HealthAtZeroEndsTheRoundWithTheReportAndSavesTheRecord () {
		string folder = Play.Start ();
		GameManager game = Play.Launch ("EasyButton", folder);
		Play.Quiet ();
		Play.Tap (Play.Spawn ("RegularCube", 0, 0));
		// With hp at 10, one Easy BadCube ends the round, so the RegularCube tapped after it adds
		// nothing and the score stays 10.
		game.hp = 10;
		Play.Tap (Play.Spawn ("BadCube", 3, 0));
		Play.Tap (Play.Spawn ("RegularCube", -3, 0));
		string screen = Play.Do ("wait 2");
		Assert.Equal ((true, 10), (game.gameOver, game.score));
		Assert.Contains ("text HighscoreText: High-score: 10\ntext DifficultyText: Difficulté Actuelle : Facile\ntext GameOverText: Partie terminée\ntext NewRecord", screen);
		Assert.Equal (new[] { "RestartButton", "MainMenuButton" }, Object.FindObjectsOfType<Button> ().Select (b => b.name));
		float pitch = MusicManager.instance.GetComponent<AudioSource> ().pitch;
		// At game over the music slows to a pitch between 0.5 and 0.9 and keeps dropping.
		Assert.InRange (pitch, 0.5f, 0.9f);
		Assert.True (Play.Do ("wait 1") != null && MusicManager.instance.GetComponent<AudioSource> ().pitch < pitch);
		SaveLoad.Load (0);
		// The Easy record is kept in the second of the four slots.
		Assert.Equal (new[] { 0, 10, 0, 0 }, SaveLoad.savedHighScores);

		// Restart resets hp to 100 and score to 0 and hides the buttons.
		screen = Play.Do ("click RestartButton");
		Assert.Equal ((false, 100, 0), (game.gameOver, game.hp, game.score));
		Assert.DoesNotContain ("button", screen);
		// A score of 5 is under the record of 10, so no NewRecord line appears.
		game.score = 5;
		game.hp = 0;
		screen = Play.Do ("wait 0.5");
		Assert.DoesNotContain ("NewRecord", screen);
		Assert.Contains ("High-score: 10", screen);
		Play.Do ("click RestartButton");
		game.score = 80;
		Play.Do ("wait 0.1");
		game.hp = 0;
		Play.Do ("wait 0.5");
		// The first screen line, past its seven-character prefix, names the scene that Main Menu
		// loads.
		Assert.Equal ("Main Menu", Play.Do ("click MainMenuButton").Split ('\n')[0].Substring (7));
		Play.Do ("wait 1.1", "click PlayButton", "click EasyButton", "click GoButton");
		// The record of 80 set after a restart is saved and shown when a new game starts.
		Assert.Equal ("High-score: 80", Play.Game.highscoreTextUI.GetComponent<Text> ().text);
		Assert.Equal (new[] { 0, 80, 0, 0 }, SaveLoad.savedHighScores);
	}
}
