using System.Collections.Generic;
using UnityEngine;

// The game's sound-effect player (object "sfxController", found by name by the level and map scripts).
// playSound("name") plays the clip of that name from sfxClips (given in the inspector) unless sfxOn is false.
// sfxOn starts from PlayerPrefs "SFX" (on unless it is 0); menuManager and mapSceneMenuPopup switch it.
// Sounds are layered over each other; restartSound (menuManager's button clicks) restarts the click instead.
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
		if (restartSound) {
			audioSource.clip = clip;
			audioSource.Play();
		} else {
			audioSource.PlayOneShot(clip);
		}
	}
}
