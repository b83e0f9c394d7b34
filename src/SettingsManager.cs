using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Persistent settings holder. It mirrors HUD toggles and sliders into arrays, applies them to the
/// music and sound sources, and saves them through SaveLoad.
/// </summary>
public class SettingsManager : MonoBehaviour {
	public GameObject HUD;

	public MusicManager musicManager;

	public Toggle[] toggles;

	public Slider[] sliders;

	public bool[] toggleSettings;
	public List<bool> toggleSettingsList = new List<bool>();

	public float[] volumeSettings;
	public List<float> volumeSettingsList = new List<float>();

    public List<Slider> sliderList = new List<Slider>();

    public Text songCurrentlyPlayingText;

    public AudioSource music;
    public AudioSource sound;

    public int songCurrentlyPlaying;

	bool restoringDefaults;

	public static SettingsManager instance;

	void Awake() {
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy(gameObject);
		}

		DontDestroyOnLoad (gameObject);

		SetReferences ();

        music.pitch = 1;
	}

	void Start () {
		LoadSettings();
	}

	/// <summary>
	/// Polling is suspended during RestoreDefaults so it does not mix old array values with the
	/// slider resets.
	/// </summary>
	void Update() {
		if (!restoringDefaults) {
			UpdateSettings();
		}
	}

	// Update Settings based on changes inside game
	void UpdateSettings() {
		// Update settings values to equal values set within game
		for (int i = 0; i < toggles.Length; i++) {
			toggleSettings[i] = toggles[i].isOn;
		}
		for (int i = 0; i < sliders.Length; i++) {
			switch (i) {
				case 0: 
					volumeSettings[i] = sliders[i].value; break;
				case 1:
					volumeSettings[i] = sliders[i].value; break;
			}
		}

        // Set music volume and disable/activate music based on musicToggle script
        music.volume = volumeSettings[0];

        if (toggleSettings[0]) {
            songCurrentlyPlayingText.text = "Chanson Actuelle : ";
            // Reassigned every frame; the clip only changes when the index changes, which is done
            // through ChangeSong.
            music.clip = musicManager.songs[songCurrentlyPlaying];

            switch(songCurrentlyPlaying) {
                case 0:
                    songCurrentlyPlayingText.text += "Sunlight";
                    break;

                case 1:
                    songCurrentlyPlayingText.text += "Space Strings";
                    break;
            }
        } else {
            songCurrentlyPlayingText.text = "La musique est désactivé";
        }

		// Check music toggle
		if (toggleSettings[0] && !music.enabled){
			music.enabled = true;
			music.Play();
		}
		else if (!toggleSettings[0] && music.enabled){
			music.enabled = false;
		}

		// Set sound volume and disable/activate sound based on soundToggle script
		sound.volume = volumeSettings[1];

		// Check sound toggle
		if (toggleSettings[1] && !sound.enabled) {
			sound.enabled = true;
		}
		else if (!toggleSettings[1] && sound.enabled) {
			sound.enabled = false;
		}
	}

    /// <summary>
    /// Steps to the next song and wraps to 0 after the last one. Turning the music toggle on
    /// ensures the new song is heard.
    /// </summary>
    public void ChangeSong() {
        songCurrentlyPlaying++;
        if (songCurrentlyPlaying > musicManager.songs.Length - 1) {
            songCurrentlyPlaying = 0;
        }

        toggles[0].isOn = true;

        music.clip = musicManager.songs[songCurrentlyPlaying];
        music.Play();
    }

	public void RestoreDefaults() {
		restoringDefaults = true;

		// The settings file is deleted first; SaveSettings below writes it again with the default
		// values.
		SaveLoad.Delete (1);

		for (int i = 0; i < toggles.Length; i++) {
			toggles[i].isOn = true;
		}

		for (int i = 0; i < sliders.Length; i++) {
			switch (i) {
				case 0:
					sliders[i].value = 0.5f; break;
				case 1:
					sliders[i].value = 1f; break;
			}
		}

        songCurrentlyPlaying = 0;

		UpdateSettings();
		SaveSettings();

		if (toggleSettings[0] && !music.isPlaying) {
			music.Play();
		}

		restoringDefaults = false;
	}

	// Save the new changes crafted by the user to SaveLoad script
	public void SaveSettings() {
		// Saves only while the first toggle component is enabled.
		if (toggles[0].enabled) {
			// Clear the lists from last time settings were saved
			SaveLoad.savedSettingsList0.Clear();
			SaveLoad.savedSettingsList1.Clear();
			toggleSettingsList.Clear();
			volumeSettingsList.Clear();

			// Add each element within the two settings arrays to their respective lists
			for (int i = 0; i < toggleSettings.Length; i++) {
				toggleSettingsList.Add(toggleSettings[i]);
			}
			for (int i = 0; i < volumeSettings.Length; i++) {
				volumeSettingsList.Add(volumeSettings[i]);
			}
			
			// Add the lists to the SaveLoad script
			SaveLoad.savedSettingsList0 = volumeSettingsList;
			SaveLoad.savedSettingsList1 = toggleSettingsList;
			SaveLoad.savedSettingsSong  = songCurrentlyPlaying;

			SaveLoad.Save();
		}
	}

	// Load settings from SaveLoad script
	public void LoadSettings() {
		// Check if settings are saved
		// If so, update variables and UI based on settings from last time user loaded game
		SaveLoad.Load (1);
		volumeSettings = SaveLoad.savedSettings0;
		toggleSettings = SaveLoad.savedSettings1;
        songCurrentlyPlaying = SaveLoad.savedSettingsSong;

		// GameObjects hold UI elements and variables store the value of those UI elements
		// Activates/Deactivates UI element visualization to match stored variable
		for (int i = 0; i < toggles.Length; i++) {
			toggles[i].isOn = toggleSettings[i];
		}

		// Update sliders to mimic the values stored in SaveLoad script
		for (int i = 0; i < sliders.Length; i++) {
			sliders[i].value = volumeSettings[i];
		}

		// Transports loaded values to game audio volumes
		music.volume = volumeSettings[0];
		sound.volume = volumeSettings[1];

		UpdateSettings();

		if (toggleSettings[0] && !music.isPlaying) {
			music.Play();
		}
	}

	public void SetReferences() {
        HUD = GameObject.FindGameObjectWithTag ("HUD");
        toggles = HUD.gameObject.GetComponentsInChildren<Toggle>();
		sliders = HUD.gameObject.GetComponentsInChildren<Slider>();
        musicManager = GameObject.FindGameObjectWithTag ("MusicManager").GetComponent<MusicManager>();
        music = GameObject.FindGameObjectWithTag ("MusicManager").GetComponent<AudioSource>();
        sound = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<AudioSource>();
        songCurrentlyPlayingText = GameObject.Find ("SongCurrentlyPlaying").GetComponent<Text>();

        // Removes the health and shield bars so that sliders hold only the volume controls, with
        // index 0 for music and 1 for sound.
        sliderList.Clear();

        for (int i = 0; i < sliders.Length; i++) {
            sliderList.Add (sliders[i]);
        }

        for (int i = sliderList.Count - 1; i >= 0; i--) {
            if (sliderList[i].name == "HealthBar") {
                // Going from the end, RemoveAt shifts only elements already checked.
                sliderList.RemoveAt(i);
            }
            else if (sliderList[i].name == "ShieldBar") {
                sliderList.RemoveAt(i);
            }
        }

        sliders = sliderList.ToArray();
	}
}
