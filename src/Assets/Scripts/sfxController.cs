/*
 * Plays sound effects by clip name from sfxClips through this object's AudioSource. sfxOn starts
 * from the SFX PlayerPrefs key, counting as on when the key is absent, and the settings popup
 * changes it.
 */
using System.Collections.Generic;
using UnityEngine;

// Plays the sound effect of that name from sfxClips (object "sfxController") unless SFX is off.
public class sfxController : MonoBehaviour {

	public bool sfxOn = true;
	public List<AudioClip> sfxClips = new List<AudioClip>();

	private AudioSource audioSource;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
		sfxOn = !PlayerPrefs.HasKey("SFX") || PlayerPrefs.GetInt("SFX") == 1;
	}

	public void playSound (string soundName, bool restartSound = false) {
		if (!sfxOn) {
			return;
		}
		AudioClip clip = sfxClips.Find(c => c.name == soundName);
		if (clip == null) {
			Debug.Log("sfxController: no sound named " + soundName);
			return;
		}
		// restartSound replaces the source's main clip and restarts it; otherwise PlayOneShot
		// plays the clip over whatever is already playing.
		if (restartSound) {
			audioSource.clip = clip;
			audioSource.Play();
		} else {
			audioSource.PlayOneShot(clip);
		}
	}
}
