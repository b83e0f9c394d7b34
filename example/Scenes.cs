// The host's part: builds the scenes "Main Menu" and "Main" with the objects, inspector values,
// button wiring and animation-clip events that the scene files would hold. Art and sound are
// blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// The kinds of cube: prefab name, tag, score, damage, heal, shield, the learn page's row and
	/// description.
	/// </summary>
	static readonly (string name, string tag, int score, int damage, int heal, int shield, int row, string description)[] kinds = {
		("RegularCube", "Cube", 10, 0, 0, 0, 0, "Cube bleu : touchez-le pour gagner 10 points."),
		("BadCube", "HurtCube", 0, -10, 0, 0, 0, "Cube rouge : ne le touchez pas, il vous blesse ! Dans le filet, il ne fait rien."),
		("SuperCube", "SuperCube", 30, 0, 0, 20, 0, "Cube doré : 30 points et 20 de bouclier."),
		("HealCube", "HealCube", 0, -10, 20, 0, 1, "Cube vert : touchez-le pour regagner 20 de santé ; dans le filet, il vous blesse."),
		("BlackCube", "BlackCube", 20, 0, 0, 0, 1, "Cube noir : s'il tombe dans le filet, il ne vous reste qu'un point de santé !"),
		("MagentaCube", "MagentaCube", 20, 0, 0, 0, 2, "Cube magenta : il explose au bout d'une ou deux secondes et détruit les cubes qu'il touche.")
	};

	/// <summary>
	/// Button reads this when each button is built, so each builder sets it before making any
	/// button; a button keeps the delegate in place at that moment.
	/// </summary>
	static Action clickSound;

	public static void Register () {
		// Host.Start and later level loads find builders by these names, so they must match
		// exactly.
		Host.Register ("Main Menu", MainMenu);
		Host.Register ("Main", MainScene);
	}

	static void MainMenu () {
		Camera ();
		GameObject music = Make ("MusicManager", "MusicManager");
		music.AddComponent<AudioSource> ();
		music.AddComponent<MusicManager> ().songs = new[] { new AudioClip ("Sunlight"), new AudioClip ("Space Strings") };
		GameObject sound = Make ("SoundManager", "SoundManager");
		sound.AddComponent<AudioSource> ();
		SoundManager soundManager = sound.AddComponent<SoundManager> ();
		soundManager.pop = new AudioClip ("pop");
		soundManager.click = new AudioClip ("click");
		Make ("SettingsManager", "SettingsManager").AddComponent<SettingsManager> ();
		DifficultySetter difficulty = Make ("DifficultySetter").AddComponent<DifficultySetter> ();

		LearnPageManager learn = Make ("LearnPageManager").AddComponent<LearnPageManager> ();
		// Left null until the MenuManager is added near the end; the lambdas capture the variable,
		// not its value, so by any click they reach the manager.
		MenuManager menu = null;
		clickSound = () => menu.PlayClickSound ();
		Transform canvas = Canvas ();
		// Canvas children are placed from its centre: the title's (0, 250) is the screen point
		// (640, 610).
		Animator title = Label ("Title", canvas, 0, 250, "Tape les cubes !").gameObject.AddComponent<Animator> ();
		Text tipText = Label ("Tip", canvas, 0, -320, "");
		tipText.gameObject.AddComponent<Tip> ().tips = new[] {
			"Touchez les cubes avant qu'ils ne tombent dans le filet.",
			"Évitez les cubes rouges : ils font mal !",
			"Touchez l'écran avec trois doigts pour mettre le jeu en pause.",
			"Les cubes verts redonnent de la santé."
		};
		Animator tip = tipText.gameObject.AddComponent<Animator> ();

		string[] pages = { "learn", "options", "credits" };
		string[][] start = { new[] { "PlayButton", "Jouer" }, new[] { "LearnButton", "Apprendre" }, new[] { "OptionsButton", "Options" }, new[] { "CreditsButton", "Crédits" } };
		Button (start[0][0], start[0][1], canvas, 0, 100, "StartButton", () => { menu.DeactivateAllButtons (); menu.ActivateDifficultyButtons (); });
		for (int i = 1; i < 4; i++) {
			// Copied in the loop body so each lambda keeps its own page; capturing i would give
			// every button the value 4 left after the loop.
			string page = pages[i - 1];
			// y = 100 - 70 * i puts the three page buttons at 30, -40 and -110, below Play at 100.
			Button (start[i][0], start[i][1], canvas, 0, 100 - 70 * i, "StartButton", () => {
				menu.SetPageToActivate (page);
				if (page == "learn") {
					learn.ChangeDefaultDescription (0);
				}
				menu.DeactivateAllButtons ();
				menu.HideMainMenuElements ();
			});
		}
		string[][] levels = { new[] { "ToddlerButton", "Bambin" }, new[] { "EasyButton", "Facile" }, new[] { "NormalButton", "Normal" }, new[] { "HardButton", "Difficile" } };
		for (int i = 0; i < 4; i++) {
			// A per-iteration copy of i, for the same reason as page; levels run 0 for Bambin to 3
			// for Difficile.
			int level = i;
			// These take the same four places as the start buttons; the tags "StartButton",
			// "DifficultyButton" and "GoButton" group each set.
			Button (levels[i][0], levels[i][1], canvas, 0, 100 - 70 * i, "DifficultyButton", () => {
				difficulty.SetDifficulty (level);
				menu.DeactivateAllButtons ();
				menu.ActivateGoButtons ();
			});
		}
		Button ("DifficultyBackButton", "Retour", canvas, 0, -200, "DifficultyButton", () => { menu.DeactivateAllButtons (); menu.ActivateStartButtons (); });
		Button ("GoButton", "C'est parti !", canvas, 0, 100, "GoButton", () => menu.LaunchGame ());
		Button ("GoBackButton", "Retour", canvas, 0, -200, "GoButton", () => { menu.DeactivateAllButtons (); menu.ActivateDifficultyButtons (); });
		// Settings are saved and every page closed whichever one is open, before the menu goes
		// back.
		Button ("BackButton", "Retour", canvas, 0, 360, "Untagged", () => {
			SettingsManager.instance.SaveSettings ();
			menu.DeactivateLearnPage ();
			menu.DeactivateLearnUIPage ();
			menu.DeactivateOptionsPage ();
			menu.DeactivateCreditsPage ();
			menu.DeactivateAllButtons ();
			menu.Back ();
		});
		// Both scenes build this same options page; only the song-change and restore actions
		// differ.
		OptionsPage (canvas, () => menu.ChangeSong (), () => menu.RestoreDefaults ());

		Text description = Label ("Description", canvas, 0, -240, "", "LearnPageElement");
		description.gameObject.AddComponent<LayoutElement> ();
		GameObject learnTarget = Make ("LearnTarget");
		GameObject cubes = Make ("LearnCubes", "LearnPageElement");
		foreach (var kind in kinds) {
			GameObject cube = Make (kind.name, "LearnPageCube", cubes.transform);
			cube.layer = 8;
			cube.AddComponent<BoxCollider> ();
			CubeSlide slide = cube.AddComponent<CubeSlide> ();
			slide.cubeDescription = kind.description;
			slide.row = kind.row;
			slide.targetTransform = learnTarget.transform;
			slide.learnPageManager = learn;
		}
		// LearnUIButton and LearnCubesButton share the point (500, -300).
		Button ("LearnUIButton", "L'écran de jeu", canvas, 500, -300, "LearnPageElement", () => { menu.ActivateLearnUIPage (); learn.ChangeDefaultDescription (1); });

		// The target's (0, 0) is the screen centre, (640, 360).
		RectTransform hudTarget = (RectTransform)UI ("HUDTarget", canvas, 0, 0).transform;
		string[][] hud = {
			new[] { "HealthInfo", "Santé", "Santé : à zéro, la partie est finie." },
			new[] { "ShieldInfo", "Bouclier", "Bouclier : il prend les coups avant la santé." },
			new[] { "ScoreInfo", "Score", "Score : vos points et votre meilleur score pour cette difficulté." },
			new[] { "PauseInfo", "Pause", "Pause : touchez l'écran avec trois doigts." }
		};
		foreach (string[] part in hud) {
			// Array.IndexOf gives each row its place: Health at y 250, Shield 190, Score 130,
			// Pause 70; each foreach iteration has its own part, so each handler passes its own
			// name.
			GameObject element = Button (part[0], part[1], canvas, -450, 250 - 60 * Array.IndexOf (hud, part), "LearnUIPageElement", () => learn.ClickHUD (part[0]));
			LearnHUDElement hudElement = element.AddComponent<LearnHUDElement> ();
			hudElement.hudDescription = part[2];
			hudElement.targetTransform = hudTarget;
			hudElement.learnPageManager = learn;
		}
		Button ("LearnCubesButton", "Les cubes", canvas, 500, -300, "Untagged", () => { menu.DeactivateLearnUIPage (); menu.ActivateLearnPage (); learn.ChangeDefaultDescription (0); });
		Label ("Credits", canvas, 0, 0, "Crédits : jeu et graphismes, l'équipe du jeu ; musique, Sunlight et Space Strings", "Credits");

		GameObject menuCube = Make ("MenuCube");
		menuCube.AddComponent<MenuTarget> ().rotateSpeed = new Vector3 (0.5f, 1, 0.25f);
		menuCube.AddComponent<Animator> ();
		// This completes what the earlier lambdas refer to; the fields set below are in place
		// before any Awake, since the host wakes the scene only after the builder returns.
		menu = menuCube.AddComponent<MenuManager> ();
		menu.menusCanvas = canvas.gameObject;
		menu.titleAnim = title;
		menu.tipAnim = tip;
		// ShowCube turning true sends ActivateStartButtons one second later; turning false sends
		// ActivatePage one second later.
		Clip (menuCube, "ShowCube", true, 1, "ActivateStartButtons");
		Clip (menuCube, "ShowCube", false, 1, "ActivatePage");

		learn.learnPageDefaultDescription = "Touchez un cube pour savoir ce qu'il fait.";
		learn.learnUIPageDefaultDescription = "Touchez une partie de l'écran de jeu pour savoir à quoi elle sert.";
		learn.target = learnTarget;
		learn.descriptionField = description;
		learn.numberOfRows = 2;
		learn.spaceBetweenRows = 1.5f;
		learn.slideSpeed = 0.1f;
	}

	static void MainScene () {
		Camera ();
		GameObject managers = Make ("GameManager", "GameManager");
		GameManager game = managers.AddComponent<GameManager> ();
		TargetSpawning spawning = managers.AddComponent<TargetSpawning> ();
		// The GameManager already exists here, so the click sound calls it directly.
		clickSound = () => game.PlayClickSound ();
		Transform canvas = Canvas ();
		game.HUD = canvas.gameObject;
		// Score at (-540, 330) from the centre is the screen point (100, 690); Animated adds an
		// Animator and returns the object, not the Text.
		game.scoreTextUI = Animated (Label ("ScoreText", canvas, -540, 330, "", "ScoreUI"));
		game.highscoreTextUI = Animated (Label ("HighscoreText", canvas, 540, 330, ""));
		game.difficultyTextUI = Label ("DifficultyText", canvas, 0, 200, "").gameObject;
		game.pauseTextUI = Animated (Label ("PauseText", canvas, 0, 260, "Pause"));
		game.gameOverTextUI = Animated (Label ("GameOverText", canvas, 0, 260, "Partie terminée"));
		game.newHighscoreAnim = Animated (Label ("NewRecord", canvas, 0, 140, "Nouveau record !")).GetComponent<Animator> ();
		game.faderUI = UI ("Fader", canvas, 0, 0, "ScreenFader");
		game.faderUI.AddComponent<Animator> ();
		OptionsPage (canvas, () => game.ChangeSong (), () => game.RestoreDefaults ());
		game.healthBarUI = UI ("HealthBar", canvas, -440, -330);
		game.healthBarUI.AddComponent<Slider> ();
		// Only the health bar gets an Animator, so only it can report Below50Percent,
		// Below25Percent and Dead.
		game.healthBarUI.AddComponent<Animator> ();
		game.shieldBarUI = UI ("ShieldBar", canvas, -440, -300);
		game.shieldBarUI.AddComponent<Slider> ();
		// Resume and Restart share the point (0, 60).
		Button ("ResumeButton", "Reprendre", canvas, 0, 60, "Untagged", () => { game.GameResume (); game.DeactivateButtons (); });
		Button ("RestartButton", "Recommencer", canvas, 0, 60, "Untagged", () => { game.GameRestart (); game.DeactivateButtons (); });
		Button ("OptionsButton", "Options", canvas, 0, 0, "Untagged", () => game.ActivateOptionsPage ());
		Button ("MainMenuButton", "Menu principal", canvas, 0, -60, "Untagged", () => game.ReturnToMainMenu ());
		Button ("BackButton", "Retour", canvas, 0, 300, "Untagged", () => { game.SaveSettings (); game.DeactivateOptionsPage (); });

		// The net lies in world space 8.5 units below the origin and 40 wide, covering spawn x
		// from -8.5 to 8.5.
		GameObject net = Make ("Net", "Net", null, 0, -8.5f);
		net.AddComponent<BoxCollider> ().size = new Vector3 (40, 1, 10);
		net.AddComponent<Net> ();

		GameObject floaty = UI ("FloatyText", null, 0, 0);
		floaty.AddComponent<Text> ();
		floaty.AddComponent<Animator> ();
		floaty.AddComponent<Destroy> ();
		// With no parameter the clip starts when a clone wakes and sends DestroyObject one second
		// later.
		Clip (floaty, null, true, 1, "DestroyObject");
		// Taken out of the scene, the floating text exists only as a prefab; with no parent it is
		// not under the canvas.
		game.floatyText = Host.Prefab (floaty);

		// ConvertAll keeps the order of kinds, so prefabs[i] is built from kinds[i].
		GameObject[] prefabs = Array.ConvertAll (kinds, Cube);
		spawning.spawnY = -6;
		spawning.spawnXMin = -8.5f;
		spawning.spawnXMax = 8.5f;
		spawning.targets = new[] { prefabs[0] };
		spawning.bTargets = new[] { prefabs[1] };
		spawning.sTargets = new[] { prefabs[2] };
		spawning.eventTargets = new[] { prefabs[3], prefabs[4], prefabs[5] };
		spawning.scoreValuesForEventSpawn = new[] { 0, 100, 200 };
	}

	/// <summary>
	/// A cube prefab on layer 8: its box, and the explosion sphere that starts off.
	/// </summary>
	static GameObject Cube ((string name, string tag, int score, int damage, int heal, int shield, int row, string description) kind) {
		GameObject cube = Make (kind.name, kind.tag);
		cube.layer = 8;
		Target target = cube.AddComponent<Target> ();
		target.minRotateSpeed = -3;
		target.maxRotateSpeed = 3;
		target.spawnSpeedMin = 7;
		target.spawnSpeedMax = 9.5f;
		target.gravity = -4.5f;
		target.scoreValue = kind.score;
		target.damageValue = kind.damage;
		target.healValue = kind.heal;
		target.shieldValue = kind.shield;
		// ClipEvent reads this Animator in Awake and Update, so a cube without one could not run
		// its clips.
		cube.AddComponent<Animator> ();
		cube.AddComponent<BoxCollider> ();
		// ClipEvent asks for the SphereCollider, so it finds this sphere rather than the box; it
		// stays off until a detonation.
		SphereCollider explosion = cube.AddComponent<SphereCollider> ();
		explosion.radius = 1.5f;
		explosion.enabled = false;
		cube.AddComponent<ExplosionDestroy> ();
		// A cube whose Dead bool turns true gets DestroyTarget half a second later.
		Clip (cube, "Dead", true, 0.5f, "DestroyTarget");
		if (kind.tag == "MagentaCube") {
			// Only the magenta cube gets this second clip, which turns the sphere on as Detonate
			// turns true.
			Clip (cube, "Detonate", true, 0.5f, "DestroyTarget").explodes = true;
		}
		// Instantiate clones this prefab, resets each behaviour's awake and start flags and wakes
		// the clone.
		return Host.Prefab (cube);
	}

	/// <summary>
	/// The options page: the music, sound and toddler-pause toggles, the volume sliders, the song
	/// label and its two buttons.
	/// </summary>
	static void OptionsPage (Transform canvas, Action changeSong, Action restoreDefaults) {
		string[] toggles = { "MusicToggle", "SoundToggle", "ToddlerPauseToggle" };
		// Toggles stack at x -200, y 150, 90 and 30; the two volume sliders stand level with the
		// first two at x 200.
		for (int i = 0; i < 3; i++) {
			UI (toggles[i], canvas, -200, 150 - 60 * i, "OptionsPageElement").AddComponent<Toggle> ();
		}
		UI ("MusicVolume", canvas, 200, 150, "OptionsPageElement").AddComponent<Slider> ();
		UI ("SoundVolume", canvas, 200, 90, "OptionsPageElement").AddComponent<Slider> ();
		Label ("SongCurrentlyPlaying", canvas, 0, -60, "", "OptionsPageElement");
		Button ("ChangeSongButton", "Changer de chanson", canvas, 0, -130, "OptionsPageElement", changeSong);
		Button ("RestoreDefaultsButton", "Réglages par défaut", canvas, 0, -200, "OptionsPageElement", restoreDefaults);
	}

	static void Camera () {
		// The camera sits at z -10, while Make puts every object at z 0.
		Make ("Main Camera", "MainCamera").AddComponent<UnityEngine.Camera> ().transform.position = new Vector3 (0, 0, -10);
	}

	/// <summary>
	/// The screen-space canvas, tagged "HUD", centred on the screen so that its children's positions
	/// are screen pixels.
	/// </summary>
	static Transform Canvas () {
		// As a root object its position is its own: a child at (0, 0) lies at world (640, 360).
		return UI ("Canvas", null, 640, 360, "HUD").transform;
	}

	static GameObject Make (string name, string tag = "Untagged", Transform parent = null, float x = 0, float y = 0, params Type[] components) {
		// The constructor adds the object to the scene; passing RectTransform in components makes
		// a UI object.
		GameObject go = new GameObject (name, components) { tag = tag };
		// SetParent keeps the world position, so the local place is set after it; set before, a
		// canvas child at (x, y) would end up at (x - 640, y - 360) locally.
		go.transform.SetParent (parent);
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	static GameObject UI (string name, Transform parent, float x, float y, string tag = "Untagged") {
		return Make (name, tag, parent, x, y, typeof (RectTransform));
	}

	static Text Label (string name, Transform parent, float x, float y, string text, string tag = "Untagged") {
		Text label = UI (name, parent, x, y, tag).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static GameObject Animated (Text text) {
		text.gameObject.AddComponent<Animator> ();
		return text.gameObject;
	}

	/// <summary>
	/// A button with its label as a child; it plays the click sound, then its handler.
	/// </summary>
	static GameObject Button (string name, string label, Transform parent, float x, float y, string tag, Action handler) {
		GameObject go = UI (name, parent, x, y, tag);
		Button button = go.AddComponent<Button> ();
		// The label child sits at the button's centre; Show reads it as the first Text in the
		// button's tree.
		Label ("Label", go.transform, 0, 0, label);
		// Added first, the click sound plays before the handler.
		button.onClick.AddListener (clickSound);
		button.onClick.AddListener (handler);
		return go;
	}

	static ClipEvent Clip (GameObject go, string parameter, bool value, float length, string message) {
		// One object may hold several ClipEvents, each watching its own parameter, as the menu
		// cube does.
		ClipEvent clip = go.AddComponent<ClipEvent> ();
		clip.parameter = parameter;
		clip.value = value;
		clip.length = length;
		clip.message = message;
		return clip;
	}
}

/// <summary>
/// Plays an animation clip's event in the host's place: when the animator's bool parameter turns to
/// the value (or from waking, with no parameter) the clip runs while the animator is enabled, and
/// at its end sends its message. An exploding clip turns on the explosion collider as it starts.
/// </summary>
public class ClipEvent : MonoBehaviour {
	/// <summary>
	/// The animator bool to watch; null plays the clip once, from waking.
	/// </summary>
	public string parameter;
	public bool value;
	/// <summary>
	/// Seconds of animator-enabled time before the message is sent.
	/// </summary>
	public float length;
	/// <summary>
	/// Method name sent to every behaviour on the object.
	/// </summary>
	public string message;
	public bool explodes;

	Animator anim;
	/// <summary>
	/// Whether the parameter held the value at the last check; a clip starts only on a change from
	/// off to on.
	/// </summary>
	bool wasOn;
	bool playing;
	float elapsed;

	void Awake () {
		anim = GetComponent<Animator> ();
		// Taking the state at waking means a parameter already at its value plays nothing until it
		// leaves the value and returns.
		wasOn = parameter != null && anim.GetBool (parameter) == value;
		playing = parameter == null;
	}

	void Update () {
		// A disabled animator freezes the clip: no time counts and no change is seen.
		if (!anim.enabled) {
			return;
		}
		bool on = parameter == null || anim.GetBool (parameter) == value;
		// With no parameter on is always true, so this start happens once, on the first Update,
		// and resets elapsed to 0.
		if (on && !wasOn) {
			playing = true;
			elapsed = 0;
			if (explodes) {
				GetComponent<SphereCollider> ().enabled = true;
			}
		}
		// If the parameter leaves the value mid-clip, the clip stops without sending its message.
		playing &= on;
		wasOn = on;
		// Once elapsed reaches length the message goes out and playing drops, so it is sent once
		// per start; with length 0.5 that is after half a second of frames.
		if (playing && (elapsed += Time.deltaTime) >= length) {
			playing = false;
			gameObject.SendMessage (message);
		}
	}
}
