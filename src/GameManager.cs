using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Game manager that controls the game, pause, and game over screens.
/// </summary>
[System.Serializable]
public class GameManager : MonoBehaviour {

	// Score and health
	public int score = 0;				// Score value.
	/// <summary>
	/// Best score for the current difficulty only; mirrored into highscores at the index
	/// gameDifficulty.
	/// </summary>
	public int highscore;				// High-score value.
	[HideInInspector]
	public int[] highscores = new int[4];// Array of high-score values.
	public int hp = 100;				// Health value.
	public int maxHP = 100;				// Max health value.
	/// <summary>
	/// Damage is taken from the shield first; the remainder goes to health in
	/// AdjustHealthAndShield.
	/// </summary>
	public int shield = 0;				// Shield value (reaches 0 before health).
	public int maxShield = 100;			// Max shield value.

	// Difficulty & Gameplay Tweaks
	[HideInInspector]
	public int gameDifficulty;			// Current game difficulty integer value.
	public float damageMultiplier = 2f;	// Damage multiplier.

	// UI Elements
	public GameObject gameOverTextUI;	// Game over text.
	public GameObject pauseTextUI;		// Pause text.
	public GameObject faderUI;			// UI Fader.
	public GameObject scoreTextUI;		// Current score UI.
	public GameObject HUD;				// Head up display.
	public GameObject healthBarUI;		// Health bar.
	public GameObject shieldBarUI;		// Shield bar.
	public GameObject floatyText;       // Text that floats when an inanimate object is hit.
	public GameObject highscoreTextUI;  // High-score text.
	public GameObject difficultyTextUI; // Difficulty text.
	public Animator newHighscoreAnim;   // New high-score animator.

	GameObject[] optionsPageElements;   // Reference to all options page elements.

	// Music & Sounds
	AudioSource music;					// Music playing during gameplay.

	// Object & Scripts
	public Net net;						// Reference to net.
	Target targetHit;					// Reference to target.
	Animator scoreTextAnim;				// Score text animator.
	Animator faderAnim;					// Fader animator.
	Animator gameOverTextAnim;			// Game over text animator.
	Animator pauseTextAnim;				// Pause text animator.
	Animator highscoreTextAnim;			// High-score text animator.
	Button[] hudButtons;				// Reference to all HUD buttons.
	Slider healthBar;					// Health bar.
	Slider shieldBar;					// Shield bar.
	Animator healthBarAnim;				// Health & shield bar animator.
	TargetSpawning targetSpawningScript;// Target spawning script reference.
	SettingsManager settingsManager;	// Settings manager script reference.


	// UI Reference
	Text scoreText;						// Current score.
	Text highscoreText;					// High-score.

	// Input Touch Instances
	Ray ray;							// Touch ray.
	RaycastHit hit;						// Touch raycast.
	Touch touch, touch2;				// Touch from

	// Boolean variables
	public bool gameOver = false;		// Whether it's game over or not.
	public bool paused = false;			// Whether the game is paused or not.
	public bool setTimerDifference = false;		// Only applicable when screen is not default size (1280 x 720).
	bool newHighscoreFlag = false;		// Was there a new highscore in this playthrough?
	bool saved = false;					// The score variables on the last playthrough are saved.
	bool allowToddlerPause = false;		// Should Toddler Mode allow pausing?
	bool optionsPageActive = false;		// Is the options page active currently?

	/// <summary>
	/// Cleared and filled again on each save, so it holds one score per difficulty.
	/// </summary>
	List<int> highScoresToSave = new List<int>();		// Temporary array of high-scores being

	void Awake () {
		score = 0;	// setting the default score at the beginning of the playthrough to 0.
		hp = 100;	// setting the default health at the beginning of the playthrough to 100.

		optionsPageElements = GameObject.FindGameObjectsWithTag("OptionsPageElement");
		music = GameObject.FindGameObjectWithTag ("MusicManager").GetComponent<AudioSource> ();
		scoreTextAnim = scoreTextUI.GetComponent<Animator> ();
		scoreText = scoreTextUI.GetComponent<Text> ();
		highscoreTextAnim = highscoreTextUI.GetComponent<Animator> ();
		highscoreText = highscoreTextUI.GetComponent<Text> ();
		faderAnim = faderUI.GetComponent<Animator> ();
		gameOverTextAnim = gameOverTextUI.GetComponent<Animator> ();
		targetSpawningScript = GetComponent<TargetSpawning> ();
		hudButtons = HUD.GetComponentsInChildren<Button> ();
		healthBar = healthBarUI.GetComponent<Slider> ();
		shieldBar = shieldBarUI.GetComponent<Slider> ();
		healthBarAnim = healthBarUI.GetComponent<Animator> ();
		pauseTextAnim = pauseTextUI.GetComponent<Animator> ();
		settingsManager = GameObject.FindGameObjectWithTag ("SettingsManager").GetComponent<SettingsManager> ();

		// Needs DifficultySetter.instance already set, as it is when it survives from the main
		// menu.
		damageMultiplier = DifficultySetter.instance.damageMultiplier;
		gameDifficulty = DifficultySetter.instance.gameDifficulty;

		pauseTextUI.SetActive (false);

		for (int i = 0; i < hudButtons.Length; i++) {
			hudButtons [i].gameObject.SetActive(false);
		}

		// References must be set before settings load, and options are hidden only after, so the
		// saved toddler pause setting can be read.
		settingsManager.SetReferences ();
		settingsManager.LoadSettings ();
		DeactivateOptionsPage ();

		// The label is built once here and only shown on pause or game over.
		difficultyTextUI.GetComponent<Text> ().text = "Difficulté Actuelle : ";

		switch (gameDifficulty) {
		case 0: 
			difficultyTextUI.GetComponent<Text>().text += "Bambin";
			break;
		case 1:
			difficultyTextUI.GetComponent<Text>().text += "Facile";
			break;
		case 2: 
			difficultyTextUI.GetComponent<Text>().text += "Normal";
			break;
		case 3:
			difficultyTextUI.GetComponent<Text>().text += "Difficile";
			break;
		}

		difficultyTextUI.gameObject.SetActive (false);
	}

	void Start () {
		// Loads the highscores from the saved version of the highscores.
		SaveLoad.Load (0);
		highscores = SaveLoad.savedHighScores;
		for (int i = 0; i < highscores.Length; i++) {
			// Picks the stored best for the current difficulty; an index outside the array leaves
			// highscore at 0.
			if (i == gameDifficulty) {
				highscore = highscores [i];
			}
		}

		SaveLoad.Load (1);
		// The third saved setting decides whether a three-finger tap can pause on toddler
		// difficulty.
		allowToddlerPause = SaveLoad.savedSettings1 [2];
	}

	void Update () {
		// Health at or below zero ends the round; checked before the bars update so the Dead state
		// shows in the same frame.
		if (hp <= 0) {
			gameOver = true;
		}

		UpdateHealthAndShield();

		if (gameOver == true) {
			// The saved flag keeps the save to once per game over; GameRestart clears it.
			if (saved == false) {
				Save ();
				saved = true;
			}
			GameOver();
		}
		else {
			music.pitch = Mathf.Lerp (music.pitch, 1, 0.04f);
		}
		CheckInput ();
		// Game over overrides pause, so a pause set in the same frame is cleared.
		if (paused == true && gameOver == true) {
			paused = false;
		}
		if (gameDifficulty == 0) {
			scoreText.gameObject.SetActive(false);
			highscoreText.gameObject.SetActive(false);
		}

		// Updating the best live lets the display and the saved array show a new record during
		// play.
		if (score > highscore) {
			highscore = score;
			newHighscoreFlag = true;
		}

		scoreText.text = "Score: " + score;
		for (int i = 0; i < highscores.Length; i++) {
			if (i == gameDifficulty) {
				highscores[i] = highscore;
				highscoreText.text = "High-score: " + highscore;
			}
		}
	}

	/// <summary>
	/// Saves current high-scores.
	/// </summary>
	void Save () {
		highScoresToSave.Clear ();
		for (int i = 0; i < highscores.Length; i++) {

			highScoresToSave.Add(highscores[i]);

		}

		SaveLoad.savedHighScoresList = highScoresToSave;
		SaveLoad.Save ();
	}
	
	/// <summary>
	/// Behavior of clicking a target.
	/// </summary>
	/// <param name="ray">Variable containing ray of touch.</param>
	void ClickTargets (Ray ray) {
		// Only objects on layer 8 count as targets.
		if (Physics.Raycast (ray, out hit) && hit.collider.gameObject.layer == 8) {
			targetHit = hit.collider.gameObject.GetComponent<Target>();
			DestroyTarget (targetHit, floatyText);
		}
	}

	/// <summary>
	/// Checks for input and what to acquire from the input such
	/// as how many input instances, where the touch are, and what it's touching.
	/// </summary>
	void CheckInput () {
		// Two touches hit two targets; a third finger pauses instead.
		if (Input.touches.Length > 0) {
			touch = Input.touches[0];
			switch (Input.touches.Length) {
			case 0:
				break;
			case 1:
				touch = Input.touches[0];
				break;
			case 2:
				touch = Input.touches[0];
				touch2 = Input.touches[1];
				break;
			case 3:
				// Toddler difficulty pauses only when the saved setting allows it; other
				// difficulties always can.
				if (!paused && !gameOver) {
					if (gameDifficulty == 0 && allowToddlerPause) {
						paused = true;
					}
					else if (gameDifficulty != 0) {
						paused = true;
					}
				}
				break;
			}

			// Time pause
			if (paused == true) {
				GamePaused ();
			}
	
			// While there is no pause or game over, the first touch of this frame clicks, so a
			// three-finger frame that does not pause clicks where its first finger is.
			if (paused != true && gameOver != true) {
	
				// If the touch is the left button.
				ray = Camera.main.ScreenPointToRay (touch.position);
				ClickTargets (ray);
	
				// If there are two touches, detect two touches.
				if (Input.touches.Length == 2) {
					Ray secondRay = Camera.main.ScreenPointToRay (touch2.position);
					ClickTargets (secondRay);
				}
	
			}
		}

	}
	
	/// <summary>
	/// Adjust the player's health and shield by a certain value.
	/// Damage affects both health and shield.
	/// </summary>
	/// <param name="num">How much to increment the health and shield.</param>
	/// <param name="affectsShield">Does this effect the shield? Used for damage only. Leave this disabled otherwise.</param>
	public void AdjustHealthAndShield (int num, bool affectsShield) {
		// Shield absorbs damage first. Shield 20 hit by -50 leaves shield 0 and sends -30 to
		// health.
		int shieldToHealth = 0; // Used for applying shield damage leftovers into the health.

		if (affectsShield) {
			shield += num;
			
			// Applies shield damage leftovers into the health.
			if (shield < 0) {
				shieldToHealth = shield;
				shield = 0;
				hp += shieldToHealth;
			}
		} else {
			// Healing skips the shield, and health above max is cut back in UpdateHealthAndShield.
			hp += num;
		}
		
		// Screen flashes red when player is hurt.
		if (num < 0) {
			faderAnim.SetTrigger("Hurt");
		}
	}

	/// <summary>
	/// Updates health and shield.
	/// </summary>
	void UpdateHealthAndShield () {
		// Prevents exceeding the maximum health.
		if (hp > maxHP) { 
			hp = maxHP;
		}
		
		healthBar.value = hp;
		
		// Prevents exceeding the maximum shield.
		if (shield > maxShield) {
			shield = maxShield;
		}
		
		shieldBar.value = shield;
		
		// Health bar that flashes red below 50% of full health.
		if (hp < maxHP / 2) {
			healthBarAnim.SetBool ("Below50Percent", true);
		} else {
			healthBarAnim.SetBool ("Below50Percent", false);
		}
		
		// Health bar that flashes red below 25% of full health.
		if (hp < maxHP / 4) {
			healthBarAnim.SetBool ("Below25Percent", true);
		} else {
			healthBarAnim.SetBool ("Below25Percent", false);
		}
		
		// Health bar that goes gray when health is 0 or below.
		if (hp <= 0) {
			healthBarAnim.SetBool("Dead", true);
		} else {
			healthBarAnim.SetBool ("Dead", false);
		}
	}

	/// <summary>
	/// Generates the floaty text when the player clicks on a inanimate object like a cube.
	/// </summary>
	/// <param name="textColor">Text color.</param>
	/// <param name="message">Text message.</param>
	public void GenerateFloatyText (GameObject textToInstantiate, Vector3 whereToInstantiate, Color textColor, float positionMultiplier, string message) {
		// Created as a child of the HUD, so the position is in screen space; positionMultiplier
		// moves it up or down so several texts do not overlap.
		GameObject floatyTextInstance = Instantiate (textToInstantiate, whereToInstantiate, Quaternion.identity) as GameObject;
		floatyTextInstance.transform.SetParent(HUD.transform);
		floatyTextInstance.transform.position += Vector3.up * positionMultiplier;
		Text textInstance = floatyTextInstance.GetComponent<Text> ();
		textInstance.color = textColor;
		textInstance.text = message;
	}

	/// <summary>
	/// Destroy a target. Mostly inanimate objects like cubes.
	/// </summary>
	public void DestroyTarget (Target targetHit, GameObject floatyText) {

		// Dead targets are ignored, so a target is counted once even if a touch and an explosion
		// both reach it.
		if (!targetHit.isDead) {
			// Toddler difficulty adds no score.
			if (gameDifficulty != 0) {
				score += targetHit.scoreValue;
			}
			
			// Heal cubes skip damage. A damageValue of -10 at multiplier 1.5 takes 15 and the text
			// shows -15; the cast toward zero can make the damage one less than the text.
			if (targetHit.tag != "HealCube") {
				AdjustHealthAndShield((int)(targetHit.damageValue * damageMultiplier), true);
				if (targetHit.damageValue * damageMultiplier != 0) {
					GenerateFloatyText(floatyText, Camera.main.WorldToScreenPoint(targetHit.transform.position), Color.black, -10, "" + 
					                   targetHit.damageValue*damageMultiplier);
				}
			}
			
			// Healing goes straight to health; shield gain goes through the shield path so any
			// negative shieldValue would act like damage.
			AdjustHealthAndShield(targetHit.healValue, false);
			AdjustHealthAndShield(targetHit.shieldValue, true);
			
			if (targetHit.healValue > 0) {
				GenerateFloatyText(floatyText, Camera.main.WorldToScreenPoint(targetHit.transform.position), Color.yellow, 15, "+" + 
				                   targetHit.healValue);
			}
			
			if (targetHit.scoreValue > 0) {
				GenerateFloatyText(floatyText, Camera.main.WorldToScreenPoint(targetHit.transform.position), Color.white, 0, "+" + 
				                   targetHit.scoreValue);
				scoreTextAnim.SetTrigger("AddScore");
			}
			
			if (targetHit.shieldValue > 0) {
				GenerateFloatyText(floatyText, Camera.main.WorldToScreenPoint(targetHit.transform.position), new Color32(170, 170, 170, 255), 0, "+" + 
				                   targetHit.shieldValue);
			}
			
			// Set last so the explosion collider on this cube turns on only after its effects are
			// applied.
			targetHit.isDead = true;
		}
	}

	/// <summary>
	/// Game over screen with a report card,
	/// containing the score and high-score.
	/// Also contains buttons in the UI.
	/// </summary>
	void GameOver () {
		// Called every frame during game over; the pitch eases toward half speed.
		targetSpawningScript.enabled = false;
		difficultyTextUI.gameObject.SetActive (true);
		music.pitch = Mathf.Lerp (music.pitch, .5f, 0.01f);
		faderAnim.SetBool ("FadeToBlack", true);
		
		if (gameDifficulty != 0) {
			scoreTextAnim.SetBool ("GameOver", true);
			highscoreTextAnim.SetBool ("GameOver", true);
			highscoreText.alignment = TextAnchor.UpperCenter;
			
			if (newHighscoreFlag == true) {
				newHighscoreAnim.SetBool ("GameOver", true);
			}
		}

		gameOverTextAnim.SetBool ("GameOver", true);
		for (int i = 0; i < hudButtons.Length; i++) {
			hudButtons[i].gameObject.SetActive(true);
			// Shows only the buttons that are not named in the cases below.
			switch (hudButtons[i].name) {
			case "RestoreDefaultsButton":
				if (hudButtons[i].gameObject.active) {
					hudButtons[i].gameObject.SetActive(false);
				}
				break;
			case "ChangeSongButton":
				if (hudButtons[i].gameObject.active) {
					hudButtons[i].gameObject.SetActive(false);
				}
				break;
			case "BackButton":
				if (hudButtons[i].gameObject.active) {
					hudButtons[i].gameObject.SetActive(false);
				}
				break;
			case "ResumeButton":
				if (hudButtons[i].gameObject.active) {
					hudButtons[i].gameObject.SetActive(false);
				}
				break;
			case "OptionsButton":
				if (hudButtons[i].gameObject.active) {
					hudButtons[i].gameObject.SetActive(false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Controls the UI when the game is set to pause.
	/// </summary>
	void GamePaused () {

		if (!optionsPageActive) {
			difficultyTextUI.SetActive (true);
			pauseTextUI.SetActive (true);
			pauseTextAnim.SetBool ("Paused", true);
		}

		faderAnim.SetBool ("FadeToBlack", true);

		if (!optionsPageActive) {
			for (int i = 0; i < hudButtons.Length; i++) {
				hudButtons [i].gameObject.SetActive (true);

				// The restart button is found by its label text, so renaming that text will show
				// it during pause.
				if (hudButtons [i].GetComponentInChildren<Text>().text == "Recommencer") {
					hudButtons [i].gameObject.SetActive (false);
				}
				if (hudButtons [i].name == "ChangeSongButton") {
					hudButtons [i].gameObject.SetActive (false);
				}
				if (hudButtons [i].name == "RestoreDefaultsButton") {
					hudButtons [i].gameObject.SetActive (false);
				}
				if (hudButtons [i].name == "BackButton") {
					hudButtons [i].gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Unpause the game if it's paused.
	/// </summary>
	public void GameResume () {
		pauseTextAnim.SetBool ("Paused", false);
		faderAnim.SetBool ("FadeToBlack", false);
		pauseTextUI.SetActive (false);
		difficultyTextUI.SetActive (false);
		paused = false;
	}
	
	/// <summary>
	/// Restart the game.
	/// </summary>
	public void GameRestart () {
		gameOverTextAnim.SetBool ("GameOver", false);
		gameOverTextAnim.SetTrigger ("GameStart");
		
		if (gameDifficulty != 0) {
			scoreTextAnim.SetBool ("GameOver", false);
			highscoreTextAnim.SetBool ("GameOver", false);
			highscoreText.alignment = TextAnchor.UpperRight;
			
			if (newHighscoreFlag == true) {
				newHighscoreAnim.SetBool ("GameOver", false);
			}
		}
		
		faderAnim.SetBool ("FadeToBlack", false);
		healthBarAnim.SetTrigger ("Restart");
		faderAnim.ResetTrigger ("Hurt");
		
		gameOver = false;
		hp = maxHP;
		score = 0;
		newHighscoreFlag = false;
		saved = false;
		difficultyTextUI.SetActive (false);

		targetSpawningScript.enabled = true;
	}

	/// <summary>
	/// Return to the main menu.
	/// </summary>
	public void ReturnToMainMenu () {
		// The scene name must match the one in the build settings.
		Application.LoadLevel ("Main Menu");
	}

	/// <summary>
	/// Plays the click sound effect.
	/// </summary>
	public void PlayClickSound () {
		SoundManager.instance.PlayAudio (SoundManager.instance.click);
	}

	/// <summary>
	/// Deactivate all HUD buttons. Usually used for showing options page.
	/// </summary>
	public void DeactivateButtons () {
		for (int i = 0; i < hudButtons.Length; i++) {
			if (hudButtons[i].IsActive()) {
				hudButtons[i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Activates the options page.
	/// </summary>
	public void ActivateOptionsPage () {
		// Set first so GamePaused, still running while paused, does not show the pause text and
		// buttons again.
		optionsPageActive = true;

		healthBar.gameObject.SetActive (false);
		shieldBar.gameObject.SetActive (false);

		DeactivateButtons ();

		for (int i = 0; i < optionsPageElements.Length; i++) {
			optionsPageElements[i].gameObject.SetActive(true);
		}

		// Activate the back, change song, and restore defaults button only.
		for (int i = 0; i < hudButtons.Length; i++) {
			if (hudButtons[i].name == "BackButton") {
				hudButtons[i].gameObject.SetActive (true);
			}
			if (hudButtons[i].name == "ChangeSongButton") {
				hudButtons[i].gameObject.SetActive (true);
			}
			if (hudButtons[i].name == "RestoreDefaultsButton") {
				hudButtons[i].gameObject.SetActive (true);
			}
		}

		scoreText.gameObject.SetActive (false);
		highscoreText.gameObject.SetActive (false);
		pauseTextUI.gameObject.SetActive (false);
		difficultyTextUI.SetActive (false);
	}

	/// <summary>
	/// Deactivates the options page.
	/// </summary>
	public void DeactivateOptionsPage () {

		// Deactivate all options page elements and load the current settings from save.
		for (int i = 0; i < optionsPageElements.Length; i++) {
			if (optionsPageElements[i].active) {
				optionsPageElements[i].gameObject.SetActive(false);
			}
		}
		// Reloads the saved settings, so changes not saved are dropped from the toddler pause
		// flag.
		SaveLoad.Load (1);
		allowToddlerPause = SaveLoad.savedSettings1 [2];

		scoreText.gameObject.SetActive (true);
		highscoreText.gameObject.SetActive (true);
		healthBar.gameObject.SetActive (true);
		shieldBar.gameObject.SetActive (true);

		optionsPageActive = false;
	}

	/// <summary>
	/// Saves the current settings.
	/// </summary>
	public void SaveSettings () {
		settingsManager.SaveSettings ();
	}

	/// <summary>
	/// Restores the default settings.
	/// </summary>
	public void RestoreDefaults () {
		settingsManager.RestoreDefaults ();
	}

	/// <summary>
	/// Changes the song. (indirectly)
	/// </summary>
	public void ChangeSong () {
		settingsManager.ChangeSong ();
	}
}
