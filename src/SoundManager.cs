using UnityEngine;

/// <summary>
/// Persistent sound-effect player, kept as a single instance across scenes.
/// </summary>
public class SoundManager : MonoBehaviour {
    // A way to easily reference this class from any other class
    public static SoundManager instance;

    // Array of sounds
    public AudioClip pop;
    public AudioClip click;

    // Variables which store references to the sound volume/off settings
    public float soundVolume;
    public bool soundToggle;
    
    // Reference to our sound audiosource
    public AudioSource sound;
    
    void Awake() {
        // If this is the first location in which this script has been called, set this to our "instance" variable
        // Otherwise, this object is a duplicate and needs to be deleted
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy (gameObject);
        }

        sound = gameObject.GetComponent<AudioSource>();

        // Forced on here; SettingsManager turns it off afterwards when the sound toggle is off.
        sound.enabled = true;
        // Prevent this object from being destroyed when loading new scenes
        DontDestroyOnLoad (gameObject);
    }

    public void PlayAudio(AudioClip clip) {
        sound.clip = clip;
        sound.Play();
    }
}
