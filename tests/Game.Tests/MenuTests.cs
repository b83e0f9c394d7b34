/*
 * Checks the main menu of a fresh run: the save file and defaults written on first start, the
 * title shown before the buttons, the difficulty and Go sub-menus, the learn, options and credits
 * pages, how each difficulty sets up the game scene, and options surviving a restart in the same
 * save folder.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	[Fact]
	public void FirstStartSavesDefaultsAndShowsTitleThenStartButtons () {
		string folder = Play.Start ();
		// A first start writes saveScore.pcs into the new temporary folder, with four zero high
		// scores; PlayTests shows that the second slot holds Easy.
		Assert.True (File.Exists (Path.Combine (folder, "saveScore.pcs")));
		Assert.Equal (new[] { 0, 0, 0, 0 }, SaveLoad.savedHighScoresList);
		string screen = Commands.Show ();
		Assert.Contains ("text Title:", screen);
		// The tip shown is taken from the Tip component's own list.
		Assert.Contains (Play.Find<Text> ("Tip").text, Play.Find<Tip> ("Tip").tips);
		Assert.Contains ("menu cube spinning", screen);
		// Until the first wait, only the title, tip and spinning cube are shown.
		Assert.DoesNotContain ("button", screen);

		screen = Play.Do ("wait 1.1");
		foreach (string button in new[] { "PlayButton", "LearnButton", "OptionsButton", "CreditsButton" }) {
			Assert.Contains ("button " + button, screen);
		}
		screen = Play.Do ("click OptionsButton", "wait 1.1");
		// Defaults: all three toggles on, music volume 0.5, sound volume 1, song Sunlight.
		Assert.Contains ("toggle MusicToggle: on\ntoggle SoundToggle: on\ntoggle ToddlerPauseToggle: on", screen);
		Assert.Contains ("slider MusicVolume: 0.5\nslider SoundVolume: 1", screen);
		Assert.Contains ("text SongCurrentlyPlaying: Chanson Actuelle : Sunlight", screen);

		// Play.Start with the same folder begins a new run, so the changed toddler toggle, volume
		// and song can only come from what Back saved.
		Play.Do ("click ToddlerPauseToggle", "slide MusicVolume 0.2", "click ChangeSongButton", "click BackButton");
		Play.Start (folder);
		screen = Play.Do ("wait 1.1", "click OptionsButton", "wait 1.1");
		Assert.Contains ("toggle ToddlerPauseToggle: off", screen);
		Assert.Contains ("slider MusicVolume: 0.2", screen);
		Assert.Contains ("Chanson Actuelle : Space Strings", screen);
		Assert.Contains ("music: Space Strings, volume 0.2", screen);
	}

	[Fact]
	public void EachLevelAndPageOpensAndCloses () {
		Play.Start ();
		// A click on a button that is not shown is refused, and the refusal is returned in place
		// of the screen.
		Assert.Equal ("refused: GoButton is not shown", Play.Do ("wait 1.1", "click GoButton"));
		string screen = Play.Do ("click PlayButton");
		Assert.Contains ("button HardButton", screen);
		Assert.Contains ("button DifficultyBackButton", screen);
		Assert.DoesNotContain ("button PlayButton", screen);
		Assert.Contains ("button PlayButton", Play.Do ("click DifficultyBackButton"));
		screen = Play.Do ("click PlayButton", "click EasyButton");
		Assert.Contains ("button GoButton", screen);
		Assert.DoesNotContain ("button EasyButton", screen);
		screen = Play.Do ("click GoBackButton");
		Assert.Contains ("button EasyButton", screen);
		Assert.DoesNotContain ("button GoButton", screen);
		Play.Do ("click DifficultyBackButton");

		(string button, string shows, string backAt)[] pages = {
			("LearnButton", "text Description:", "local (-365, 360)"),
			("OptionsButton", "toggle MusicToggle", "local (0, 360)")
		};
		// Opening a page hides the buttons and title at once and shows the page after the wait;
		// Back brings the title and spinning cube back at once and the buttons after another wait.
		foreach (var page in pages) {
			screen = Play.Do ("click " + page.button);
			Assert.DoesNotContain ("button", screen);
			Assert.DoesNotContain ("text Title", screen);
			screen = Play.Do ("wait 1.1");
			Assert.Contains (page.shows, screen);
			Assert.Contains ("button BackButton \"Retour\" at", screen);
			Assert.Contains (page.backAt, screen);
			screen = Play.Do ("click BackButton");
			Assert.DoesNotContain (page.shows, screen);
			Assert.Contains ("text Title", screen);
			Assert.Contains ("menu cube spinning", screen);
			Assert.Contains ("button PlayButton", Play.Do ("wait 1.1"));
		}
		// On the learn page's second page the back button sits lower, at local (-365, 310) instead
		// of (-365, 360).
		Assert.Contains ("local (-365, 310)", Play.Do ("click LearnButton", "wait 1.1", "click LearnUIButton"));
		Play.Do ("click BackButton", "wait 1.1");

		// The page is set by hand to "shop" and the menu hidden, with no button clicked; after the
		// wait neither buttons nor title may show.
		MenuManager menu = Play.Find<MenuManager> ("MenuCube");
		menu.SetPageToActivate ("shop");
		menu.DeactivateAllButtons ();
		menu.HideMainMenuElements ();
		screen = Play.Do ("wait 1.1");
		Assert.DoesNotContain ("button", screen);
		Assert.DoesNotContain ("text Title", screen);
	}

	[Fact]
	public void DifficultySetsDamageAndSpawnMinimumAndLabelsTheGame () {
		(string button, float damage, float minimum, string label)[] levels = {
			("ToddlerButton", 0, 2.5f, "Bambin"), ("EasyButton", 1, 2, "Facile"), ("NormalButton", 1.5f, 1.5f, "Normal"), ("HardButton", 2, 1.2f, "Difficile")
		};
		// Each level is launched in a fresh run; Toddler, for example, must give damage multiplier
		// 0, a spawn minimum of 2.5 and the label Bambin.
		foreach (var level in levels) {
			GameManager game = Play.Launch (level.button);
			Assert.Equal ("Main", Application.loadedLevelName);
			Assert.Equal (level.damage, game.damageMultiplier);
			Assert.Equal (level.minimum, game.GetComponent<TargetSpawning> ().minimumSpawnTimeIntervals);
			Assert.Equal ("Difficulté Actuelle : " + level.label, game.difficultyTextUI.GetComponent<Text> ().text);
		}
	}

	[Fact]
	public void CreditsPageOpensAndCloses () {
		Play.Start ();
		string screen = Play.Do ("wait 1.1", "click CreditsButton", "wait 1.1");
		Assert.Contains ("text Credits: Crédits", screen);
		// Screen (640, 720) is the top centre of the 1280 by 720 screen, matching local (0, 360),
		// which is half the height above the centre.
		Assert.Contains ("button BackButton \"Retour\" at (640, 720) local (0, 360)", screen);
		Assert.DoesNotContain ("text Credits", Play.Do ("click BackButton"));
	}
}
