/*
 * Checks the options page in the menu and in a paused game: toggles and sliders drive the music
 * and sound AudioSources, Back saves the settings that SaveLoad.Load (1) reads back, and Restore
 * Defaults resets them. Also checks the click and pop sounds and that the music, sound and
 * settings managers each stay a single instance across scene changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests {
	[Fact]
	public void MenuOptionsDriveTheSourcesAndSaveOnBack () {
		Play.Start ();
		Play.Do ("wait 1.1", "click OptionsButton", "wait 1.1");
		AudioSource music = MusicManager.instance.GetComponent<AudioSource> (), sound = SoundManager.instance.sound;
		// Turning music off must both disable the music source and stop it, and the page reports
		// that music is off.
		Assert.Contains ("text SongCurrentlyPlaying: La musique est désactivé", Play.Do ("click MusicToggle"));
		Assert.False (music.enabled || music.isPlaying);
		Assert.Contains ("text SongCurrentlyPlaying: Chanson Actuelle : Sunlight", Play.Do ("click MusicToggle"));
		Assert.True (music.isPlaying);
		// The two volumes and the sound toggle go straight to the sources' volume and enabled.
		Play.Do ("slide MusicVolume 0.2", "slide SoundVolume 0.4", "click SoundToggle");
		Assert.Equal ((0.2f, 0.4f, false), (music.volume, sound.volume, sound.enabled));
		// Changing song while music is off switches the toggle back on and plays the next song,
		// Space Strings; a second change wraps round to Sunlight.
		Play.Do ("click MusicToggle", "click ChangeSongButton");
		Assert.Equal (("Space Strings", true, true), (music.clip.name, music.isPlaying, Play.Find<Toggle> ("MusicToggle").isOn));
		Assert.Contains ("Chanson Actuelle : Sunlight", Play.Do ("click ChangeSongButton"));
		Play.Do ("click BackButton");
		// savedSettings0 holds the two volumes and savedSettings1 the music, sound and toddler
		// pause toggles, in the page's order, so turning sound off gives [true, false, true].
		SaveLoad.Load (1);
		Assert.Equal (new[] { 0.2f, 0.4f }, SaveLoad.savedSettings0);
		Assert.Equal (new[] { true, false, true }, SaveLoad.savedSettings1);

		Play.Do ("wait 1.1", "click OptionsButton", "wait 1.1", "click ChangeSongButton", "click RestoreDefaultsButton");
		Assert.Equal ((0.5f, 1f, true, "Sunlight"), (music.volume, sound.volume, sound.enabled, music.clip.name));
		SaveLoad.Load (1);
		Assert.Equal (new[] { 0.5f, 1f }, SaveLoad.savedSettings0);
		Assert.Equal (new[] { true, true, true }, SaveLoad.savedSettings1);
		// Restore Defaults also saves, setting the song index back to 0, which is Sunlight.
		Assert.Equal (0, SaveLoad.savedSettingsSong);
	}

	[Fact]
	public void GameOptionsUseTheKeptSettingsManagerAndReturnToPause () {
		Play.Launch ("EasyButton");
		// Three taps in one frame pause the game, and the pause page's Options button opens the
		// options over it.
		string screen = Play.Do ("tap 10 10 20 20 30 30", "click OptionsButton");
		Assert.Contains ("toggle MusicToggle: on", screen);
		Assert.Contains ("button BackButton", screen);
		Assert.Contains ("button ChangeSongButton", screen);
		Assert.Contains ("button RestoreDefaultsButton", screen);
		// While options are open, the HUD and pause elements stay hidden.
		foreach (string hidden in new[] { "HealthBar", "ShieldBar", "ScoreText", "PauseText", "ResumeButton" }) {
			Assert.DoesNotContain (hidden, screen);
		}
		// The manager's slider list holds only the two volume sliders, never the health or shield
		// bars.
		Assert.Equal (new[] { "MusicVolume", "SoundVolume" }, SettingsManager.instance.sliders.Select (slider => slider.name));
		AudioSource music = MusicManager.instance.GetComponent<AudioSource> ();
		Play.Do ("slide MusicVolume 0.3", "click ChangeSongButton");
		Assert.Equal ((0.3f, "Space Strings"), (music.volume, music.clip.name));
		screen = Play.Do ("click BackButton");
		Assert.Contains ("text PauseText: Pause", screen);
		Assert.Contains ("button ResumeButton", screen);
		Assert.Contains ("slider HealthBar", screen);
		SaveLoad.Load (1);
		// After Back in game, volume 0.3 and song index 1 (Space Strings) are saved.
		Assert.Equal ((0.3f, 1), (SaveLoad.savedSettings0[0], SaveLoad.savedSettingsSong));
		Play.Do ("click OptionsButton", "click RestoreDefaultsButton");
		Assert.Equal ((0.5f, "Sunlight"), (music.volume, music.clip.name));

		// The bars are shown and the health bar is moved under the HUD before SetReferences runs
		// again, yet the list must still hold only the two volume sliders.
		GameManager game = Play.Game;
		game.shieldBarUI.SetActive (true);
		game.healthBarUI.SetActive (true);
		game.healthBarUI.transform.SetParent (game.HUD.transform);
		SettingsManager.instance.SetReferences ();
		Assert.Equal (new[] { "MusicVolume", "SoundVolume" }, SettingsManager.instance.sliders.Select (slider => slider.name));
	}

	[Fact]
	public void ClicksAndPopsPlayTheirSoundsAndMusicPlaysItsClip () {
		Play.Start ();
		AudioSource sound = SoundManager.instance.sound, music = MusicManager.instance.GetComponent<AudioSource> ();
		Play.Do ("wait 1.1", "click PlayButton");
		Assert.Equal (("click", true), (sound.clip.name, sound.isPlaying));
		Play.Do ("click EasyButton", "click GoButton");
		// Quiet stops the waves so that the tapped cube is the only one making a pop.
		Play.Quiet ();
		Play.Tap (Play.Spawn ("RegularCube", 0, 0));
		Play.Do ("wait 0.5");
		Assert.Equal ("pop", sound.clip.name);
		// The pop's pitch varies, but only within 0.05 of 1.
		Assert.InRange (sound.pitch, 0.95f, 1.05f);
		AudioClip jingle = new AudioClip ("Jingle");
		// PlayAudio swaps the music source's clip and starts it.
		MusicManager.instance.PlayAudio (jingle);
		Assert.Equal ((jingle, true), (music.clip, music.isPlaying));
	}

	[Fact]
	public void ManagersAreKeptOnceAcrossScenes () {
		Play.Start ();
		Play.Do ("wait 1.1", "click OptionsButton", "wait 1.1", "slide MusicVolume 0.3", "click BackButton");
		MusicManager music = MusicManager.instance;
		SettingsManager settings = SettingsManager.instance;
		// Back in the main menu after a game, each manager exists once and is the same instance as
		// before, with the music still playing and the saved volume 0.3 shown.
		Play.Do ("wait 1.1", "click PlayButton", "click EasyButton", "click GoButton", "tap 10 10 20 20 30 30", "click MainMenuButton");
		Assert.Equal ("Main Menu", Application.loadedLevelName);
		Assert.Single (Object.FindObjectsOfType<MusicManager> ());
		Assert.Single (Object.FindObjectsOfType<SoundManager> ());
		Assert.Single (Object.FindObjectsOfType<SettingsManager> ());
		Assert.Same (music, MusicManager.instance);
		Assert.Same (settings, SettingsManager.instance);
		Assert.True (music.GetComponent<AudioSource> ().isPlaying);
		Assert.Contains ("slider MusicVolume: 0.3", Play.Do ("wait 1.1", "click OptionsButton", "wait 1.1"));
	}
}
