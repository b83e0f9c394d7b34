/*
 * Runs the main menu scene. Awake collects the menu buttons and page elements, starts the title
 * and tip animations, and has SaveLoad create or load the save files before SettingsManager loads
 * the settings. Start then hides every button and page, so only the animated cube and the title
 * show. A page opens in two steps: a caller stores a key with SetPageToActivate, and ActivatePage
 * then shows the "learn", "options" or "credits" page. Back shows the cube and title animations
 * again. Button groups are chosen by tag, while the back and learn-cubes buttons are chosen by
 * object name.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuManager : MonoBehaviour {
    public GameObject menusCanvas;
    public Animator titleAnim;
    public Animator tipAnim;

    public SoundManager soundManager;

    private GameObject[] learnPageElements;
    private GameObject[] learnUIPageElements;
    private GameObject[] optionsPageElements;
	private GameObject credits;

    private SettingsManager settingsManager;
    private LearnPageManager learnPageManager;
    private Button[] menuButtons;

    private Animator thisAnim;

    private string pageToActivate;

    void Awake() {
        // Set references
        soundManager  = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager>();

        // GetComponentsInChildren skips inactive objects by default, so only buttons active at
        // Awake are stored and can later be toggled.
        menuButtons      = menusCanvas.GetComponentsInChildren<Button>();
        // FindGameObjectsWithTag returns only active objects. These arrays must therefore be
        // filled here, before Start hides the pages. An element that is inactive at load time is
        // never shown or hidden by this class.
        learnPageElements    = GameObject.FindGameObjectsWithTag("LearnPageElement");
        learnUIPageElements  = GameObject.FindGameObjectsWithTag("LearnUIPageElement");
        optionsPageElements  = GameObject.FindGameObjectsWithTag("OptionsPageElement");
		settingsManager      = GameObject.FindGameObjectWithTag ("SettingsManager").GetComponent<SettingsManager>(); 
		learnPageManager     = GameObject.Find ("LearnPageManager").GetComponent<LearnPageManager>();
		credits              = GameObject.FindGameObjectWithTag ("Credits");

        // Start title screen animation
        titleAnim.SetBool ("ShowTitle", true);
        tipAnim.SetBool ("ShowTitle", true);
        thisAnim = gameObject.GetComponent<Animator>();

		// The order matters. CreateInitSave writes settings.pcs if it is missing, so LoadSettings
		// finds a file. SetReferences runs first because LoadSettings writes into the toggles and
		// sliders it finds.
		SaveLoad.CreateInitSave();
		settingsManager.SetReferences();
		settingsManager.LoadSettings();
	}

    void Start() {
        // Everything collected in Awake starts hidden; the Activate methods show it again.
        DeactivateAllButtons();
        DeactivateLearnPage();
        DeactivateLearnUIPage();
        DeactivateOptionsPage();
        DeactivateCreditsPage();

        thisAnim.SetBool ("ShowCube", true);
    }

	/* 
	 * Buttons within menus start out deactivated.
	 * When clicked, level one buttons activate, including back button
	 * When back button is clicked, level one buttons deactivate, level zero buttons activate
	 * 
	 * */

    public void ActivateStartButtons() {
        for (int i = 0; i < menuButtons.Length; i++) {
            if (menuButtons[i].tag == "StartButton") {
                menuButtons[i].gameObject.SetActive (true);
            }
        }
    }

    public void ActivateDifficultyButtons() {
        for (int i = 0; i < menuButtons.Length; i++) {
            if (menuButtons[i].tag == "DifficultyButton") {
                menuButtons[i].gameObject.SetActive (true);
            }
        }
    }

    public void ActivateGoButtons() {
        for (int i = 0; i < menuButtons.Length; i++) {
            if (menuButtons[i].tag == "GoButton") {
                menuButtons[i].gameObject.SetActive (true);
            }
        }
    }

    /// <summary>
    /// IsActive is false for buttons that are already hidden, so those are skipped.
    /// </summary>
    public void DeactivateAllButtons() {
        for (int i = 0; i < menuButtons.Length; i++) {
            if (menuButtons[i].IsActive()) {
                menuButtons[i].gameObject.SetActive (false);
            }
        }
    }

    /// <summary>
    /// This also enables the LearnPageManager object, which Back switches off again.
    /// </summary>
    public void ActivateLearnPage() {
        learnPageManager.gameObject.SetActive (true);
		for (int i = 0; i < learnPageElements.Length; i++) {
			learnPageElements [i].gameObject.SetActive(true);
		}
		for (int i = 0; i < menuButtons.Length; i++) {
			if (menuButtons[i].name == "BackButton") {
				menuButtons [i].gameObject.SetActive(true);
				// Each page method moves the shared back button to its own spot, so the button
				// sits wherever the last opened page put it.
				menuButtons[i].GetComponent<RectTransform>().localPosition = new Vector3(-365, 360, 0);
			}
		}
    }

	/// <summary>
	/// This page is layered over the learn page. It keeps only the learn elements named
	/// "Description" and hides the rest.
	/// </summary>
	public void ActivateLearnUIPage() {
		for (int i = 0; i < learnUIPageElements.Length; i++) {
			learnUIPageElements [i].gameObject.SetActive(true);
		}
		for (int i = 0; i < menuButtons.Length; i++) {
			if (menuButtons[i].name == "BackButton") {
				menuButtons [i].gameObject.SetActive(true);
				menuButtons[i].GetComponent<RectTransform>().localPosition = new Vector3(-365, 310, 0);
			}
			if (menuButtons[i].name == "LearnCubesButton") {
				menuButtons[i].gameObject.SetActive(true);
			}
		}
		for (int i = 0; i < learnPageElements.Length; i++) {
			if (learnPageElements[i].name != "Description") {
				learnPageElements [i].gameObject.SetActive(false);
			}
		}
	}

    public void ActivateOptionsPage() {
        for (int i = 0; i < optionsPageElements.Length; i++) {
            optionsPageElements[i].gameObject.SetActive (true);
        }
        for (int i = 0; i < menuButtons.Length; i++) {
            if (menuButtons[i].name == "BackButton") {
                menuButtons[i].gameObject.SetActive (true);
                menuButtons[i].transform.localPosition = new Vector3(0, 360, 0);
            }
        }
    }

    public void ActivateCreditsPage() {
		for (int i = 0; i < menuButtons.Length; i++) {
			if (menuButtons[i].name == "BackButton") {
				menuButtons[i].gameObject.SetActive (true);
				menuButtons[i].transform.localPosition = new Vector3(0, 360, 0);
			}
		}

		credits.SetActive (true);
    }

    public void HideMainMenuElements() {
        thisAnim.SetBool ("ShowCube", false);
        titleAnim.SetBool ("ShowTitle", false);
        tipAnim.SetBool ("ShowTitle", false);
    }

    public void DeactivateLearnPage() {
        for (int i = 0; i < learnPageElements.Length; i++) {
            // Only elements that are currently active get switched off.
            if (learnPageElements[i].active) {
                learnPageElements[i].gameObject.SetActive (false);
            }  
        }
    }

	/// <summary>
	/// This also hides the LearnCubesButton that ActivateLearnUIPage showed.
	/// </summary>
	public void DeactivateLearnUIPage() {
		for (int i = 0; i < learnUIPageElements.Length; i++) {
			learnUIPageElements [i].gameObject.SetActive(false);
		}
		for (int i = 0; i < menuButtons.Length; i++) {
			if (menuButtons[i].name == "LearnCubesButton") {
				menuButtons [i].gameObject.SetActive(false);
			}
		}
	}

    public void DeactivateOptionsPage() {
        for (int i = 0; i < optionsPageElements.Length; i++) {
            if (optionsPageElements[i].active) {
                optionsPageElements[i].gameObject.SetActive (false);
            }
        }
    }

    public void DeactivateCreditsPage() {
		credits.SetActive (false);
    }

    /// <summary>
    /// The key is read later by ActivatePage. A key that matches no case, including null, makes
    /// ActivatePage do nothing.
    /// </summary>
    public void SetPageToActivate(string pageName) {
        pageToActivate = pageName;
    }

    public void ActivatePage() {
        switch(pageToActivate) {
            case "learn":
                ActivateLearnPage();
                break;
            case "options":
                ActivateOptionsPage ();
                break;
            case "credits":
                ActivateCreditsPage();
                break;
        }
    }

    /// <summary>
    /// Back hides no pages or buttons. It only restarts the main-menu animations and turns off
    /// LearnPageManager.
    /// </summary>
    public void Back() {
        thisAnim.SetBool ("ShowCube", true);
        titleAnim.SetBool ("ShowTitle", true);
        tipAnim.SetBool ("ShowTitle", true);
        if (learnPageManager.gameObject.active) {
            learnPageManager.gameObject.SetActive (false);
        }
    }

    public void PlayClickSound() {
        // The click plays only while the SoundManager holds an AudioSource reference.
        if (soundManager.sound != null) {
            soundManager.PlayAudio (soundManager.click);
        }
    }

    public void LaunchGame() {
		// Loads the scene named "Main", which ends this menu scene.
		Application.LoadLevel ("Main");
    }

    public void RestoreDefaults() {
        settingsManager.RestoreDefaults();
    }

    public void ChangeSong() {
        settingsManager.ChangeSong ();
    }
}
