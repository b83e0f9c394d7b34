using UnityEngine;

/// <summary>
/// Persistent music player. The first instance is kept across scene loads and later copies destroy
/// themselves.
/// </summary>
public class MusicManager : MonoBehaviour {
    // A way to easily reference this class from any other class
    public static MusicManager instance;

    // Array of songs
    public AudioClip[] songs;

    // Variables which store references to the music volume/off settings
    public bool musicToggle;
    public float musicVolume;

    // Reference to our music audiosource
    AudioSource music;

    void Awake() {
        // If this is the first location in which this script has been called, set this to our "instance" variable
        // Otherwise, this object is a duplicate and needs to be deleted
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            // The duplicate still runs the rest of Awake before it is removed at the end of the
            // frame.
            Destroy (gameObject);
        }

        // Set functionality on music audiosource
        music = gameObject.GetComponent<AudioSource>();

        // Prevent this object from being destroyed when loading new scenes
        DontDestroyOnLoad (gameObject);
    }

    public void PlayAudio(AudioClip clip) {
        music.clip = clip;
        music.Play();
    }
}
