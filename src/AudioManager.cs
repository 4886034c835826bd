/*
 * Awake publishes the script as Instance; PlayOutOfTime plays its sound and mutes the main music.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public static AudioManager Instance;
    public AudioSource mainMusic, outOfTimeSound;

    void Awake () {
        Instance = this;
    }

    public void PlayOutOfTime () {
        outOfTimeSound.Play();
        mainMusic.mute = true;
    }
}
